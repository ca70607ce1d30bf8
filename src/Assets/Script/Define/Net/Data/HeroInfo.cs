/*
 * Serializable, protobuf-tagged loadout record of string identifiers for hero, skin, weapon,
 * weapon skin and tower, plus a talent list that starts null.
 */
using System;
using System.Collections.Generic;

namespace Define
{
    [Serializable]
    [ProtoBuf.ProtoContract]
    public class HeroInfo
    {
        [ProtoBuf.ProtoMember(1)]
        public string hero;
        [ProtoBuf.ProtoMember(2)]
        public string skin;
        [ProtoBuf.ProtoMember(3)]
        public string weapon;
        [ProtoBuf.ProtoMember(4)]
        public string weaponSkin;
        [ProtoBuf.ProtoMember(5)]
        public string tower;
        [ProtoBuf.ProtoMember(6)]
        public List<string> talent;
        
    }
}
