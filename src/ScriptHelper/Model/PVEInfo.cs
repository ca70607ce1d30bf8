/*
 * Pairs PvE progress with a list of weapons, both serialized by protobuf.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Define
{
    /// <summary>
    /// 闯关
    /// </summary>
    [ProtoContract]
    public class PVEInfo
    {
        [ProtoMember(1)]
        public PVEMessage message;

        [ProtoMember(2)]
        public List<Weapon> weapons;
    }
}
