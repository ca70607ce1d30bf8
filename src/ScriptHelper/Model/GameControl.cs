/*
 * Protobuf match-control message: state, device, winner and loser, server, payload values and
 * role.
 */
using ProtoBuf;

namespace Define
{
	[ProtoContract]
	public class GameControl
	{
		/// <summary>
		/// SubState, SocketNum, num and user have no ProtoMember and are not serialized.
		/// </summary>
		public string SubState;

		public int SocketNum;

		public string num;

		[ProtoMember(1)]
		public ControlState state;

		[ProtoMember(2)]
		public string DeviceUniqueIdentifier;

		[ProtoMember(3)]
		public string winer;

		[ProtoMember(4)]
		public string loser;

		[ProtoMember(5)]
		public string ServerID;

		[ProtoMember(6)]
		public byte[][] values;

		[ProtoMember(7)]
		public string value;

		[ProtoMember(8)]
		public string Role;

		public User user = new User();
	}

}
