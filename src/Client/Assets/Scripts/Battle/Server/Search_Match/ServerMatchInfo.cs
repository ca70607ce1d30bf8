/*
 * Messages exchanged during matchmaking: a player's name, title, tower skin, fame and heroes, each
 * hero with its weapon. An HTTP reply gives the match code, battle type and endpoint. The
 * ShouldSerialize methods let Json.NET leave out fields. OnlyCode and IP are never written to
 * JSON, the profile fields depend on the ShouldSerialize flag, and weapon details depend on
 * Weapon.FirstSerialize.
 */
using System;
using System.Collections.Generic;
using Define;
using Newtonsoft.Json;
using ProtoBuf;


namespace PVPServer.Search_Match
{
    [ProtoContract]
    public class ServerMatchInfo
    {
        /// <summary>
        /// One switch for Name, Title, IsTitleRandom and Fame. TowerSkin and Heros are not covered
        /// by it.
        /// </summary>
        [JsonIgnore, ProtoIgnore]
        public bool ShouldSerialize = true;
        [ProtoMember(8)]
        public long OnlyCode;
        [ProtoMember(1)]
        public string Name;
        [ProtoMember(2)]
        public string Title;
        [ProtoMember(3)]
        public int TowerSkin;
        [ProtoMember(4)]
        public bool IsTitleRandom;
        [ProtoMember(5)]
        public int Fame;
        public int GetRank()
        {
            // Rank comes from the Fame type's own Rank for this value.
            Fame fame = new Fame();
            fame.value = Fame;
            return fame.Rank;
        }
        [ProtoMember(6)]
        public List<Hero> Heros;
        [ProtoMember(7)]
        public IPEndPoint_ IP;
        public ServerMatchInfo()
        {
            
        }

        public bool ShouldSerializeOnlyCode()
        {
            // Always false, so JSON never contains OnlyCode or IP. Protobuf still carries them as
            // fields 8 and 7.
            return false;
        }
        public bool ShouldSerializeIP()
        {
            return false;
        }
        public bool ShouldSerializeName()
        {
            return ShouldSerialize;
        }
       
        public bool ShouldSerializeTitle()
        {
            return ShouldSerialize;
        }
        public bool ShouldSerializeIsTitleRandom()
        {
            return ShouldSerialize;
        }
        public bool ShouldSerializeFame()
        {
            return ShouldSerialize;
        }
    }
    [ProtoContract]
    public class Hero
    {
        public Hero()
        {
          
        }
        [ProtoMember(1)]
        public HeroType Type;
        [ProtoMember(2)]
        public int Skin;
        [ProtoMember(3)]
        public Weapon Weapon;
    }
    [ProtoContract]
    public class Weapon
    {
        ////用来判断是否已经发送过以下值
        [JsonIgnore, ProtoIgnore]
        public bool FirstSerialize = true;
        ////武器通过及星数
        [ProtoMember(1)]
        public int Name;
        [ProtoMember(2)]
        public int Star;
        //武器经验
        [ProtoMember(3)]
        public int Exp;
        //武器阶级
        [ProtoMember(4)]
        public int Rank;
        //武器品质
        [ProtoMember(5)]
        public int Quality;
        //武器特征
        [ProtoMember(6)]
        public List<Featrue> Featrues;
        [ProtoMember(7)]
        public List<int> MagicProperty;
        public Weapon()
        {

        }
        
        public bool ShouldSerializeStar()
        {
            return FirstSerialize;
        }
        public bool ShouldSerializeExp()
        {
            return FirstSerialize;
        }
        public bool ShouldSerializeRank()
        {
            return FirstSerialize;
        }
        public bool ShouldSerializeQuality()
        {
            return FirstSerialize;
        }
        public bool ShouldSerializeFeatrues()
        {
            return FirstSerialize;
        }
        public bool ShouldSerializeMagicProperty()
        {
            return FirstSerialize;
        }
        /// <summary>
        /// Reverse of GetName: "Default" maps to 0 and "007" to 7. Any other non-numeric text makes
        /// int.Parse throw.
        /// </summary>
        public static int GetInt(string name)
        {
            if (name == "Default")
            {
                return 0;
            }
            else
            {
                return int.Parse(name);
            }

        }
        public string GetName()
        {
            if (Name == 0)
            {
                return "Default";
            }
            else
            {
                var tpl = Name.ToString();
                // Left-pads to three digits, so 7 becomes "007". A Name with more than three
                // digits makes the pad count negative, and the string constructor throws.
                return new string('0', 3 - tpl.Length) + tpl;
            }
        }
    }
    [ProtoContract]
    public class HttpMatchInfo
    {
        //匹配信息
        [ProtoMember(1)]
        public long OnlyCode;
        [ProtoMember(2)]
        public BattleType type;

        /////战场信息

        [ProtoMember(3)]
        public IPEndPoint_ IP;

    }
}
