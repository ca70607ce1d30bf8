/*
 * Packs a weapon into 26 bytes and derives its level, attack, sell prices and sort order from
 * those bytes. Only the four Zip integers carry ProtoMember numbers, so protobuf moves the raw
 * bytes while the named fields read and write the same memory through explicit offsets. Level
 * converts total experience into a level using the static WeaponExpCost table, capped by
 * Stat2LevelLimit for the star count. Atk and the sell methods build on that level through
 * GetValue, QualityParam and LevelParam. SortWeapon orders a keyed set of weapons by binary
 * insertion, using IsFrontof as the comparison.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;
using Define;
using System.Linq;

namespace Define
{
    [ProtoContract]
    [StructLayout(LayoutKind.Explicit, Size = 26)]
    public struct SWeapon
    {
        /// <summary>
        /// Zip0 through Zip3 cover bytes 0–1, 2–9, 10–17 and 18–25, which is the whole 26-byte
        /// layout. The fields below overlay them: Hero and Name share Zip0, and Star onward start
        /// inside Zip1.
        /// </summary>
        [FieldOffset(0), ProtoMember(1)]
        public ushort Zip0;
        [FieldOffset(2), ProtoMember(2)]
        public ulong Zip1;
        [FieldOffset(10), ProtoMember(3)]
        public ulong Zip2;
        [FieldOffset(18), ProtoMember(4)]
        public ulong Zip3;


        /// <summary>
        /// 英雄类型
        /// </summary>
        [FieldOffset(0)]
        public byte Hero;
        /// <summary>
        /// 武器皮肤
        /// </summary>
        [FieldOffset(1)]
        public byte Name;
        /// <summary>
        /// 武器星数
        /// </summary>
        [FieldOffset(2)]
        public byte Star;


        /// <summary>
        /// 品质
        /// </summary>
        [FieldOffset(3)]
        public byte Quality;
        /// <summary>
        /// 阶级
        /// </summary>
        [FieldOffset(4)]
        public byte Rank;
        /// <summary>
        /// 经验值
        /// </summary>
        [FieldOffset(5)]
        public int Exp;


        /// <summary>
        /// 武器的唯一的键值
        /// </summary>
        [FieldOffset(9)]
        public long Key;

        public HeroType Herotype
        {
            get
            {
                return (HeroType)Hero;
            }
            set
            {
                Hero = (byte)value;
            }
        }

        /// <summary>
        /// 武器基础属性
        /// </summary>
        [FieldOffset(17)]
        public BaseAtk BaseAtk;
        /// <summary>
        /// 武器的魔法属性
        /// </summary>
        [FieldOffset(19)]
        public MagicPropertys MagicProperty;

        public int Atk
        {
            get
            {
                // Name is formatted as three digits, so a skin byte of 7 becomes "007". The attack
                // is taken at the level from Level().x.
                return (int)BaseAtk.GetAtk(Herotype, Name.ToString("D3"), GetValue((int)Level().x));
            }
        }

        /// <summary>
        /// Both tables are static and must be filled before Level, Atk or any sell method is
        /// called. Level indexes WeaponExpCost[0] and looks up Stat2LevelLimit[Star] directly.
        /// </summary>
        public static List<int> WeaponExpCost;
        public static Dictionary<int, int> Stat2LevelLimit;

        /// <summary>
        /// 返回 x 武器等级,y 武器经验值,z 升级所需经验 ,二者在不用武器经验阈值上取得的定值
        /// </summary>
        /// <returns>武器等级,武器经验值,武器升级所需经验 </returns>
        public Vector3 Level()
        {
            return Level(Exp);
        }

        /// <summary>
        /// Starting at level 1, walks the cost list and spends one threshold per level until the
        /// remaining experience falls short. The result is x = level, y = leftover experience, z =
        /// cost of the next level, with z = -1 once the list is exhausted. Example: costs [100,
        /// 200] and exp 250 give (2, 150, 200); exp 350 gives (3, 50, -1). If the level reaches the
        /// star limit, the result becomes (limit, -1, -1).
        /// </summary>
        public Vector3 Level(int exp)
        {
            Vector3 tplExp = new Vector3(1, exp, WeaponExpCost[0]);
            for (int i = 0; i < WeaponExpCost.Count; i++)
            {
                if (tplExp.y >= WeaponExpCost[i])
                {
                    tplExp.x++;
                    tplExp.y -= WeaponExpCost[i];
                    if (i + 1 < WeaponExpCost.Count)
                    {
                        tplExp.z = WeaponExpCost[i + 1];
                    }
                    else
                    {
                        tplExp.z = -1;


                    }
                }
                else
                {
                    break;
                }

            }
            // Stat2LevelLimit must contain the current Star as a key, otherwise the lookup throws.
            if (tplExp.x >= Stat2LevelLimit[Star])
            {
                tplExp = new Vector3(Stat2LevelLimit[Star], -1, -1);
            }
            return tplExp;
        }
        /// <summary>
        /// 返回当我武器等级下的武器原子基础攻击值
        /// </summary>
        /// <param name="level_">武器等级</param>
        /// <returns></returns>
        public float GetValue(int level_)
        {
            // Each rank above 1 adds a flat 8 on top of the quality-and-level value.
            float tpl = GetRawValue(level_) + (Rank - 1) * 8;
            return tpl;
        }
        /// <summary>
        /// 不算上阶级的值
        /// </summary>
        /// <param name="level_"></param>
        /// <returns></returns>
        public float GetRawValue(int level_)
        {
            // At quality 1 and level 1 this is 10 * 1 * 1 = 10.
            return 10 * QualityParam(Quality) * LevelParam(level_);

        }

        public float QualityParam(int q)
        {
            // Computed from the Quality field; the argument is not read. Quality 1 gives cos(0) =
            // 1, so 1.0. Quality 6 gives cos(π) = -1, so 1.5. Values in between rise along the
            // cosine curve.
            return (float)((.5 - Math.Cos(((Quality - 1) * Math.PI) / 5) / 2) * .5 + 1);
        }

        public float LevelParam(int Lv)
        {
            // Grows fourfold every 11 levels: level 1 gives 1, level 12 gives 4.
            return (float)(Math.Pow(4, (Lv - 1) / 11.0f));
        }

        public int SellExp()
        {
            return (int)(100 + Math.Pow(GetValue((int)Level().x), 1.7f) + Exp * .7f);
        }

        /// <summary>
        /// 为了让武器保值比及装备的魔法属性
        /// </summary>
        /// <returns></returns>
        public int SellCoin()
        {

            // Integer division rounds down to whole steps of 200 experience, plus one step, times
            // 100 coins. For example, SellExp_ = 450 gives (2 + 1) * 100 = 300.
            return ((int)SellExp_() / 200 + 1) * 100;
        }
        public int SellExp_()
        {
            return (int)(100 + Math.Pow(GetSellValue((int)Level().x), 1.9f) + Exp * .7f);
        }
        public float GetSellValue(int level_)
        {
            // The level argument is not used. The value scales with quality, star count and the
            // magic-property factor, plus 16 per rank above 1.
            float tpl = 8 * QualityParam(Quality) * (Star) * GetMagicProperty() + (Rank - 1) * 16;
            return tpl;
        }
        public float GetMagicProperty()
        {
            float tpl = 1;
            // Each property adds 1 plus its own level to a base of 1, and the total is raised to
            // the power 0.6. No properties give 1; one property at level 2 gives 4^0.6 ≈ 2.30.
            for (int i = 0; i < MagicProperty.Count; i++)
            {
                tpl += 1 + MagicProperty[i].Level;
            }
            return (float)Math.Pow(tpl, .6f);
        }
      
        public enum SortType
        {
            Star,
            Quality,
            Rank,
            Atk,
            Exp,
            Magic,
        }
        public float GetSortValue(SortType type)
        {
            switch (type)
            {
                case SortType.Star:
                    return Star;
                case SortType.Quality:
                    return Quality;
                case SortType.Rank:
                    return Rank;
                case SortType.Atk:
                    return Atk;
                case SortType.Exp:
                    return Exp;
                case SortType.Magic:
                    return MagicProperty.Count;
                default:
                    break;
            }
            // Any unlisted sort type yields -1.
            return -1;
        }
        /// <summary>
        /// Compares the keys in order like a dictionary sort, with the higher value first; the
        /// first key that differs decides. A full tie, or an empty order list, returns true.
        /// </summary>
        public bool IsFrontof(SWeapon other, List<SortType> order)
        {
            if (order.Count > 0)
            {
                for (int i = 0; i < order.Count; i++)
                {
                    if (GetSortValue(order[i]) > other.GetSortValue(order[i]))
                    {
                        return true;
                    }
                    else if (GetSortValue(order[i]) < other.GetSortValue(order[i]))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 返回值为the key of item 
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="order"></param>
        public static List<string> SortWeapon(Dictionary<string, SWeapon> dic, List<SortType> order)
        {
            // An empty order list returns an empty list rather than all the keys.
            List<string> result = new List<string>();
            if (order.Count > 0)
            {
                var lBound = 0;
                var rBound = 0;
                foreach (var v in dic)
                {
                    lBound = 0;
                    // The bounds are 1-based insertion slots, hence result[middle - 1]. Example:
                    // with [A, B], middle 1 is compared with A; if the weapon is not ahead of A,
                    // lBound becomes 1, then middle 2 is compared with B.
                    rBound = result.Count + 1;
                    while (rBound - lBound > 1)
                    {
                        int middle = (rBound - lBound) / 2 + lBound;
                        bool state = v.Value.IsFrontof(dic[result[middle - 1]], order);
                        // Ties count as "in front", so an equal weapon is inserted before existing
                        // equals. The result runs from highest to lowest.
                        if (!state)
                        {
                            lBound = middle;
                        }
                        else
                        {
                            rBound = middle;
                        }
                    }
                    result.Insert(lBound, v.Key);
                }
            }

            return result;
        }
    }
}
