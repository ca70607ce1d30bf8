/*
 * Tracks one owner's buffs in three views kept in step: a list of all buffs, a map holding the
 * single live instance per BuffID for buffs whose BuffData is not Indie, and an index from each
 * trigger to the buffs whose BuffData lists that trigger in SubDic. Add uses BuffsData.Buffs to
 * decide whether a buff stacks, merges into an existing instance or cancels it, and Remove undoes
 * all three views. On sends one trigger to its indexed buffs. Clean fires the ending triggers of
 * buffs whose IsEnd is set and then removes them. Both merge the returned DataChange lists without
 * duplicates.
 */
using Newtonsoft.Json ;
using System.Collections.Generic;
using System.Linq;

namespace Define.Buff
{
    public class BuffManager
    {
        /// <summary>
        /// Set by the subclass constructors and read by SubBuff through ManegerType; kept out of
        /// JSON.
        /// </summary>
        [JsonIgnore]
        public BuffManagerType Type;


        /// <summary>
        /// Every added buff, including each stacked Indie copy; holds the same object references as
        /// Uniqbuffs and BuffDic.
        /// </summary>
        public List<BaseBuff> AllBuff = new List<BaseBuff>();

        /// <summary>
        /// Keyed by BuffID, with at most one buff per ID and only for non-Indie buffs; this is how
        /// Add finds an existing instance to merge into or cancel.
        /// </summary>
        public Dictionary<string, BaseBuff> Uniqbuffs = new Dictionary<string, BaseBuff>();

        /// <summary>
        /// One list per trigger, and a buff appears once under each key of its BuffData.SubDic.
        /// Keys are created on first use and never removed, so a list may be empty.
        /// </summary>
        public Dictionary<BuffTriggle, List<BaseBuff>> BuffDic = new Dictionary<BuffTriggle, List<BaseBuff>>();


        /// <summary>
        /// Result buffer that Clean and On each replace with a fresh list at the start of every
        /// call.
        /// </summary>
        [JsonIgnore]
        List<DataChange> temp;

        /// <summary>
        /// Collects ended buffs during Clean so they are removed after the scan; set back to null
        /// when Clean returns.
        /// </summary>
        public List<BaseBuff> RemoveList;

        public BuffManager()
        {
        }

        [JsonIgnore]
        public BattleInfo BattleInfo
        {
            get
            {
                return null;
            }
        }

