/*
 * Builds buff definitions from raw table rows. BuffData takes a Data_Buff plus a dictionary of
 * parsed sub-buffs and groups them by trigger, SubBuffData parses a Data_SubBuff row, and
 * DegreeValue turns a text cell into a value looked up by degree. Each attached sub-buff gets a
 * Parent link back to the BuffData that collected it. BuffsData.Buffs is a shared registry keyed
 * by string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Define.Buff
{
    public class BuffsData
    {
        public static Dictionary<string, BuffData> Buffs;
    }
    public class BuffData
    {
        public string BuffID;
        public bool DisPlay;
        public int MaxDegree;
        public BuffCompete BuffCompete;
        public DegreeValue Time;
        public Dictionary<BuffTriggle, List<SubBuffData>> SubDic;

        public BuffData(Data_Buff buff, Dictionary<string, SubBuffData> subbuffDic)
        {
            BuffID = buff.BuffID;
            DisPlay = buff.DisPlay == "1";
            BuffCompete = buff.BuffCompete;
            MaxDegree = buff.MaxDegree;
            Time = Transform(buff.Time);
            SubDic = new Dictionary<BuffTriggle, List<SubBuffData>>();
            // Sub-buffs are found by the key BuffID followed by _Sub and i, for i from 1 to 29,
            // stopping at the first missing key; with B_Sub1, B_Sub2 and B_Sub4, only the first
            // two are attached.
            for (int i = 1; i < 30; i++)
            {
                string key = BuffID + "_Sub" + i;
                if (subbuffDic.ContainsKey(key))
                {
                    // Keys use the sub-buff's combined trigger flags, so a sub-buff with two
                    // triggers sits under their OR rather than under each trigger.
                    if (!SubDic.ContainsKey(subbuffDic[key].Triggle))
                    {
                        SubDic.Add(subbuffDic[key].Triggle, new List<SubBuffData>());
                    }
                    SubDic[subbuffDic[key].Triggle].Add(subbuffDic[key]);
                    subbuffDic[key].Parent = this;
                }
                else
                {
                    break;
                }
            }
        }
        public static DegreeValue Transform(string value, bool str = false)
        {
            // Null or empty text yields null; str picks the string-table form.
            if (value != null && value != string.Empty)
            {
                if (str == false)
                {
                    return new DegreeValue(value);
                }
                else
                {
                    return new DegreeValue(value, true);
                }
            }
            return null;
        }
    }
    public class DegreeValue
    {
        public float[] Set;
        public float a;
        public float b;
        public string[][] StrSet;
        public DegreeValue(string value)
        {
            // The '|' check runs first, so a list wins over the a,b form; a single number sets a
            // and leaves b at 0. float.Parse uses the current culture.
            if (value.Contains("|"))
            {
                Set = Data.GetFloats(value, '|');
                return;
            }
            if (value.Contains(","))
            {
                string[] strS = value.Split(new char[]
                {
                    ','
                });
                a = float.Parse(strS[0]);
                b = float.Parse(strS[1]);
                return;
            }
            a = float.Parse(value);

        }

        public DegreeValue(string value, bool str)
        {
            List<string[]> strs = new List<string[]>();
            var ss = value.Split(new char[] { '|' });
            for (int i = 0; i < ss.Length; i++)
            {
                strs.Add(ss[i].Split(new char[] { ',' }));
            }
            StrSet = strs.ToArray();
        }
        /// <summary>
        /// Degree is 1-based. E.g. with Set {5,8,12}, degree 2 gives 8 and degree 4 gives 0, while
        /// a one-element Set answers every degree; degree 0 indexes -1 and throws. Without Set,
        /// a=10, b=2 and degree 3 gives 14.
        /// </summary>
        public float GetValue(int degree)
        {
            if (Set != null)
            {
                if (Set.Length >= degree)
                {
                    return this.Set[degree - 1];
                }
                if (Set.Length == 1)
                {
                    return this.Set[0];
                }
                return 0f;
            }
            else
            {
                return a + b * (degree - 1);
            }
        }
        public string[] GetStrValue(int degree)
        {
            // Clamps the row: a degree below 1 or a single row returns the first row, and a degree
            // past the end returns the last.
            if (degree < 1 || StrSet.Length == 1)
            {
                return StrSet[0];
            }
            else if (degree > StrSet.Length)
            {
                return StrSet.Last();
            }
            else
            {
                return StrSet[degree - 1];
            }
        }
    }
    public class SubBuffData
    {
        public string SubBuff;
        public BuffData Parent;
        public int RemoveOnTriggle;
        public ParamMethod ParamMethod;
        public BuffTriggle Triggle;
        public DegreeValue Chance;
        public Condition Condition;
        public DegreeValue ConditionValue;
        public float TriggleCD;
        public BuffReference Reference;
        public BuffEffect BuffEffect;
        public BuffTarget Target;
        public DegreeValue MainValue;
        public DegreeValue StringValue;
        public SubBuffData(Data_SubBuff data)
        {
            SubBuff = data.BuffID;
            // A missing RemoveOnTriggle or ColdDown defaults to 0; text that is present must parse
            // or it throws.
            RemoveOnTriggle = data.RemoveOnTriggle == null ? 0 : int.Parse(data.RemoveOnTriggle);
            ParamMethod = data.ParamMethod;
            // Space-separated trigger names, with trailing spaces trimmed, are OR-ed into flags;
            // an unknown name or a doubled inner space makes Enum.Parse throw.
            string[] Triggles = data.BuffTriggle.TrimEnd(new char[] { ' ' }).Split(new char[] { ' ' });
            for (int i = 0; i < Triggles.Length; i++)
            {
                Triggle |= (BuffTriggle)System.Enum.Parse(typeof(BuffTriggle), Triggles[i]);
            }
            Chance = BuffData.Transform(data.Chance);
            Condition = data.Condition;
            // ConditionValue and StringValue are kept as string tables, while Chance and MainValue
            // are numeric.
            ConditionValue = BuffData.Transform(data.ConditionValue, true);
            TriggleCD = data.ColdDown == null ? 0 : float.Parse(data.ColdDown);
            Reference = data.Reference;
            BuffEffect = data.BuffEffect;
            Target = data.Target;
            MainValue = BuffData.Transform(data.MainValue);
            StringValue = BuffData.Transform(data.StringValue, true);
        }
    }

}
