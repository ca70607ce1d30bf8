/*
 * Protobuf box message carrying player code, state, device, ad string and box number.
 */
using ProtoBuf;

namespace Define
{
	[ProtoContract]
	public class BoxControl
	{
		[ProtoMember(1)]
		public string OnlyCode;

		[ProtoMember(2)]
		public BoxControlState state;

		[ProtoMember(3)]
		public string DeviceUniqueIdentifier;

		[ProtoMember(4)]
		public string ADString;

		[ProtoMember(5)]
		public int box;
	}
}
