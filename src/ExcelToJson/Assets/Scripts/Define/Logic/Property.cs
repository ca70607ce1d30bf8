/*
 * Holds a numeric stat whose current Value is rebuilt from a base value and the buffs applied to
 * it. Add and Remove file buffs into buckets keyed by ParamMethod, then recompute through Update.
 * Update adds every BeforeAdd amount, then multiplies by every Params factor, then adds every
 * AfterAdd amount. Update also drops ended and one-shot buffs, so any Add or Remove can shrink the
 * buckets. Only Value is serialized; BaseValue and the buckets are skipped by both serializers.
 */
using System.Collections.Generic;
using Define.Buff;
using ProtoBuf;
namespace Define
{
    [ProtoContract]
    public class Property
    {
        [ProtoIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public float BaseValue;
        [ProtoMember(1, IsRequired = false)]
        public float Value;
        //先加法
        //后乘法
        [ProtoIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public Dictionary<ParamMethod, Dictionary<SubBuff, float>> BuffDic;
        /// <summary>
        /// Sets both the base and the current value, with a default of 1. A bare new Property()
        /// binds to the parameterless overload below instead of this one.
        /// </summary>
        public Property(float value = 1)
        {
            BaseValue = value;
            Value = value;
            BuffDic = new Dictionary<ParamMethod, Dictionary<SubBuff, float>>();
        }
        /// <summary>
        /// Leaves BuffDic null and both values at 0, so Add and Remove need an instance built by
        /// the other constructor.
        /// </summary>
        public Property()
        {

        }
        /// <summary>
        /// Example: BaseValue 10 with BeforeAdd +2, Params 1.5 and AfterAdd +3 gives (10 + 2) * 1.5
        /// + 3 = 21.
        /// </summary>
        private void Update()
        {
            Value = BaseValue;
            List<SubBuff> tmp = new List<SubBuff>();
            if (BuffDic.ContainsKey(ParamMethod.BeforeAdd))
            {
                foreach (SubBuff key in BuffDic[ParamMethod.BeforeAdd].Keys)
                {
                    // A nonzero RemoveOnTriggle marks a one-shot buff. It contributes only if not
                    // yet Used, is then marked Used, and is queued for removal either way, so it
                    // stays in Value only until the next recompute.
                    if (key.data.RemoveOnTriggle != 0)
                    {
                        if (!key.Used)
                        {
                            Value += BuffDic[ParamMethod.BeforeAdd][key];
                            key.Used = true;
                        }
                        tmp.Add(key);
                    }
                    else
                    {
                        // An ended buff is dropped without contributing.
                        if (key.Base.IsEnd)
                        {
                            tmp.Add(key);
                        }
                        else
                        {
                            Value += BuffDic[ParamMethod.BeforeAdd][key];
                        }
                    }
                }
            }
            if (BuffDic.ContainsKey(ParamMethod.Params))
            {
                foreach (SubBuff key in BuffDic[ParamMethod.Params].Keys)
                {
                    if (key.data.RemoveOnTriggle != 0)
                    {
                        if (!key.Used)
                        {
                            Value *= BuffDic[ParamMethod.Params][key];
                            key.Used = true;
                        }
                        tmp.Add(key);
                    }
                    else
                    {
                        if (key.Base.IsEnd)
                        {
                            tmp.Add(key);
                        }
                        else
                        {
                            Value *= BuffDic[ParamMethod.Params][key];
                        }
                    }
                }
            }
            if (BuffDic.ContainsKey(ParamMethod.AfterAdd))
            {
                foreach (SubBuff key in BuffDic[ParamMethod.AfterAdd].Keys)
                {
                    if (key.data.RemoveOnTriggle != 0)
                    {
                        if (!key.Used)
                        {
                            Value += BuffDic[ParamMethod.AfterAdd][key];
                            key.Used = true;
                        }
                        tmp.Add(key);
                    }
                    else
                    {
                        if (key.Base.IsEnd)
                        {
                            tmp.Add(key);
                        }
                        else
                        {
                            Value += BuffDic[ParamMethod.AfterAdd][key];
                        }
                    }
                }
            }
            // Removal waits until every loop has finished, since a Dictionary cannot change while
            // it is enumerated. Each buff is found again through data.ParamMethod, the key that
            // Add used.
            for (int i = 0; i < tmp.Count; i++)
            {
                BuffDic[tmp[i].data.ParamMethod].Remove(tmp[i]);
            }
        }
        /// <summary>
        /// A buff that is already present has its amount overwritten with the current MainValue,
        /// and the whole value is then recomputed.
        /// </summary>
        public void Add(SubBuff buff)
        {
            SubBuffData data = buff.data;
            if (!BuffDic.ContainsKey(data.ParamMethod))
            {
                BuffDic.Add(data.ParamMethod, new Dictionary<SubBuff, float>());
            }
            if (!BuffDic[data.ParamMethod].ContainsKey(buff))
            {
                BuffDic[data.ParamMethod].Add(buff, buff.MainValue);
            }
            else {
                BuffDic[data.ParamMethod][buff] = buff.MainValue;
            }
            Update();
        }
        public void Remove(SubBuff buff)
        {
            // The indexer throws KeyNotFoundException if no buff with this ParamMethod was ever
            // added, because a bucket exists only after an Add.
            BuffDic[buff.data.ParamMethod].Remove(buff);
            Update();
        }
        /// <summary>
        /// Returns the value cached by the last Update without recomputing it, so buffs that have
        /// ended since then still count until the next Add or Remove.
        /// </summary>
        public float GetValue()
        {
            return Value;
        }
    }
}
