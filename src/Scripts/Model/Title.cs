/*
 * Protobuf title list plus an integer isRandom flag.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class Title
	{
		[ProtoMember(1)]
		public List<string> title;

		[ProtoMember(2)]
		public int isRandom;
	}
}
