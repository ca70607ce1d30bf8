/*
 * Innermost statistics level: float values keyed by string.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class Statistics_3
	{
		[ProtoMember(1)]
		public Dictionary<string, float> index_3;
	}
}
