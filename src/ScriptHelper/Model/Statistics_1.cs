/*
 * Outer level of a three-level protobuf statistics map keyed by strings.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
    [ProtoContract]
	public class Statistics_1
	{
		[ProtoMember(1)]
		public Dictionary<string, Statistics_2> index_1;
	}
}
