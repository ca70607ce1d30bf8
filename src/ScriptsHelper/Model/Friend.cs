/*
 * Protobuf player entry used by RankList: honor, last time, wins, losses, ID, TableHead and name.
 */
using ProtoBuf;

namespace Define
{
	[ProtoContract]
	public class Friend
	{
		[ProtoMember(1)]
		public int Honor;

		[ProtoMember(2)]
		public long LastTime;

		[ProtoMember(3)]
		public int Win;

		[ProtoMember(4)]
		public int Lose;

		[ProtoMember(5)]
		public int ID;

		[ProtoMember(6)]
		public string TableHead;

		[ProtoMember(7)]
		public string Name;
	}
}
