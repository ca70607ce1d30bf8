/*
 * Protobuf end-of-match result: boxes, statistics, weapons, synced coin and honor, and server
 * time.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class Settlement
	{
		[ProtoMember(1)]
		public BoxList boxlist;

		[ProtoMember(2)]
		public Statistics_1 statistics;

		[ProtoMember(3)]
		public Dictionary<string, Weapon> weaponlist;

		[ProtoMember(4)]
		public int SyncCoin;

		[ProtoMember(5)]
		public int SyncHonor;

		[ProtoMember(6)]
		public long ServerTime;
	}
}
