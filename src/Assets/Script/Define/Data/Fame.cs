/*
 * Stores a fame value and maps it to ranks using the shared, ascending thresholds in set. Rank and
 * GetFromFame both scan set for the first threshold above the value. Add lowers fame only down to
 * the ProtectedRank threshold.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Define
{
    public class Fame
    {
        [JsonIgnore]
        public static List<RankConfig> set;
        public int value;
        [JsonIgnore]
        public static int ProtectedRank = 6;
        public int Rank
        {
            get
            {
                if (set != null)
                {
                    // Returns the index before the first threshold above value. For thresholds 0,
                    // 100 and 300 and value 150, the scan stops at index 2, so Rank is 1.
                    for (int i = 0; i < set.Count; i++)
                    {
                        if (value < set[i].Fame)
                        {
                            return i > 0 ? i - 1 : i;
                        }
                    }
                    return set.Count > 0 ? set.Count - 1 : 0;
                }
                return 0;
            }
        }
        public void Add(int value_)
        {
            if (value_ >= 0)
            {
                value += value_;
            }
            else
            {
                int tem = value + value_;
                // Once fame has reached the protected threshold, it cannot drop below it. With a
                // threshold of 500, value 600 and value_ -200, the result is 500. This requires
                // set to be non-null and to have more than ProtectedRank entries.
                value = (tem >= set[ProtectedRank].Fame || value < set[ProtectedRank].Fame) ? tem : set[ProtectedRank].Fame;
            }
        }
        public static RankConfig GetFromFame(int fame)
        {
            if (set != null)
            {
                // Returns the first config whose threshold exceeds fame, one entry above what Rank
                // indexes, or the last config if none does.
                for (int i = 0; i < set.Count; i++)
                {
                    if (fame < set[i].Fame)
                        return set[i];
                }
                return set.Last();
            }
            return null;
        }
    }
}
