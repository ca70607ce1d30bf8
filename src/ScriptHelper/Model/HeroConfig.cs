/*
 * Protobuf map of HeroInfo keyed by hero name string.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class HeroConfig
	{
		[ProtoMember(1)]
		public Dictionary<string, HeroInfo> heroConfig;
	}
}
