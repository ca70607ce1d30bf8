/*
 * Protobuf wrapper holding a single short value, BSP.
 */
using ProtoBuf;

namespace Define
{
	[ProtoContract]
	public class LinearValue_
	{
		[ProtoMember(1)]
		public short BSP;
	}
}
