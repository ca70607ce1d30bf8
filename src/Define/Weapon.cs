/*
 * Describes a weapon item, serialized by protobuf member number and, through OptIn, by only its
 * JsonProperty fields in JSON. Level derives level, progress and next cost from Exp using the
 * static WeaponExpCost and Stat2LevelLimit tables, which must be filled before use. GetValue turns
 * level, Quality and Rank into a scalar that the first LinearValue's GetAtk maps onto the weapon
 * table; the result is Attack, cached after the first read. Sell values build on similar scalars.
 * SortWeapon orders keys by binary insertion using IsFrontof.
 */
using Newtonsoft.Json;
using ProtoBuf;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Define
{
    [ProtoContract]
    [JsonObject(MemberSerialization.OptIn)]
    public class Weapon
    {
        /// <summary>
        /// Experience needed to pass each level in turn, where entry 0 is the cost from level 1 to
        /// 2. Level reads entry 0 unconditionally, so the list must not be empty.
        /// </summary>
        public static List<int> WeaponExpCost;
        /// <summary>
        /// Maximum level per Star; Level throws KeyNotFoundException for a Star missing here.
        /// </summary>
        public static Dictionary<int, int> Stat2LevelLimit;
        [ProtoMember(1),JsonProperty]
        public long Key;//武器唯一标识码
        [ProtoMember(2), JsonProperty]
        public long Name;
        [ProtoMember(3), JsonProperty]
        public HeroType Hero;
        /// <summary>
        /// Protobuf tags here are not in declaration order; the tag numbers, not the positions,
        /// identify each field in stored data, so keep them when reordering.
        /// </summary>
        [ProtoMember(7), JsonProperty]
        public int Star=1;
        [ProtoMember(5), JsonProperty]
        public int Rank=1;
        [ProtoMember(4), JsonProperty]
        public int Quality=1;
        [ProtoMember(6), JsonProperty]
        public int Exp;
        [ProtoMember(9), JsonProperty]
        public List<Featrue> Featrues = new List<Featrue>();
        [ProtoMember(8), JsonProperty]
        public List<string> MagicProperty;

        /// <summary>
        /// -1 means not yet computed; Attack fills it on first read.
        /// </summary>
        private int attack = -1;


        /// <summary>
        /// 创建一把新的武器
        /// </summary>
        /// <param name="type"></param>
        /// <param name="name"></param>
        /// <param name="star"></param>
        /// <param name="rank"></param>
        /// <param name="quality"></param>
        /// <param name="exp"></param>
        /// <param name="br"></param>
        /// <param name="sr"></param>
        /// <returns></returns>
        public static int NewAtk(HeroType type,int name = 0,int star=1,int rank = 1,int quality = 1, int exp = 0,float br =0.5f,float sr=0.5f)
        {
            // Builds a temporary weapon whose only feature holds one LinearValue from br and sr,
            // then reads its Attack. The default name 0 selects the Default row in GetAtk.
            Weapon weapon = new Weapon()
            {
                Hero = type,
                Name = name,
                Star = star,
                Rank = rank,
                Quality = quality,
                Exp = exp,
                Featrues = new List<Featrue>() {
                    new Featrue() {
                        Linears = new List<Featrue.LinearValue>() {
                            new Featrue.LinearValue(br,sr)
                        }
                    }
                }
            };
            return weapon.Attack;
        }


        [JsonIgnore]
        public Featrue.LinearValue BaseAtk
        {
            // First LinearValue of the first feature; an empty Featrues or Linears list throws.
            get { return this.Featrues[0].Linears[0]; }
        }

        
        /// <summary>
        /// Computed once and stored in attack; later reads return the stored value.
        /// </summary>
        public int Attack {
            get {
                if (attack == -1)
                    LoadWeaponATKTable();
                return attack;
                }
        }

        public void LoadWeaponATKTable()
        {

            // Name is a long turned into a string, which GetAtk then pads; the level used is the x
            // component of Level().
            this.attack = (int)BaseAtk.GetAtk(this.Hero,this.Name+string.Empty, this.GetValue((int)this.Level().x));

        }
        /// <summary>
        /// Same computation as the cached attack, but for any given level, and it leaves the cache
        /// untouched.
        /// </summary>
        public int loadattackadded(int newLevel)
        {
            return (int)this.BaseAtk.GetAtk(this.Hero, this.Name + string.Empty, this.GetValue((int)newLevel));
        }

        /// <summary>
        /// Maps quality 1 to 6 to a colour; any other value gives white.
        /// </summary>
        public static Color32 GetStarColorFromQuality(int Quality)
        {

            switch (Quality)
            {

                case (1):
                    return Color.white;

                case (2):
                    return Color.green;

                case (3):
                    return new Color32(0, 125, 255, 255);

                case (4):
                    return new Color32(223, 66, 223, 255);

                case (5):
                    return new Color32(255,120, 0, 255);

                case (6):
                    return Color.red;
                default:
                    return new Color(1,1,1,1);

            }

        }

        /// <summary>
        /// Integer division drops partial tens, so 25 exp gives 2*50 = 100 coins.
        /// </summary>
        public static int SellUpdateCoin(int exp)
        {
            return exp / 10 * 50;
        }

        /// <summary>
        /// Features are recalculated only when the added exp reaches what is still missing for the
        /// next level (z minus y); either way Exp grows by the full amount. At a cap, z and y are
        /// both -1, so any non-negative exp triggers recalculation.
        /// </summary>
        public void AddExp(int exp)
        {
            Vector3 level = this.Level();
            if (exp >= level.z - level.y)
            {
                this.Exp += exp;
                level = this.Level();
                float value = GetValue((int)level.x);
                for (int i = 0; i < this.Featrues.Count; i++)
                {
                    this.Featrues[i].Recalculate(value);
                }
            }
            else
            {
                this.Exp += exp;
            }
        }

        /// <summary>
        /// Recalculates every feature from the value at the current level.
        /// </summary>
        public void AddStar(int Added)
        {
            Vector3 level = this.Level();
            float value = GetValue((int)level.x);
            for (int i = 0; i < this.Featrues.Count; i++)
            {
                this.Featrues[i].Recalculate(value);
            }
        }

        public Vector3 Level()
        {
            return Level(Exp);
        }

        public enum SortType
        {
            Star,Quality, Rank, Atk, Exp, Magic
        }
        /// <summary>
        /// Returns x as the level starting at 1, y as the exp carried into that level, and z as the
        /// cost of the next level, or -1 once the table runs out. With costs 100 and 200 and exp
        /// 250, the result is level 2, 150 carried and 200 needed. Once x reaches Stat2LevelLimit
        /// for Star, the result becomes (limit, -1, -1).
        /// </summary>
        public Vector3 Level(int exp)
        {
            Vector3 needexp = new Vector3(1, exp, WeaponExpCost[0]);

            for (int i = 0; i < WeaponExpCost.Count; i++)
            {
                if (needexp.y >= WeaponExpCost[i])
                {
                    needexp.x += 1;
                    needexp.y -= WeaponExpCost[i];
                    if (i + 1 < WeaponExpCost.Count)
                    {
                        needexp.z = WeaponExpCost[i + 1];
                    }
                    else
                    {
                        needexp.z = -1;
                    }

                }
                else
                {
                    break;
                }
            }

            if (needexp.x >= Stat2LevelLimit[this.Star])
            {
                needexp = new Vector3(Stat2LevelLimit[this.Star], -1, -1);
            }

            return needexp;
        }

        /// <summary>
        /// Quality 1, level 1 and Rank 1 give 10; each Rank above 1 adds 8.
        /// </summary>
        public float GetValue(int level_)
        {
            float total = GetRawValue(level_)+ (Rank-1)*8;
            return total;
        }
        public float GetRawValue(int level_)
        {
            
            return 10 * QualityParam(Quality)* LevelParam(level_);
        }
        /// <summary>
        /// Rises from 1 at Quality 1 to 1.5 at Quality 6 along half a cosine, computed from the
        /// Quality field.
        /// </summary>
        public float QualityParam(int q)
        {
            return (float)((0.5 - Math.Cos((Quality - 1) * Math.PI / 5) / 2) * 0.5 + 1);
        }
        /// <summary>
        /// Grows fourfold over 11 levels: 1 at level 1 and 4 at level 12.
        /// </summary>
        public float LevelParam(int Lv)
        {

            return (float)Math.Pow(4, (Lv - 1) / (float)11);
        }



        /// <summary>
        /// 100, plus GetValue at the current level to the power 1.7, plus 70% of Exp, truncated to
        /// int.
        /// </summary>
        public int SellExp()
        {
            return (int)(100+Math.Pow(GetValue((int)this.Level().x),1.7f)+ Exp * 0.7f);
        }
        /// <summary>
        /// Divides SellExp_ by 200 with integer division, adds one and pays 100 per step, so 450
        /// gives 300.
        /// </summary>
        public int SellCoin()
        {
            return ((SellExp_() / 200)+1)*100;
        }

        /// <summary>
        /// Built like SellExp, but on GetSellValue with exponent 1.9.
        /// </summary>
        public int SellExp_()
        {
            
            return (int)(100 + Math.Pow(GetSellValue((int)this.Level().x), 1.9f) + Exp * 0.7f);
        }

        public float GetSellValue(int level_)
        {
            // Scales with Quality, Star and the magic property factor, plus 16 per Rank above 1.
            float total = 8 * QualityParam(Quality)  * Star * GetMagicProperty()+ (Rank - 1) * 16;
            return total;
        }

        /// <summary>
        /// Each entry needs a number after its first underscore. The sum starts at 1, and each
        /// entry adds 1 plus that number, so a single entry with 0.5 gives 2.5 to the power 0.6. A
        /// null list gives 1.
        /// </summary>
        public float GetMagicProperty()
        {
            float sum = 1;
            if (MagicProperty != null)
            {
                for (int i = 0; i < MagicProperty.Count; i++)
                {

                    sum += 1f + float.Parse(MagicProperty[i].Split('_')[1]);
                }
            }
            return (float)Math.Pow(sum, 0.6f);
        }


        /// <summary>
        /// A missing magic list counts as 0, and unknown types return -1; Atk reads Attack and may
        /// trigger its first table load.
        /// </summary>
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
                    return Attack;
                case SortType.Exp:
                    return Exp;
                case SortType.Magic:
                    if (this.MagicProperty==null)
                    {
                        return 0;
                    }
                    return MagicProperty.Count;
                default:
                    return -1;
            }
        }


        /// <summary>
        /// Compares the sort keys in the given order, higher first; the first difference decides,
        /// and a full tie or an empty order returns true.
        /// </summary>
        public bool IsFrontof(Weapon other, List<SortType> order)
        {
            if (order.Count>0)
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
        /// Binary insertion into a list in descending order; an empty order returns an empty list.
        /// With [A] and a new B, mid is 1 and B is compared to A: B goes to index 0 if IsFrontof
        /// says it is in front, else to index 1. Ties count as in front, so a new weapon lands
        /// before equal ones, and equal weapons end up in reverse dictionary enumeration order.
        /// </summary>
        public static List<string> SortWeapon(Dictionary<string,Weapon> dic , List<SortType> order)
        {
            List<string> weaponKeys= new List<string>(dic.Count);
            if (order.Count > 0)
            {
                int min=0;
                int max=0;
                foreach (var key in dic.Keys)
                {
                    min = 0;
                    // max starts one past the list so that mid - 1 always indexes an existing
                    // entry and min can reach the end.
                    max = weaponKeys.Count + 1;
                    while ((max - min) > 1)
                    {
                        
                        int mid = ((max - min) / 2 + min);
                        bool IsFront = dic[key].IsFrontof(dic[weaponKeys[mid - 1]], order);
                        
                        if (!IsFront)
                        {                         
                            min = mid;
                        }
                        else
                        {
                            max = mid;
                        }
                    }
                    // min is now the slot after every entry that ranks ahead of this weapon.
                    weaponKeys.Insert(min, key);
                }
            }
            return weaponKeys;
        }
    }
}
