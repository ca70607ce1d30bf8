/*
 * Protobuf list of Friend entries forming a ranking.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
    [ProtoContract]
    public class RankList
    {
        [ProtoMember(1)]
        public List<Friend> list;
    }
}