        [JsonIgnore]
        public List<Shero> Hero
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Read by SubBuff.GetRef for the hero-based references such as HP, Bullet and Atk.
        /// </summary>
        public Shero CurrentHero
        {
            get
            {
                return this.BattleInfo.Current;
            }
        }
        public PropertyParams Params
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Matches when any buff's ID contains the given text, so a fragment can match several IDs;
        /// the string overload of Remove uses exact equality instead.
        /// </summary>
        public bool IsBuffExist(string contain)
        {
            for (int j = 0; j < AllBuff.Count; j++) {
                if (AllBuff[j].BuffID.Contains(contain))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Adding a Cancel-type buff while one with the same BuffID is live removes that one and
        /// returns an empty list without storing the new buff, so repeated adds toggle it. A
        /// non-Indie, non-Cancel buff is instead handed to the existing instance's UniqCompete, and
        /// that instance's OnStart result is returned. BuffsData.Buffs must contain buff.BuffID, or
        /// the indexer throws KeyNotFoundException.
        /// </summary>
        public List<DataChange> Add(BaseBuff buff)
        {
            BuffData buffdata = BuffsData.Buffs[buff.BuffID];
            // Set before branching, so the incoming buff has its manager even when it is only
            // merged into an existing instance and never stored.
            buff.BM = this;
            if (buffdata.BuffCompete == BuffCompete.Indie)
            {
                AddBuff(buff, buffdata);
            }
            else
            {
                if (Uniqbuffs.ContainsKey(buffdata.BuffID))
                {
                    if (buffdata.BuffCompete == BuffCompete.Cancel)
                    {
                        Remove(Uniqbuffs[buffdata.BuffID]);
                        return new List<DataChange>();
                    }
                    else
                    {
                        Uniqbuffs[buffdata.BuffID].UniqCompete(buff);
                        return Uniqbuffs[buffdata.BuffID].OnStart();
                    }
                    
                }
                else
                {
                    // Only the first instance of a non-Indie ID reaches this branch, so this Add
                    // cannot hit a duplicate key.
                    Uniqbuffs.Add(buff.BuffID, buff);
                    AddBuff(buff, buffdata);
                }
            }
            // Reached for Indie buffs and for new unique buffs; the changes come from the newly
            // stored buff's OnStart.
            return buff.OnStart();
        }

        /// <summary>
        /// Indie buffs pass through here on every Add, so each copy is listed and indexed
        /// separately under every trigger key of its data.
        /// </summary>
        void AddBuff(BaseBuff buff,BuffData data)
        {
            this.AllBuff.Add(buff);
            buff.BM = this;
            foreach (var item in data.SubDic.Keys)
            {
                if (!this.BuffDic.ContainsKey(item))
                {
                    this.BuffDic.Add(item, new List<BaseBuff>());
                }
                this.BuffDic[item].Add(buff);
            }
        }



        /// <summary>
        /// Marks the buff as removed by set and detaches it from all three views. No triggers fire
        /// here; Clean fires Destroy or TimeOut and Remove before calling this. AllBuff.Remove
        /// drops only the first matching reference. Every BuffDic key looked up here exists because
        /// AddBuff created it.
        /// </summary>
        public void Remove(BaseBuff buff)
        {
            buff.DeadBySet = true;
            BuffData buffdata = BuffsData.Buffs[buff.BuffID];
            if (Uniqbuffs.ContainsKey(buff.BuffID))
            {
                Uniqbuffs.Remove(buff.BuffID);
            }
            AllBuff.Remove(buff);
            foreach (var item in buffdata.SubDic.Keys)
            {
                BuffDic[item].Remove(buff);
            }

        }

        /// <summary>
        /// For a unique ID only that entry is removed; otherwise every buff whose ID equals the
        /// name exactly is removed.
        /// </summary>
        public void Remove(string BuffName)
        {
            if (Uniqbuffs.ContainsKey(BuffName))
            {
                Remove(Uniqbuffs[BuffName]);
            }
            else
            {
                // Matches are gathered first because Remove shrinks AllBuff, which would shift the
                // indices and skip entries if it ran inside this scan.
                List<BaseBuff> temp = new List<BaseBuff>();
                for (int i = 0; i < this.AllBuff.Count; i++) {
                    if (this.AllBuff[i].BuffID == BuffName)
                    {
                        temp.Add(this.AllBuff[i]);
                    }
                        }
                for (int i = 0; i < temp.Count; i++) {
                    Remove(temp[i]);
                }
            }
        }

        /// <summary>
        /// Builds a BaseBuff and routes it through Add so the stacking rules still apply; degree is
        /// passed before Cref, and both default to 1.
        /// </summary>
        public List<DataChange> Add(string BuffID, Shero from, int Cref = 1, int degree = 1)
        {
            BaseBuff buff = new BaseBuff(BuffID, from, degree, Cref, this);
            return Add(buff);
        }
        /// <summary>
        /// Passes Level where the string overload passes degree and 1 where that overload passes
        /// Cref; the DataChange result is discarded.
        /// </summary>
        public void AddWeaponProperty(string BuffID, Shero from, int Level)
        {
            Add(new BaseBuff(BuffID, from, Level, 1, this));
        }

        /// <summary>
        /// A buff ended with DeadBySet fires Destroy then Remove, and one ended by timeout fires
        /// TimeOut then Remove. If both flags are set, only Destroy runs before Remove. Buffs whose
        /// IsEnd is false are left untouched.
        /// </summary>
        public List<DataChange> Clean()
        {
            temp = new List<DataChange>();
            RemoveList = new List<BaseBuff>();
            for (int i = 0; i < this.AllBuff.Count; i++)
            {
                if (this.AllBuff[i].IsEnd)
                {
                    if (AllBuff[i].DeadBySet)
                    {
                        temp.AddRange_(AllBuff[i].On(BuffTriggle.Destroy, 1));
                    }
                    else if (AllBuff[i].DeadByTimeout)
                    {

                        temp.AddRange_(AllBuff[i].On(BuffTriggle.TimeOut, 1));
                    }
                    temp.AddRange_(AllBuff[i].On(BuffTriggle.Remove, 1));
                    RemoveList.Add(this.AllBuff[i]);
                }
            }
            // Removal is deferred to this second loop so that the index scan above sees every
            // buff.
            for (int i = 0; i < this.RemoveList.Count; i++)
            {
                this.Remove(RemoveList[i]);
            }
            RemoveList = null;
            // Distinct drops entries only when DataChange's equality says they are equal.
            return temp.Distinct().ToList();
        }

        /// <summary>
        /// Returns an empty list when no buff is indexed under the trigger; the other arguments are
        /// passed unchanged to each buff's On.
        /// </summary>
        public List<DataChange> On(BuffTriggle situation,int TriggleCount,object obj=null,HpData result=null,bool dead=false)
        {
            temp = new List<DataChange>();
            if (this.BuffDic.ContainsKey(situation))
            {

                for (int i = 0; i < this.BuffDic[situation].Count; i++)
                {
                    
                    temp.AddRange_(this.BuffDic[situation][i].On(situation,TriggleCount, obj,result,dead));
                }
            }
            
            return temp.Distinct().ToList();
        }
    }

    /// <summary>
    /// Holds the owning hero, kept out of JSON, and marks Type as Hero.
    /// </summary>
    public class HeroBuffManager:BuffManager
    {
        [JsonIgnore]
        public Shero Hero_;

        public HeroBuffManager(Shero hero)
        {
            this.Hero_ = hero;
            this.Type = BuffManagerType.Hero;
        }
    }

    /// <summary>
    /// Holds the owning battle, kept out of JSON, and marks Type as Palyer.
    /// </summary>
    public class PlayerBuffManager:BuffManager
    {
        [JsonIgnore]
        public BattleInfo BattleInfo_;

        public PlayerBuffManager(BattleInfo battle)
        {
            this.BattleInfo_ = battle;
            this.Type = BuffManagerType.Palyer;
        }
    }
}
