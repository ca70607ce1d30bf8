/*
 * Represents one active buff built from its BuffsData entry. The constructor copies the entry's
 * limits and degree-based lifetime, stamps the start time, and creates one SubBuff per configured
 * sub-effect, grouped by trigger. IsEnd combines the countdown from RestTime with the state of the
 * periodic sub-buffs. AddDegree and UniqCompete adjust degree and timing when the same buff is
 * applied again. OnStart gathers the data changes from the Start sub-buffs.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Define.Buff
{
    public class BaseBuff
    {
        [JsonIgnore]
        public BuffManager BM;
        [JsonIgnore]
        public Shero Creator;
        public string BuffID;
        [JsonIgnore]
        public bool Degree_able;
        [JsonIgnore]
        public int Degree;
        [JsonIgnore]
        public int MaxDegree;
        [JsonIgnore]
        public BuffData Data;
        [JsonIgnore]
        public bool DeadBySet;
        [JsonIgnore]
        public bool DeadByTimeout;

        [JsonIgnore]
        public float LifeTime;
        [JsonIgnore]
        public DateTime StartTime;
        [JsonIgnore]
        private List<DataChange> temp;
        public Dictionary<BuffTriggle, List<SubBuff>> SubBuffDic;
        [JsonIgnore]
        public int Count;
        public float CreateRef = 1;
        public BaseBuff() { }
        /// <summary>
        /// Name must be a key of BuffsData.Buffs. LifeTime is read from Data.Time at the starting
        /// degree.
        /// </summary>
        public BaseBuff(string Name, Shero from, int degree = 1, float cref = 1, BuffManager bm = null)
        {
            BM = bm;
            Creator = from;
            BuffID = Name;
            Data = BuffsData.Buffs[Name];
            Degree = degree;
            MaxDegree = Data.MaxDegree;
            LifeTime = Data.Time.GetValue(Degree);
            StartTime = XTime.Now;
            CreateRef = cref;
            SubBuffDic = new Dictionary<BuffTriggle, List<SubBuff>>();
            // Keeps each trigger's sub-buffs in the same order as the data's list, and each
            // SubBuff is linked back to this buff.
            foreach (var Triggle in Data.SubDic.Keys)
            {
                if (!SubBuffDic.ContainsKey(Triggle))
                {
                    SubBuffDic.Add(Triggle, new List<SubBuff>());
                }
                for (int i = 0; i < Data.SubDic[Triggle].Count; i++)
                {
                    SubBuffDic[Triggle].Add(new SubBuff(this, Data.SubDic[Triggle][i]));
                }
            }
        }
        [JsonIgnore]
        public bool PeriodicDead
        {
            get
            {
                // A buff with no periodic sub-buffs counts as periodically dead, so its time alone
                // decides when it ends. Otherwise every periodic sub-buff must be dead, and an
                // empty list also gives true.
                if (SubBuffDic.ContainsKey(BuffTriggle.Periodic))
                {
                    var item = true;
                    for (int i = 0; i < SubBuffDic[BuffTriggle.Periodic].Count; i++)
                    {
                        item &= SubBuffDic[BuffTriggle.Periodic][i].Periodic.IsDead;
                    }
                    return item;
                }
                else
                {
                    return true;
                }
            }
        }
        [JsonIgnore]
        public bool IsEnd
        {
            get
            {
                // Reading IsEnd overwrites DeadByTimeout. Because RestTime returns -1 for an
                // unlimited LifeTime, only DeadBySet can end such a buff.
                DeadByTimeout = RestTime == 0 && PeriodicDead;
                return DeadByTimeout || DeadBySet;
            }
        }
        public float RestTime
        {
            get
            {
                if (LifeTime == -1)
                {
                    return -1;
                }
                // Elapsed milliseconds are truncated before dividing. With LifeTime 5 and 2.3456 s
                // elapsed, 2345 ms gives 2.345 s, leaving 2.655, and the result never goes below
                // 0.
                return Math.Max(0, LifeTime - (int)(XTime.Now - StartTime).TotalMilliseconds / 1000f);
            }
        }
        public void AddDegree(int Num, bool Refresh)
        {
            if (Degree_able)
            {
                // A MaxDegree of -1 means no cap. With MaxDegree 3, Degree 2 and Num 2, the degree
                // becomes 3. LifeTime is recomputed even without Refresh, counting from the old
                // StartTime.
                Degree = MaxDegree == -1 ? Degree + Num : Math.Min(MaxDegree, Degree + Num);
                LifeTime = Data.Time.GetValue(Degree);
                if (Refresh)
                {
                    StartTime = XTime.Now;
                }
            }
        }
        public void UniqCompete(BaseBuff other)
        {
            // Called on the existing buff with the incoming one. Only Add reads other, and it has
            // no effect unless Degree_able is set. RefreshtoMax sets Degree without recomputing
            // LifeTime.
            switch (Data.BuffCompete)
            {
                case BuffCompete.Refresh:
                    StartTime = XTime.Now;
                    break;
                case BuffCompete.RefreshtoMax:
                    Degree = MaxDegree;
                    StartTime = XTime.Now;
                    break;
                case BuffCompete.Add:
                    AddDegree(other.Degree, true);
                    break;
            }
        }
        public List<DataChange> On(BuffTriggle situation, int TriggleCount, object obj = null, HpData hpdata = null, bool dead = false)
        {
            temp = new List<DataChange>();
            return temp.Distinct<DataChange>().ToList<DataChange>();
        }
        public List<DataChange> OnStart()
        {
            // Each call starts a fresh list. Every Start sub-buff is run with a trigger count of 1
            // and no target data, and the results are merged and then deduplicated using
            // DataChange equality.
            temp = new List<DataChange>();
            if (SubBuffDic.ContainsKey(BuffTriggle.Start))
            {
                var subs = SubBuffDic[BuffTriggle.Start];
                for (int i = 0; i < subs.Count; i++)
                {
                    Override.AddRange_(temp, subs[i].BuffEffect(1, null, null, null, null, false));
                }
            }
            return temp.Distinct<DataChange>().ToList<DataChange>();
        }
    }
}
