/*
 * Compact byte-packed weapon data. BaseAtk holds two percentage bytes that interpolate attack
 * values from the weapon table. MagicPropertys packs a count and up to three two-byte properties
 * into exactly 7 bytes. Each property resolves its byte ID to a name through
 * Data.MagicPropertyDic.
 */
using System.Runtime.InteropServices;
using Define;
namespace Define
{
    [StructLayout(LayoutKind.Explicit)]
    public struct BaseAtk
    {
        [FieldOffset(0)]
        public byte Base;
        [FieldOffset(1)]
        public byte Slope;
        /// <summary>
        /// 参数填充基础
        /// 基础值=B+BR*百分比
        /// 供给系数=S+SR*百分比
        /// 最终返回值=基础值+供给系数*value
        /// </summary>
        public float GetAtk(HeroType type,string name,float value)
        {
            Data_Weapon data = Data.Weapon[type][name];
            // Base and Slope are read as percentages. With Base 50, the result gains half of
            // P_BaseAtk_BR, and with Slope 100 the full P_BaseAtk_SR is added to the multiplier on
            // value.
            return data.P_BaseAtk_B + Base / 100f * data.P_BaseAtk_BR
                + (data.P_BaseAtk_S + data.P_BaseAtk_SR * Slope / 100f) * value;
        }
    }
    [StructLayout(LayoutKind.Explicit, Size = 7)]
    public struct MagicPropertys
    {
        [FieldOffset(0)]
        public byte Count;
        [FieldOffset(1)]
        public MagicProperty  MP0;
        [FieldOffset(3)]
        public MagicProperty MP1;
        [FieldOffset(5)]
        public MagicProperty MP2;
        public MagicProperty this[int index]
        {
            get
            {
                // Indices at or above Count throw even though three slots exist. If Count is above
                // 3, index 3 and up skip the switch and return a default property.
                if (index < Count && index > -1)
                {
                    switch (index)
                    {
                        case 0:
                            return MP0;
                        case 1:
                            return MP1;
                        case 2:
                            return MP2;
                    }
                }
                else 
                {
                    throw new System.IndexOutOfRangeException();
                }
                return new MagicProperty();
            }
        }
    }
    [StructLayout(LayoutKind.Explicit,Size = 2)]
    public struct MagicProperty
    {
        [FieldOffset(0)]
        public byte ID;
        [FieldOffset(1)]
        public byte Level;
        public string StringID
        {
            get
            {
                // Throws if the ID has no entry in the dictionary.
                return Data.MagicPropertyDic[ID];
            }
        }
    }
}
