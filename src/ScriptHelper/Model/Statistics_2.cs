/*
 * Middle level of the nested statistics map, holding Statistics_3 per key.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
	[ProtoContract]
	public class Statistics_2
	{
		[ProtoMember(1)]
		public Dictionary<string, Statistics_3> index_2;
	}
}
