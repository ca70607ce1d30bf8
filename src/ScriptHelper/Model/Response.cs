/*
 * Protobuf reply: a response code plus raw payload bytes.
 */
using ProtoBuf;

namespace Define
{
	[ProtoContract]
	public class Response
	{
		[ProtoMember(1)]
		public ResponseCode Code;

		[ProtoMember(2)]
		public byte[] bys;
	}
}
