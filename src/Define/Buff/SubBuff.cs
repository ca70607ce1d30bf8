/*
 * Models one effect of a BaseBuff, built from its SubBuffData, and reads live values through the
 * parent's BM. The constructor turns MainValue and the parent's LifeTime into a Periodics or
 * EtenalPeriodics timer when the trigger is Periodic or EtenalPeriodic. MainValue and MainRefValue
 * both start from GetRef, which maps a BuffReference to a number from the current hero, the
 * battle, the parent's timing or an HpData. Both then scale that number by data.MainValue at the
 * parent's Degree. TriggleEnd decides whether an end-of-life trigger matches the way the parent
 * ended.
 */
using Define;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Define.Buff
{
    public class SubBuff
    {
        /// <summary>
        /// Parent buff; every hero, battle and timing value is reached through it.
        /// </summary>
        [JsonIgnore]
        public BaseBuff Base;
        public string SubBuffID;

        [JsonIgnore]
        public SubBuffData data;
        [JsonIgnore]
        public Periodics Periodic;
        [JsonIgnore]
        public EtenalPeriodics EtenalPeriodics;
        [JsonIgnore]
        public bool Used=false;
        [JsonIgnore]
        public DateTime LastTriggle;


        /// <summary>
        /// data must be assigned before MainValue is read, because MainValue reads data.Reference
        /// and data.MainValue. The parent's BM must already be set when the reference needs the
        /// hero or the battle.
        /// </summary>
        public SubBuff(BaseBuff parent,SubBuffData data)
        {
            this.Base = parent;
            this.data = data;
            this.SubBuffID = this.data.SubBuff;
            if (this.data.Triggle==BuffTriggle.Periodic)
            {
                // Both values are truncated to int, so a MainValue of 2.7 gives 2; EtenalPeriodics
                // below receives the floats unchanged.
                this.Periodic = new Periodics((int)this.MainValue, (int)this.Base.LifeTime);
            }
            else if(this.data.Triggle == BuffTriggle.EtenalPeriodic)
            {
                EtenalPeriodics = new EtenalPeriodics(this.MainValue, this.Base.LifeTime);
            }
        }
        
        /// <summary>
        /// True for a Destroy effect only when the parent was removed by set and did not time out,
        /// and for a TimeOut effect only in the reverse case. With both flags set, neither matches.
        /// </summary>
        public bool TriggleEnd
        {
            get
            {
                return (this.data.Triggle == BuffTriggle.Destroy &&  this.Base.DeadBySet && !this.Base.DeadByTimeout)||
                (this.data.Triggle == BuffTriggle.TimeOut &&  this.Base.DeadByTimeout && !this.Base.DeadBySet);
            }
        }

        /// <summary>
        /// Tells whether the owning manager is the hero or the player kind.
        /// </summary>
        public BuffManagerType ManegerType
        {
            get { return this.Base.BM.Type; }
        }
        public int? PeriodicJump
        {
            get
            {
                return null;
            }
        }

        public float? EtenalPeriodicJump
        {
            get
            {
                return null;
            }
        }


        /// <summary>
        /// The reference value times the data's MainValue at the parent's Degree; with no
        /// MainValue, the reference value alone is returned. For example, a reference of 200 and a
        /// MainValue giving 0.1 at this degree yield 20.
        /// </summary>
        [JsonIgnore]
        public float MainValue
        {
            get
            {
                float mainvalue = this.GetRef(this.data.Reference);
                if (this.data.MainValue!=null)
                {
                    mainvalue *= this.data.MainValue.GetValue(this.Base.Degree);
                }
                return mainvalue;

            }
        }

        /// <summary>
        /// Same as MainValue, except that GetRef can read damage and heal fields from hdata, and a
        /// supplied etenalperiodicjump replaces the computed value entirely.
        /// </summary>
        public float MainRefValue(HpData hdata,float? etenalperiodicjump)
        {
            float mainvalue = this.GetRef(this.data.Reference,hdata);
            if (this.data.MainValue != null)
            {
                mainvalue *= this.data.MainValue.GetValue(this.Base.Degree);
            }
            if (etenalperiodicjump.HasValue)
            {
                mainvalue = etenalperiodicjump.Value;
            }
            return mainvalue;
        }
        
        /// <summary>
        /// Starts at 1, so Null, PeriodicJump, unlisted references and HpData references with a
        /// null hdata all yield 1, which leaves a multiplier unchanged.
        /// </summary>
        public float GetRef(BuffReference Ref, HpData hdata =null)
        {
            float Value = 1;

            switch (Ref)
            {
                case BuffReference.Null:
                    break;
                case BuffReference.HP:
                    Value = this.Base.BM.CurrentHero.HP;
                    break;
                case BuffReference.MaxHP:
                    Value = this.Base.BM.CurrentHero.MaxHP;
                    break;
                case BuffReference.MP:
                    Value = this.Base.BM.BattleInfo.Energy;
                    break;
                case BuffReference.MaxMP:
                    Value = this.Base.BM.BattleInfo.energy.Max;
                    break;
                case BuffReference.Bullet:
                    Value = this.Base.BM.CurrentHero.Bullet;
                    break;
                case BuffReference.Dmg:
                    if (hdata != null)
                        Value = hdata.TotalDmg;
                    break;
                // If HPP is 0.25, this gives 0.75.
                case BuffReference.LostHPPercent:
                    Value = (1-this.Base.BM.CurrentHero.HPP);
                    break;
                case BuffReference.ByCreate:
                    Value = this.Base.CreateRef;
                    break;
                case BuffReference.PeriodicJump:
                    break;
                case BuffReference.Count:
                    Value = this.Base.Count;
                    break;
                // Sign of Count: -3 gives -1, 0 gives 0 and 5 gives 1.
                case BuffReference.NormalizeCount:
                    if (this.Base.Count==0)
                    {
                        Value = 0;
                    }
                    else
                    {
                        Value = this.Base.Count > 0 ? 1 : -1;
                    }

                    break;
                case BuffReference.Time:
                    Value = (this.Base.LifeTime-this.Base.RestTime);
                    break;
                case BuffReference.TimeLeft:
                    Value = this.Base.RestTime;
                    break;
                // With LifeTime 10 and RestTime 4, Time_P gives 0.6 and TimeLeft_P below gives
                // 0.4.
                case BuffReference.Time_P:
                    Value = (this.Base.LifeTime - this.Base.RestTime)/this.Base.LifeTime;
                    break;
                case BuffReference.TimeLeft_P:
                    Value = this.Base.RestTime / this.Base.LifeTime;
                    break;
                case BuffReference.BaseAtk:
                    Value = this.Base.BM.CurrentHero.WeaponAtk.BaseValue;
                    break;
                case BuffReference.Atk:
                    Value = this.Base.BM.CurrentHero.WeaponAtk.GetValue();
                    break;
                case BuffReference.Heal:
                    if (hdata != null)
                        Value = hdata.TotalHeal;
                    break;
                case BuffReference.OverHeal:
                    if (hdata != null)
                        Value = hdata.OverHeal;
                    break;
                case BuffReference.RealDmg:
                    if (hdata != null)
                        Value = hdata.RealDmg;
                    break;
                case BuffReference.ShieldDmg:
                    if (hdata != null)
                        Value = hdata.ShieldDmg;
                    break;
                case BuffReference.OverDmg:
                    if (hdata != null)
                        Value = hdata.OverDmg;
                    break;
                default:
                    break;
            }
            return Value;
        }
        /// <summary>
        /// The body runs when a periodic jump is supplied, when TriggleEnd matches, or while the
        /// parent has not ended; otherwise the result is null. An empty change list is also
        /// returned as null rather than as an empty list.
        /// </summary>
        public List<DataChange> BuffEffect(int TriggleCount,object obj,HpData hdata = null, int? periodicjump = null,float? etenalperiodicjump = null, bool opdead=false)
        {
            if (periodicjump.HasValue || this.TriggleEnd || !this.Base.IsEnd)
            {
                List<DataChange> changes = new List<DataChange>();
                return changes.Count == 0? null : changes;
            }
            else
            {
                return null;
            }
        }
    }
}
