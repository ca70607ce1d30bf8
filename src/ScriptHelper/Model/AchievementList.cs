/*
 * Protobuf wrapper holding a list of achievement strings.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class AchievementList
	{
		[ProtoMember(1)]
		public List<string> achievemnetlist;
	}
}
