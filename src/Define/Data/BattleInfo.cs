/*
 * Holds one side's battle state: a hero list with the current index, plus serialized tower,
 * energy, wrath and state objects. The Round reference is not serialized, and StartTime, IsStop,
 * Height, Wrath and Energy read live values from it, so round must be assigned before they are
 * used. Absorb merges an incoming HPGroup, Hit applies damage to the current hero, and init must
 * run once the hero list is filled.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Define
{
    [ProtoBuf.ProtoContract]
    public class BattleInfo
    {
        [ProtoBuf.ProtoMember(1)]
        public int currenthero;
        [ProtoBuf.ProtoMember(2)]
        public List<Shero> herolist = new List<Shero>();
        [JsonIgnore]
        [ProtoBuf.ProtoIgnore]
        public Round round;
        [JsonIgnore]
        [ProtoBuf.ProtoIgnore]
        public DateTime StartTime { get { return round.StartTime; } }
        [JsonIgnore]
        [ProtoBuf.ProtoIgnore]
        public float HPP { get { return Current.HPP; } }
        [ProtoBuf.ProtoMember(3)]
        public Tower tower;
        [ProtoBuf.ProtoMember(4)]
        public Energy energy;
        [ProtoBuf.ProtoMember(5)]
        public Wrath wrath;
        [ProtoBuf.ProtoMember(6)]
        public PVPServer.share.Logic.State state;
        [JsonIgnore]
        [ProtoBuf.ProtoIgnore]
        public Shero Current
        {
            // Throws if currenthero is outside herolist; CurrentHP checks the count first and
            // returns 0 instead.
            get { return herolist[currenthero]; }
        }
        [JsonIgnore]
        [ProtoBuf.ProtoIgnore]
        public bool IsStop { get { return tower.IsStoped(StartTime); } }
        [JsonIgnore]
        [ProtoBuf.ProtoIgnore]
        public int Height
        {
            get
            {
                // Negative elapsed seconds are clamped to 0 before the tower is asked for its
                // position.
                return tower.NewPos(tower.GetSec(StartTime) > 0 ? tower.GetSec(StartTime) : 0).y;
            }
        }
        [JsonIgnore]
        [ProtoBuf.ProtoIgnore]
        public double HeightP
        {
            get
            {
                // Subtracts Min and divides by Max; e.g. Height 150, Min 50 and Max 200 gives 0.5.
                return (double)(Height - tower.Min) / (double)tower.Max;
            }
        }
        [JsonIgnore]
        [ProtoBuf.ProtoIgnore]
        public int Wrath
        {
            get
            {
                if (wrath != null)
                {
                    return wrath.NewWrath(wrath.GetMilliSec(StartTime));
                }
                return 0;
            }
        }
        [JsonIgnore]
        [ProtoBuf.ProtoIgnore]
        public int Energy
        {
            get
            {
                if (energy != null)
                {
                    int value = energy.Newenergy(energy.GetMilliSec(StartTime));
                    // Integer division drops the last digit; e.g. 57 becomes 5.
                    return value / 10;
                }
                return 0;
            }
        }
        [JsonIgnore]
        [ProtoBuf.ProtoIgnore]
        public int HpGroupIndex;
        [JsonIgnore]
        public int CurrentHP
        {
            get
            {
                if (this.herolist.Count > this.currenthero)
                    return this.Current.HP;
                return 0;
            }
        }
        public void Absorb(HPGroup group)
        {
            // Applies only groups from the current round whose Index is not below HpGroupIndex; an
            // equal index passes, and HpGroupIndex is not advanced here.
            if (CrossScene.CurrentRoundIndex == group.CurrentRound && group.Index >= this.HpGroupIndex)
            {
                if (currenthero != group.currenthero)
                {
                    currenthero = group.currenthero;
                    NetWorkingShoot.IsChange = true;
                }

                for (int i = 0; i < herolist.Count; i++)
                {
                    // Expects group.herolist to be at least as long as herolist.
                    herolist[i].Absorb(group.herolist[i]);
                }
            }
        }
        public bool Hit(HitResult hit)
        {
            int index = this.currenthero;
            Shero shero = this.Current;
            int hp = shero.HP;
            int? damage = hit.damage;
            // damage.Value throws InvalidOperationException if damage is null; HP may go negative,
            // and the result is true once HP is 0 or less.
            shero.HP = hp - damage.Value;
            return this.herolist[index].HP <= 0;
        }
        public int Exchange(int? index)
        {
            currenthero = index.Value;
            return currenthero;
        }
        public void init()
        {
            for (int i = 0; i < herolist.Count; i++)
            {
                herolist[i].Index = i;
                // Records each hero's position and its starting maxima from HP_ and Bullet.
                herolist[i].MaxHP = herolist[i].HP_;
                herolist[i].MaxBullet = new Property(herolist[i].Bullet);
            }
        }
        public void SetSerialize(bool seria)
        {
            // tower and energy must be non-null; wrath is not touched.
            tower.FirstSerialize = seria;
            energy.FirstSerialize = seria;
            for (int i = 0; i < herolist.Count; i++)
            {
                herolist[i].FirstSerialize = seria;
            }
        }
    }
}
