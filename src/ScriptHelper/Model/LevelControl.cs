/*
 * Protobuf level message with player code, level state, ID and value.
 */
using ProtoBuf;
using PVPServer.share.Logic;

namespace Define
{
	[ProtoContract]
	public class LevelControl
	{
		[ProtoMember(1)]
		public string OnlyCode;

		[ProtoMember(2)]
		public LevelState State;

		[ProtoMember(3)]
		public int ID;

		[ProtoMember(4)]
		public string Value;
	}
}
