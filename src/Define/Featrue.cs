/*
 * Holds a named feature with a list of linear values. Each LinearValue packs a base ratio and a
 * slope ratio into one short, BSP, which is the only part protobuf writes, while Json.NET writes
 * Base and Slope instead. GetValue uses Base and Slope directly, and GetAtk decodes the packed
 * ratios and combines them with a weapon table row.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProtoBuf;
using System;
using System.Collections.Generic;


namespace Define
{

    [ProtoContract]
    public class Featrue
    {
        [ProtoContract]
        public class LinearValue
        {
            [ProtoMember(1),JsonIgnore]
            public short BSP;

            public float Base;
            public float Slope;

            public LinearValue()
            {

            }

            public LinearValue(float br, float sr)
            {
                // The base ratio times 100 goes above the low 8 bits and the slope ratio times 100
                // into them: 0.5 and 0.5 give 50*256+50 = 12850. The slope part must stay below
                // 256. The total must fit a short, or Convert.ToInt16 throws OverflowException,
                // which limits the base ratio to about 1.27.
                BSP = Convert.ToInt16((int)(br * 100) * 256 + (int)(sr * 100));
            }
            /// <summary>
            /// 求取过相加累计的属性常量
            /// </summary>
            /// 
            [JsonIgnore]
            public float Base_P
            {
                // Integer division recovers the upper part: 12850/256 = 50, which gives 0.5.
                // Slope_P takes 12850%256 = 50 the same way.
                get { return BSP / 256 / 100f; }
            }
            /// <summary>
            /// 求取过相加累计的属性线性系数
            /// </summary>
            [JsonIgnore]
            public float Slope_P
            {
                get { return (BSP % 256) / 100f; }
            }
            public float GetValue(float value)
            {

                return Base + Slope * value;
            }

            /// <summary>
            /// "0" maps to "Default", and shorter names are left-padded with zeros to three
            /// characters, so "7" becomes "007". The result indexes Data.Weapon by hero type, then
            /// name. The row's base and slope terms are each blended with the decoded ratios, and
            /// the slope term is multiplied by value.
            /// </summary>
            public float GetAtk(HeroType type,string name,float value)
            {
                if (name == "0")
                    name = "Default";
                if (name.Length < 3)
                {
                    string longstring = string.Empty;
                    for (int i = 0; i < 3-name.Length; i++)
                    {
                        longstring += "0";
                    }
                    name = longstring + name;
                }

                Data_Weapon dw = Data.Weapon[type][name];

                return dw.P_BaseAtk_B + Base_P * dw.P_BaseAtk_BR + (dw.P_BaseAtk_S + dw.P_BaseAtk_SR * Slope_P) * value;
            }

            public void SetValueFromTable(string TableName,string PropertyName, string ID)
            {

            }
        }
        [ProtoMember(1)]
        public string Name;
        [ProtoMember(2)]
        public List<LinearValue> Linears = new List<LinearValue>();

        /// <summary>
        /// 数值重计算
        /// </summary>
        /// <param name="value"></param>
        public void Recalculate(float value)
        {

        }
    }
}
