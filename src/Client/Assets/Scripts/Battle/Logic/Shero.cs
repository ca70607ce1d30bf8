/*
 * The per-hero state of a tower: hit points, shield, bullets and skill cost, with buffs, operate
 * state and several Property values kept only locally through JsonIgnore/ProtoIgnore. The
 * FirstSerialize flag drives ShouldSerialize methods, so Json.NET writes type, SkillCost and MaxHP
 * only while the flag is true. Absorb merges an incoming snapshot's HP, bullets and MaxBullet into
 * this instance. Shield holds a permanent amount and a temporary amount that expires six seconds
 * after its start time.
 */
using System;
using Define;
using ProtoBuf;
using Newtonsoft.Json;
namespace Define
{
    [ProtoContract]
    public class Shero
    {
        /// <summary>
        /// Excluded from both serializers, so Index is never carried by a snapshot.
        /// </summary>
        [JsonIgnore, ProtoIgnore]
        public int Index;
        [ProtoMember(1)]
        public int HP_;
        [ProtoMember(6)]
        public Shield Shield;
        [ProtoMember(2)]
        public int Bullet;
        /// <summary>
        ///  角色塔自身的BUFF
        /// </summary>
        [JsonIgnore, ProtoIgnore]
        public Buff.HeroBuffManager BuffManager;

        [JsonIgnore, ProtoIgnore]
        public OperateState OperateState;
        [ProtoMember(3)]
        public HeroType type;
        [ProtoMember(4)]
        public int SkillCost;
        [JsonIgnore, ProtoIgnore]
        public Property WeaponAtk;
        [JsonIgnore, ProtoIgnore]
        public Property MaxBullet;
        [JsonIgnore, ProtoIgnore]
        public Property TowerV;//惯性向上速度增量
        [JsonIgnore, ProtoIgnore]
        public Property TowerA;//惯性向上加速度增量
        [ProtoMember(7)]
        public int MaxHP;
        [ProtoMember(5)]
        public PropertyParams Params = new PropertyParams();
        [JsonIgnore]
        public bool FirstSerialize = true;
        /// <summary>
        /// 角色塔的生命值
        /// </summary>
        /// <value>The Hp.</value>
        [JsonIgnore, ProtoIgnore]
        public int HP
        {
            get
            {
                return HP_;
            }
            // Writes are ignored once HP_ is zero or less. After that, only a direct HP_
            // assignment or Absorb can change the value.
            set
            {
                if (HP_ > 0)
                {
                    HP_ = value;
                }


            }
        }
        /// <summary>
        /// 生命百分比 最大生命值比
        /// </summary>
        [JsonIgnore, ProtoIgnore]
        public float HPP
        {
            get
            {
                // Float division, so a MaxHP of 0 gives infinity or NaN instead of throwing.
                return (float)HP_ / MaxHP;
            }
        }
        public bool ShouldSerializetype()
        {
            return FirstSerialize;
        }
        public bool ShouldSerializeSkillCost()
        {
            return  FirstSerialize;
        }
        public bool ShouldSerializeMaxHP()
        {
            return FirstSerialize;
        }
        public bool ShouldSerializeMaxBullet()
        {
            return FirstSerialize;
        }
        /// <summary>
        /// Copies only the changing values. Shield, type, SkillCost and MaxHP are left as they are,
        /// and a null incoming MaxBullet keeps the current one.
        /// </summary>
        public void Absorb(Shero shero)
        {
            HP_ = shero.HP_;
            Bullet = shero.Bullet;
            if (shero.MaxBullet != null)
            {
                MaxBullet = shero.MaxBullet;
            }
        }
    }
    [ProtoContract]
    public class Shield
    {
        [ProtoMember(1)]
        private int eternal_;
        [ProtoMember(2)]
        private int temp_;

        [ProtoMember(3)]
        private byte[] temp__Start;
        /// <summary>
        /// 永久护盾
        /// </summary>
        public int EShield { get { return eternal_; } }
        /// <summary>
        /// 临时护盾
        /// </summary>
        public int TShield
        {
            // Reading this has a side effect: once the temporary shield has expired, temp_ is
            // cleared to 0 here.
            get
            {
                if (this.temp_ != 0 && !TShieldAlive)
                {
                    temp_ = 0;
                }
                return temp_;
            }
        }
        /// <summary>
        /// 总护盾
        /// </summary>
        public int TotalShield { get { return this.EShield + this.TShield; } }

        /// <summary>
        /// Alive while fewer than 6 seconds have passed since the time Override.GetTime decodes
        /// from temp__Start.
        /// </summary>
        [JsonIgnore]
        bool TShieldAlive { get { return (XTime.Now - Override.GetTime(temp__Start)).TotalSeconds < 6; } }
    }
}
