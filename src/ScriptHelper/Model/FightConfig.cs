/*
 * Protobuf map of HeroInfo keyed by integer for fight setup.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class FightConfig
	{
		[ProtoMember(1)]
		public Dictionary<int, HeroInfo> config;
	}
}
