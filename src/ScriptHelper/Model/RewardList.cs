/*
 * Protobuf list of NewBean.Prop rewards.
 */
using ProtoBuf;
using NewBean;
using System.Collections.Generic;

namespace Define
{
    [ProtoContract]
    public class RewardList
    {
        [ProtoMember(1)]
        public List<NewBean.Prop> list;
    }
}
