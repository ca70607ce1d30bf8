/*
 * Loads game configuration from JSON text assets into static lookup tables, and defines the row
 * types, network message types and small helpers that the game logic shares. InitData is the entry
 * point: it runs once, reads the rank, weapon-cost and per-hero weapon sheets, and calls InitRole.
 * InitRole builds Data.RawRole from the body sheet, then attaches weapon, bullet, skill and skin
 * rows to those entries by hero. Most sheet reads go through GetJData, which loads the asset via
 * GetRawData and deserializes a JData wrapper. Code that reads Data.RawRole, such as V2.FirePos,
 * needs InitData to have run first. The Define namespace also holds protobuf contracts,
 * fixed-point motion math, a clock offset averaged by XTime, timing logs and display-width string
 * cutting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using PVPServer.share.Logic;
using UnityEngine;

/// <summary>
/// Data class.
/// </summary>
public static class Data
{

    /// <summary>
    /// Guard flag for InitData; it becomes true as soon as loading starts, so later calls do
    /// nothing.
    /// </summary>
    public static bool Inited = false;

    public static string DataPath = string.Empty;

    #region Role

    /// <summary>
    /// One entry per hero, created from the body sheet in InitRole; the weapon, bullet, skill and
    /// skin data are attached to these same objects afterwards.
    /// </summary>
    public static Dictionary<HeroType, RawRole> RawRole = new Dictionary<HeroType, RawRole>();

    /// <summary>
    /// Weapons grouped first by hero and then by weapon name, filled by InitData from the
    /// WeaponProperty sheet.
    /// </summary>
    public static Dictionary<HeroType, Dictionary<string, Define.Data_Weapon>> Weapon = new Dictionary<HeroType, Dictionary<string, Define.Data_Weapon>>();

    public static List<string> TowerSkinSet;


    #endregion




    public static Dictionary<int, string> MagicPropertyDic;


    /// <summary>
    /// Wrapper shape of every sheet deserialized by GetJData: a count plus the list of row objects.
    /// </summary>
    public class JData<T>
    {
        public int total;
        public List<T> contents;
    }
    public static JData<T> GetJData<T>(string Workbook, string Sheet)
    {
        // Any load or parse failure is logged and then rethrown with its original stack trace, so
        // callers such as InitData stop at the first bad sheet.
        try
        {
            string data = GetRawData(Workbook, Sheet);
            return Define.Json.Get<JData<T>>(data);
        }
        catch (Exception ex)
        {

            Debug.Log(ex);
            throw;
        }

    }


    public static string GetRawData(string Workbook, string Sheet)
    {
        // The asset name joins workbook and sheet with an underscore, so ("RankConfig", "&Main")
        // loads "GameData/GameLogic/RankConfig_&Main". If the asset is missing or is not a
        // TextAsset, Text is null and the next line throws a NullReferenceException.
        TextAsset Text = Resources.Load("GameData/GameLogic/" + Workbook + "_" + Sheet) as TextAsset;
        string Doc = Text.text;
        return Doc;
    }

    public static void InitData()
    {
        if (!Inited)
        {
            Inited = true;
            // Rank rows are stored as a flat list in the order the sheet gives them.
            Define.Fame.set = GetJData<Define.RankConfig>("RankConfig", "&Main").contents;
            // Roles are loaded here, before the weapon table, so Data.RawRole is ready for
            // anything that reads it by hero.
            InitRole();
            Define.Weapon.WeaponExpCost = Define.Json.GetRValues("WeaponExpCost", "&Main", "Level", 2, 13, "ExpCost").ToList();
            Define.Weapon.Stat2LevelLimit = new Dictionary<int, int> { { 1, 6 }, { 2, 9 }, { 3, 12 } };
            List<Define.Data_Weapon> DW = GetJData<Define.Data_Weapon>("WeaponProperty", "&Data").contents;
            // Groups weapon rows by hero, creating each inner dictionary on first use. A second
            // row with the same hero and weapon name makes Add throw an ArgumentException.
            for (int i = 0; i < DW.Count; i++)
            {
                if (!Weapon.ContainsKey(DW[i].Hero))
                {
                    Weapon.Add(DW[i].Hero, new Dictionary<string, Define.Data_Weapon>());
                }
                Weapon[DW[i].Hero].Add(DW[i].Name, DW[i]);
            }
        }
    }
    public static void InitRole()
    {
        // The body sheet is the only one that creates RawRole entries; Add throws if a hero
        // appears twice.
        List<Define.Data_RawRole_Body> raw = GetJData<Define.Data_RawRole_Body>("RawRole", "&Body").contents;
        for (int i = 0; i < raw.Count; i++)
        {
            Data.RawRole.Add(raw[i].RoleName, new RawRole
            {
                RoleName = raw[i].RoleName,
                BodyInfo = raw[i],
            });
        }
        // Weapon and bullet rows are looked up by RoleName, so a hero that is missing from the
        // body sheet raises KeyNotFoundException.
        List<Define.Data_RawRole_Weapon> weapon = GetJData<Define.Data_RawRole_Weapon>("RawRole", "&Weapon").contents;
        for (int i = 0; i < weapon.Count; i++)
        {
            Data.RawRole[weapon[i].RoleName].WeaponInfo = weapon[i];
        }
        List<Define.Data_RawRole_Bullet> bullet = GetJData<Define.Data_RawRole_Bullet>("RawRole", "&Bullet").contents;
        for (int i = 0; i < bullet.Count; i++)
        {
            Data.RawRole[bullet[i].RoleName].BulletInfo = new RawRole.Bullet(bullet[i]);
        }
        List<Define.Data_RawRole_Skill> skill = GetJData<Define.Data_RawRole_Skill>("RawRole", "&Skill").contents;
        for (int i = 0; i < weapon.Count; i++)
        {
            Data.RawRole[weapon[i].RoleName].Skill = skill[i];
        }
        List<Define.Data_Skin> skins = GetJData<Define.Data_Skin>("Ai", "&Skin").contents;
        {
            for (int i = 0; i < skins.Count; i++)
            {
                // Skin names are split on underscores, with the hero name in the second part and
                // the skin id in the third. For example "a_B_c" adds "c" to hero B's SkinSet.
                // Fewer than three parts, or a hero name that is not a HeroType member, makes this
                // throw.
                string[] skindata = skins[i].Skin.Split('_');
                Data.RawRole[(HeroType)Enum.Parse(typeof(HeroType), skindata[1])].SkinSet.Add(skindata[2]);
            }
        }
    }
    /// <summary>
    /// Parses a separator-delimited list, e.g. "1.5|2|3" gives [1.5, 2, 3]. An empty string splits
    /// into one empty element, which float.Parse rejects with a FormatException. Parsing follows
    /// the current culture's decimal separator.
    /// </summary>
    public static float[] GetFloats(string str, char x = '|')
    {
        List<float> A = new List<float>();
        string[] strs = str.Split(new char[] { x });
        for (int i = 0; i < strs.Length; i++)
        {
            A.Add(float.Parse(strs[i]));
        }
        return A.ToArray();
    }
    /// <summary>
    /// Same as GetFloats but for integers: "4|5" gives [4, 5], and any non-numeric part throws.
    /// </summary>
    public static int[] GetInts(string str, char x = '|')
    {
        List<int> A = new List<int>();
        string[] strs = str.Split(new char[] { x });
        for (int i = 0; i < strs.Length; i++)
        {
            A.Add(int.Parse(strs[i]));
        }
        return A.ToArray();
    }

    public static float Get_Random(float Mid, float Sd) //[0,1]
    {
        // Turns a standard normal sample into one with mean Mid and spread Sd, then clamps it to
        // [0,1] and truncates it to two decimals. Example: Mid 0.5, Sd 0.1 and a sample of 1.23
        // give 0.623, which becomes 0.62. A negative result returns 0 right away.
        float f = GetRandom() * Sd + Mid;
        if (f < 0)
            return f = 0;
        else if (f > 1)
            f = 1;

        return (int)(f * 100) / 100f;
    }

    public static float GetRandom() //负无穷到正无穷
    {
        // Implements the polar (Marsaglia) method: it draws points in the unit square until one
        // falls strictly inside the unit circle, excluding the origin, then scales a coordinate
        // into a standard normal value with mean 0 and deviation 1.
        System.Random R = new System.Random();
        float u = 0.0f;
        float v = 0.0f;
        float w = 0.0f;
        float c = 0.0f;
        do
        {
            // Random.Next excludes its upper bound, so u and v range over -1.0 to 0.9999.
            u = R.Next(-10000, 10000) / (float)10000;  //[-1.0 ,1.0]
            v = R.Next(-10000, 10000) / (float)10000;  //[-1.0 ,1.0]
            w = u * u + v * v;
        } while (w == 0.0f || w >= 1.0f); //循环判断

        c = (float)System.Math.Sqrt((-2 * System.Math.Log((double)(w))) / w);  //式子变形

        return u * c; //u我们认为是随机到的正态数
    }
}

namespace Define
{
    public class Ebones
    {
        public BonesType BonesType;
        public int bones_a;
        public int bones_b;
        public int MinParam;
        public int MaxParam;
    }
    #region rank and mission
    /// <summary>
    /// Row type for the RankConfig sheet, loaded into Define.Fame.set by InitData.
    /// </summary>
    public class RankConfig
    {
        public int Rank;
        public int Fame;
        public int MaxBones;
        public float HPAdd;
    }
    #endregion
    #region Magic
    public class MagicPropertyPair
    {
        public string MagicProperty;
        public int ID;
    }
    #endregion

    #region RawRole
    /// <summary>
    /// Row type of the RawRole body sheet; fields are filled by matching JSON keys, and RoleName is
    /// the key of Data.RawRole.
    /// </summary>
    public class Data_RawRole_Body
    {
        public HeroType RoleName;
        public float Hp;
        public float MoveEnegy;
        public float MoveSpeed;
        public float Acceleration;
        public float MaxEnegy;
        public float ConsumeEnergyOnce;
        public float ConsumeEnergyContinue;
        public float ConsumeEnergyRate;
        public float RecoverEnergy;
        public float RecoverRate;
        public float InertiaRate;
        public float TowerMin;
        public float TowerMax;
        public float HitrecoverTime;
    }

    /// <summary>
    /// Row type of the RawRole weapon sheet; V2.FirePos reads its hand root and hand length.
    /// </summary>
    public class Data_RawRole_Weapon
    {
        public HeroType RoleName;
        public float HandRootX;
        public float HandRootY;
        public float HandLenth;
        public float BeforeShake;
        public float AfterShake;
        public float ReloadTime;
        public float MinAimValue;
        public float MaxAimValue;
        public float UpAngle;
        public float DownAngle;
        public float AimLineX;
        public float AimLineY;
        public float AimLineASX;
        public float AimLineASY;
        public float AimLineMaxAsTime;
        public int Robust;
    }

    /// <summary>
    /// Row type of the RawRole bullet sheet; InitRole wraps it in RawRole.Bullet rather than
    /// storing it directly.
    /// </summary>
    public class Data_RawRole_Bullet
    {
        public HeroType RoleName;
        public BulletHit BBHitType;
        public string StorageTime;
        public float MaxBullet;
        public string BulletSpeed;
        public string BulletHitPart;
        public string BulletBodyDmg;
        public string DebuffOnHitHead;
        public string DebuffOnHitBody;
        public string DebuffOnHit;
        public string DebuffAfterHit;
        public string DebuffOnSkillHit;
        public float BulletBodyDmgAS;
        public float BulletDmgASMaxTime;
        public float BulletHeadDamage;
        public float BulletGravity;
    }

    public class Data_RawRole_Skill
    {
        public HeroType RoleName;
        public float SkillCost;
        public float SkillCD;
        public float param1;
        public float param2;
        public float param3;
        public float param4;
        public float param5;
        public float param6;
    }

    /// <summary>
    /// Row type of the WeaponProperty sheet; Hero and Name form the two keys of Data.Weapon.
    /// </summary>
    public class Data_Weapon
    {
        public string ID;
        public HeroType Hero;
        public string Name;
        public float P_BaseAtk_B;
        public float P_BaseAtk_S;
        public float P_BaseAtk_BR;
        public float P_BaseAtk_SR;
        public string MagicChance;
        public float M_Hawkeye;
        public float M_Bloodsuck;
        public float M_BulletCapacity;
        public float M_Focus;
        public float M_Crithit;
        public float M_Fastreload;
        public float M_Headbleeding;
        public float M_Deface;
        public float M_Learner;
        public float M_Blind;
        public float M_Energysuck;
        public float M_Memohit;
    }

    public class Data_Buff
    {
        public string BuffID;
        public string DisPlay;
        public Buff.BuffCompete BuffCompete;
        public int MaxDegree;
        public string Time;
    }

    public class Data_SubBuff
    {
        public string BuffID;
        public string RemoveOnTriggle;
        public Buff.ParamMethod ParamMethod;
        public string BuffTriggle;
        public string Chance;
        public Buff.Condition Condition;
        public string ConditionValue;

        public string ColdDown;
        public Buff.BuffReference Reference;

        public Buff.BuffEffect BuffEffect;
        public Buff.BuffTarget Target;
        public string MainValue;
        public string StringValue;
    }
    #endregion
    #region TowerRelatedInstance

    public class Data_TowerBuff
    {
        public BattleType Mode;
        public float Duration;
        public float MinDuration;
        public float DurationChange;
        public float Level;
        public float LevelSD;
        public float MaxLevel;
        public float LevelChange;
        public float Chance;
        public float ChanceChange;
        public float MaxChance;
        public float Double;
        public float DoubleChange;
        public float DoubleMax;
        public string Time;

        public string Buffs;
    }

    public class Data_TowerSkin
    {
        public string Name;
    }

    /// <summary>
    /// Row type of the Ai skin sheet; Skin holds the underscore-separated string that InitRole
    /// splits.
    /// </summary>
    public class Data_Skin
    {
        public string Skin;
    }
    #endregion

    public class Data_MainConfig
    {
        public string HttpServerIPAddress;
        public int AiMatchTime;
        public int SearchRange;
        public int SearchSpead;
    }
    public class Data_SubConfig
    {
        public int MaxNet;
        public string MainServerIPAddress;
        public int AiActive;
        public int Test;
    }

}
namespace Define
{
    public class DataZip
    {
        /// <summary>
        /// object to byte[]  
        /// </summary>  
        /// <param name="model">obj</param>  
        /// <returns>byte[]</returns>  
        public static byte[] Serialize<T>(T model)
        {
            try
            {
                // Writes the protobuf-net encoding into a memory stream, then rewinds it and
                // copies the whole stream into an exact-size array.
                using (MemoryStream ms = new MemoryStream())
                {
                    ProtoBuf.Serializer.Serialize<T>(ms, (T)model);
                    byte[] result = new byte[ms.Length];
                    ms.Position = 0;
                    ms.Read(result, 0, result.Length);
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and reported as a null array instead of an exception, so
                // callers must check for null.
                Debug.Log("Serialize Fail: " + ex.ToString());
                return null;
            }
        }

        /// <summary> 
        /// byte[] to object  
        /// </summary>  
        /// <param name="msg">byte[]</param>  
        /// <returns>obj</returns>  
        public static T DeSerialize<T>(byte[] msg)
        {
            try
            {
                // Copies the bytes into a fresh stream and rewinds it so protobuf-net reads from
                // the start. A null msg throws inside the try and, like any decode failure, is
                // logged and returns default(T): null for classes, zeroed fields for structs.
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(msg, 0, msg.Length);
                    ms.Position = 0;
                    T result = ProtoBuf.Serializer.Deserialize<T>(ms);
                    return result;
                }
            }
            catch (Exception ex)
            {
                Debug.Log("DeSerialize Fail: " + ex.ToString());
                return default(T);
            }
        }
    }
    /// <summary>
    /// Keeps a correction for the local clock: Add records measured offsets and Now applies their
    /// running average.
    /// </summary>
    public static class XTime
    {
        /// <summary>
        /// Sliding window of the most recent offsets, holding at most listlimit entries, with the
        /// oldest removed first.
        /// </summary>
        public static List<TimeSpan> SpanList = new List<TimeSpan>();
        public static int listlimit = 20;
        /// <summary>
        /// Current averaged offset; it stays zero until Add is first called.
        /// </summary>
        public static TimeSpan span;
        public static DateTime Now
        {
            get
            {
                return DateTime.Now + span;
            }
        }

        public static void Add(TimeSpan timespan)
        {
            TimeSpan val = TimeSpan.Zero;
            // Drops the oldest sample before appending, so the window never grows beyond
            // listlimit.
            if (SpanList.Count >= listlimit)
            {
                SpanList.RemoveAt(0);
            }
            SpanList.Add(timespan);
            for (int i = 0; i < SpanList.Count; i++)
            {
                val += SpanList[i];
            }
            // The tick sum is divided as a long before it is widened to double, so the fraction of
            // a tick is dropped. Example: samples of 100 ms and 300 ms give a span of 200 ms.
            // Count is at least 1 here because a sample was just added.
            double meanTicks = val.Ticks / SpanList.Count;

            span = new TimeSpan((long)meanTicks);
        }
    }

    /// <summary>
    /// Position stored as integers in hundredths of a unit, so it travels over protobuf without
    /// float rounding; V3 converts it back.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public struct Pos_x100
    {
        [ProtoBuf.ProtoMember(1)]
        public Int32 x;
        [ProtoBuf.ProtoMember(2)]
        public Int32 y;

        public Pos_x100(float x_, float y_)
        {
            // The float is truncated toward zero, not rounded, so 12.9 becomes 12 and -12.9
            // becomes -12.
            x = (Int32)x_;
            y = (Int32)y_;
        }
        public Pos_x100(Int32 x_, Int32 y_)
        {
            x = x_;
            y = y_;
        }
        public static Pos_x100 operator +(Pos_x100 a, Pos_x100 b)
        {
            return new Pos_x100(a.x + b.x, a.y + b.y);
        }
        public static Pos_x100 operator -(Pos_x100 a)
        {
            return new Pos_x100(-a.x, -a.y);
        }
        /// <summary>
        /// Treats the integer as a percentage: x=200 scaled by 150 gives 200*150/100 = 300. The
        /// product is formed before dividing, so very large coordinates can overflow Int32.
        /// </summary>
        public static Pos_x100 operator *(Pos_x100 a, int b)
        {
            return new Pos_x100(a.x * b / 100, a.y * b / 100);
        }
        public static Pos_x100 operator *(int b, Pos_x100 a)
        {
            return new Pos_x100(a.x * b / 100, a.y * b / 100);
        }
        public static Pos_x100 operator /(Pos_x100 a, float b)
        {
            // The quotient is truncated through the float constructor, e.g. x=7 divided by 2 gives
            // 3.
            return new Pos_x100((float)a.x / (float)b, (float)a.y / (float)b);
        }
        [JsonIgnore]
        [ProtoBuf.ProtoIgnore]
        public Vector3 V3
        {
            get
            {
                // Converts hundredths back to world units with z left at 0, e.g. (250, -40)
                // becomes (2.5, -0.4, 0).
                return new Vector3((float)x / 100, (float)y / 100);
            }
        }
    }

    /// <summary>
    /// Fixed-point motion state: h and v are horizontal and vertical speeds, ha and va the matching
    /// accelerations, with time given to the operators in hundredths.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public struct Vel_x100
    {
        [ProtoBuf.ProtoMember(1)]
        public int h;
        [ProtoBuf.ProtoMember(2)]
        public int v;
        [ProtoBuf.ProtoMember(3)]
        public int ha;
        [ProtoBuf.ProtoMember(4)]
        public int va;
        public Vel_x100(int Horizontal_Speed, int Vertical_Speed, int Horizontal_Acceleration, int Vertical_Acceleration)
        {
            h = Horizontal_Speed;
            v = Vertical_Speed;
            va = Vertical_Acceleration;
            ha = Horizontal_Acceleration;
        }
        /// <summary>
        /// The third argument is the vertical acceleration; horizontal acceleration is zero.
        /// </summary>
        public Vel_x100(int Horizontal_Speed, int Vertical_Speed, int Vertical_Acceleration)
        {
            h = Horizontal_Speed;
            v = Vertical_Speed;
            va = Vertical_Acceleration;
            ha = 0;
        }
        public Vel_x100(int Horizontal_Speed, int Vertical_Speed)
        {
            h = Horizontal_Speed;
            v = Vertical_Speed;
            va = 0;
            ha = 0;
        }
        public static Vel_x100 operator +(Vel_x100 a, Vel_x100 b)
        {
            return new Vel_x100(a.h + b.h, a.v + b.v, a.ha + b.ha, a.va + b.va);
        }
        public static Vel_x100 operator -(Vel_x100 a)
        {
            return new Vel_x100(-a.h, -a.v, -a.ha, -a.va);
        }
        public static Pos_x100 operator ^(Vel_x100 a, int t)
        {
            // Displacement after time t using s = v·t + a·t²/2, where dividing by 20000 removes
            // both the ×100 time scale and the half. Example: h=200, ha=400, t=50 gives 200*50/100
            // + 400*2500/20000 = 100 + 50 = 150. The speed term is integer-divided before it is
            // added to the float acceleration term.
            return new Pos_x100(a.h * t / 100 + a.ha * (float)Math.Pow(t, 2) / 20000, a.v * t / 100 + a.va * (float)Math.Pow(t, 2) / 20000);
        }
        public static Pos_x100 operator *(Vel_x100 a, int t)
        {
            // With no vertical acceleration the motion is evaluated for the full time t.
            if (a.va == 0)
            {
                return a ^ t;
            }
            // Otherwise the time is capped at the moment vertical speed reaches zero, -v*100/va.
            // Example: v=300, va=-600 caps t at 50, so a longer t yields the apex position. When v
            // is already 0 the full t is used.
            return a ^ (-a.v == 0 ? t :
                Math.Min(-a.v * 100 / a.va, t));
        }
        public static Vel_x100 operator /(Vel_x100 a, int t)
        {
            // Velocity after time t: each speed grows by acceleration*t/100 and the accelerations
            // are carried unchanged. Example: v=100, va=-400, t=50 gives v=-100.
            return new Vel_x100(a.h + a.ha * t / 100, a.v + a.va * t / 100, a.ha, a.va);
        }
        public static Vel_x100 operator %(Vel_x100 a, int t)
        {
            // Horizontal motion is always cleared. If vertical speed at time t has fallen to zero
            // or below, vertical speed and acceleration are cleared too; otherwise the updated
            // speed and acceleration are kept. Example: v=100, va=-400, t=50 yields -100, so the
            // result is (0,0,0,0).
            bool water = a.v + a.va * t / 100 <= 0;
            return new Vel_x100(0, water ? 0 : a.v + a.va * t / 100, 0, water ? 0 : a.va);
        }
        public override string ToString()
        {
            return string.Format("({0},{1},{2},{3})", h, v, ha, va);
        }
    }
    [ProtoBuf.ProtoContract]
    public class V2
    {
        [ProtoBuf.ProtoMember(1)]
        public float x;
        [ProtoBuf.ProtoMember(2)]
        public float y;
        public V2(float x_, float y_)
        {
            // Each component is rounded to three decimals through a formatted string, so 0.12345
            // is stored as 0.123.
            x = float.Parse(x_.ToString("0.000"));
            y = float.Parse(y_.ToString("0.000"));
        }
        //私以为0度是右侧
        public V2 Angle(float Up)
        {

            // Rotates this direction by Up degrees and returns a unit vector whatever the input
            // length. When x is positive the rotation is counter-clockwise, otherwise clockwise,
            // so a positive Up tilts the direction upward on either facing. Example: (-1,0) with
            // Up 10 becomes about 170 degrees, which has positive y. An x of exactly 0 takes the
            // clockwise branch.
            double a = Math.Atan2(y, x);
            if (x > 0)
                a += Up * Math.PI / 180;
            else
                a -= Up * Math.PI / 180;
            return new V2((float)Math.Cos(a), (float)Math.Sin(a));
        }
        /// <summary>
        /// 获取参考单位向量摆动一段角度之后的单位向量
        /// </summary>
        /// <param name="Up">左正右负</param>
        /// <returns></returns>
        public V2 Angle_(float Up)
        {

            // Plain rotation with no dependence on facing: a positive Up turns counter-clockwise,
            // e.g. (1,0) with 90 gives about (0,1).
            double a = Math.Atan2(y, x);
            a += Up * Math.PI / 180;

            return new V2((float)Math.Cos(a), (float)Math.Sin(a));
        }

        public static V2 FirePos(HeroType type, float Angle)
        {
            // The angle is negated before conversion, so a positive Angle points the hand below
            // the horizontal.
            float r = -(float)(Angle * Math.PI / 180);
            // Reads the hero's weapon row, so InitData must have run; an unknown hero throws
            // KeyNotFoundException.
            Data_RawRole_Weapon A = Data.RawRole[type].WeaponInfo;
            // Muzzle point is the hand root plus the hand length along that direction. Example:
            // Angle 0 gives (HandRootX + HandLenth, HandRootY).
            return new V2(A.HandRootX + A.HandLenth * (float)Math.Cos(r), A.HandRootY + A.HandLenth * (float)Math.Sin(r));
        }
    }

    [ProtoBuf.ProtoContract]
    public class Skill
    {
        [ProtoBuf.ProtoMember(1)]
        public int AimValue;
        [ProtoBuf.ProtoMember(2)]
        public int BulletID;
        [ProtoBuf.ProtoMember(3)]
        public int BulletOnSkill;
    }
    [ProtoBuf.ProtoContract]
    public class Hit
    {
        [ProtoBuf.ProtoMember(1)]
        public int Round;
        [ProtoBuf.ProtoMember(2)]
        public int BulletID;
        [ProtoBuf.ProtoMember(3)]
        public HitBody hiton;
        [ProtoBuf.ProtoMember(4)]
        public int HitonLeft;
        [ProtoBuf.ProtoMember(5)]
        public int HitBy;
        /// <summary>
        /// 0:Body,1:Head
        /// </summary>
        [ProtoBuf.ProtoMember(6)]
        public int BulletHitPart;
        /// <summary>
        /// Nullable so protobuf can carry an absent value separately from a zero id.
        /// </summary>
        [ProtoBuf.ProtoMember(7)]
        public int? HitbulletID;
        [ProtoBuf.ProtoMember(8)]
        public int? HitbySkill;
        public Hit()
        {
        }
        public Hit(int round, int ID, HitBody on, int onleft, int hitpart = 0, int? hbID = null, int? hbs = null)
        {
            Round = round;
            BulletID = ID;
            hiton = on;
            BulletHitPart = hitpart;
            HitbulletID = hbID;
            HitonLeft = onleft;
            HitbySkill = hbs;
        }
    }
    [ProtoBuf.ProtoContract]
    public class HitResult
    {
        /// <summary>
        /// Besides the round number, every member is optional and stays null unless passed to the
        /// constructor.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public int Round;
        [ProtoBuf.ProtoMember(2)]
        public HitBody? hiton;
        [ProtoBuf.ProtoMember(3)]
        public int? damage;
        [ProtoBuf.ProtoMember(4)]
        public List<int> Destroy;
        [ProtoBuf.ProtoMember(5)]
        public Dictionary<int, int> Levels;
        [ProtoBuf.ProtoMember(6)]
        public float? Break;
        public HitResult()
        {
        }
        public HitResult(int round, HitBody? on = null, int? dmg = null, List<int> destroy = null, Dictionary<int, int> levels = null, float? brk = null)
        {
            Round = round;
            hiton = on;
            damage = dmg;
            Destroy = destroy;
            Levels = levels;
            Break = brk;
        }
    }

    public class HpData
    {
        public int TotalDmg;
        public int ShieldDmg;
        public int RealDmg;
        public int OverDmg;
        public int TotalHeal;
        public int OverHeal;
        public int RealHeal;

        public int EShield;
        public int TShield;
    }

    [ProtoBuf.ProtoContract]
    public class Aim
    {
        [ProtoBuf.ProtoMember(1)]
        public DateTime AimStart;
        [ProtoBuf.ProtoMember(2)]
        public int AimLineParam;
        public Aim(int param)
        {
            AimStart = DateTime.Now;
            AimLineParam = param;
        }
        public Aim()
        {
        }
        [JsonIgnore]
        [ProtoBuf.ProtoIgnore]
        public float AimTime
        {
            get
            {
                // Elapsed seconds since AimStart, measured against XTime.Now, which adds the
                // averaged clock offset to the local time.
                return (float)((XTime.Now - AimStart).TotalSeconds);
            }
        }
    }

    [ProtoBuf.ProtoContract]
    public class HPGroup
    {
        [ProtoBuf.ProtoMember(1)]
        public int Index;
        [ProtoBuf.ProtoMember(2)]
        public int CurrentRound;
        [ProtoBuf.ProtoMember(3)]
        public int currenthero;
        [ProtoBuf.ProtoMember(4)]
        public List<Shero> herolist = new List<Shero>();

        public HPGroup()
        {

        }
        public HPGroup(int index, int round, int heroindex, List<Shero> list)
        {
            Index = index;
            currenthero = heroindex;
            herolist = list;
            CurrentRound = round;
        }
    }

    [ProtoBuf.ProtoContract]
    public class Bones
    {
        [ProtoBuf.ProtoMember(1)]
        public BonesType Type;
        [ProtoBuf.ProtoMember(2)]
        public int Total;
        [ProtoBuf.ProtoMember(3)]
        public int bones;
        [ProtoBuf.ProtoMember(4)]
        public int bonesparam;
        public Bones()
        {

        }
        /// <summary>
        /// This overload sets Total and leaves bonesparam at 0, while the next one sets bonesparam
        /// and leaves Total at 0.
        /// </summary>
        public Bones(int total, BonesType type, int coin)
        {
            Total = total;
            Type = type;
            bones = coin;
        }
        public Bones(BonesType type, int coin, int param)
        {
            Type = type;
            bones = coin;
            bonesparam = param;
        }

    }

    [ProtoBuf.ProtoContract]
    public class EffShow
    {
        [ProtoBuf.ProtoMember(1)]
        public int ID;
        [ProtoBuf.ProtoMember(2)]
        public bool IsShow;
        [ProtoBuf.ProtoMember(3)]
        public DateTime Start;
        [ProtoBuf.ProtoMember(4)]
        public float Lifetime;
        [ProtoBuf.ProtoMember(5)]
        public EffShowType Type;
        [ProtoBuf.ProtoMember(6)]
        public int Level;

        [ProtoBuf.ProtoMember(7)]
        public bool isLeft;
        /// <summary>
        /// Not a protobuf member, so it is never serialized and is null on any deserialized
        /// EffShow.
        /// </summary>
        public Effect effect;

        public EffShow()
        {

        }
        public EffShow(bool isshow, DateTime start, int id, float lifetime, EffShowType type, int level = 1)
        {
            IsShow = isshow;
            Start = start;
            Lifetime = lifetime;
            Type = type;
            Level = level;
            ID = id;
        }
    }
    [ProtoBuf.ProtoContract]
    public class BuffText
    {
        [ProtoBuf.ProtoMember(1)]
        public string Name;
        [ProtoBuf.ProtoMember(2)]
        public int Level;
        public BuffText()
        {

        }
        public BuffText(string name, int level)
        {
            Name = name;
            Level = level;
        }

    }

    [ProtoBuf.ProtoContract]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    public partial class BulletScreen
    {
        /// <summary>
        /// Explicit layout overlays four one-byte fields on the single int Zip, and only Zip is
        /// serialized, so the bytes travel packed in one value. On a little-endian machine, Num=1,
        /// Type_=2, Sourse=3 and Level=4 read back as Zip 0x04030201.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        [ProtoBuf.ProtoMember(1)]
        public int Zip;
        [System.Runtime.InteropServices.FieldOffset(0)]
        public byte Num;
        [System.Runtime.InteropServices.FieldOffset(1)]
        public byte Type_;
        [System.Runtime.InteropServices.FieldOffset(2)]
        public byte Sourse;
        [System.Runtime.InteropServices.FieldOffset(3)]
        public byte Level;
        public Enum Type
        {
            get
            {
                return (Enum)Type_;
            }
            set
            {
                Type_ = (byte)value;
            }
        }
    }
}
namespace Define
{
    public class Sec
    {
        /// <summary>
        /// Timing lines keyed by line name; each holds the last checkpoint time and name. All
        /// access is done under a lock on this dictionary.
        /// </summary>
        static Dictionary<string, TimePoint> Secs = new Dictionary<string, TimePoint>();
        class TimePoint
        {
            public DateTime Point;
            public string Name;
            public TimePoint(string name)
            {
                Point = DateTime.Now;
                Name = name;
            }
            public string[] NextPoint(string name)
            {
                // Returns the elapsed milliseconds, the previous checkpoint name and the new name,
                // then moves the checkpoint to now.
                string[] returns = new string[] { (DateTime.Now - Point).TotalMilliseconds.ToString("0.000"), Name, name };
                Point = DateTime.Now;
                Name = name;
                return returns;
            }
        }
        public static void Start(string Name="Start")
        {
            Start(Name, "Default");
        }

        public static void Log(string Name)
        {
            Log(Name,"Default");
        }
        public static void Distinct(string Name)
        {
            Distinct(Name, "Default");
        }

        public static void End(string Name="End")
        {
            End(Name, "Default");
        }
        public static void Start(string Name,string Line)
        {
            lock (Secs)
            {
                if (!Secs.ContainsKey(Line))
                {
                    // Start always begins a fresh line, replacing any timing already running under
                    // the same key.
                    Secs.Add(Line, new TimePoint(Name));
                }
                else
                {
                    Secs[Line] = new TimePoint(Name);
                }
            }
        }
        public static void Log(string Name, string Line)
        {
            lock (Secs)
            {
                // The first Log on an unknown line only starts it and prints nothing. Later calls
                // print lines such as "[Default]:[Start]>>>[Load]used:[12.345ms]".
                if (!Secs.ContainsKey(Line))
                {
                    Secs.Add(Line, new TimePoint(Name));
                }
                else
                {
                    string[] Msg = Secs[Line].NextPoint(Name);
                    Debug.Log(string.Format("[{3}]:[{1}]>>>[{2}]used:[{0}ms]", Msg[0], Msg[1], Msg[2], Line));
                }
            }
        }
        /// <summary>
        /// 当名字改变时，打印，相当于阶段总结
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Line"></param>
        public static void Distinct(string Name, string Line)
        {
            lock (Secs)
            {
                // Logs only when the stage name changes, so repeated calls with the same name add
                // up into one span. Calling Log while holding the lock works because Monitor locks
                // are re-entrant.
                if (Secs.ContainsKey(Line) && (!Secs[Line].Name.Equals(Name)))
                {
                    Log(Name, Line);
                }
            }
        }
        public static void End(string Name,string Line)
        {
            lock (Secs)
            {
                // Prints the final span and removes the line, so the next Log on that key restarts
                // it silently.
                if (Secs.ContainsKey(Line))
                {
                    string[] Msg = Secs[Line].NextPoint(Name);
                    Debug.Log(string.Format("[{3}]:[{1}]>>>[{2}]used:[{0}ms]", Msg[0], Msg[1], Msg[2], Line));
                    Secs.Remove(Line);
                }
            }
        }
    }
    public class LogFlag
    {
        public static int ID;
        public static void Start()
        {
            ID = 0;
            Debug.Log("Flag" + ID);
        }
        public static void Flag()
        {
            ID++;
            Debug.Log("Flag" + ID);
        }
    }

    public class CutString
    {
        public static Encoding Encoding = Encoding.UTF8;
        public static int GetDisplayLenth(string str)
        {
            // Approximates on-screen width by averaging UTF-8 byte count and character count: an
            // ASCII char gives (1+1)/2 = 1 and a three-byte CJK char gives (3+1)/2 = 2, so wide
            // characters count double.
            return ((Encoding.GetBytes(str).Length + str.Length) / 2);
        }
        public static string[] Cut(string Msg, int Width)
        {
            // Splitting on each newline character separately turns CRLF into an empty entry, and
            // empty entries are skipped below, so blank lines disappear from the result.
            string[] Lines = Msg.Split(Environment.NewLine.ToCharArray());
            List<string> returns = new List<string>();
            for (int i = 0; i < Lines.Length; i++)
            {
                if (Lines[i] != string.Empty)
                    returns.AddRange(Cut_(Lines[i], Width).ToList());
            }
            return returns.ToArray();
        }
        static string[] Cut_(string Msg, int Width)
        {
            // Greedy wrap by display width: a character that would push the line past Width starts
            // a new builder. Example: "abcdefg" at Width 5 gives "abcde" and "fg".
            List<StringBuilder> returns = new List<StringBuilder>() { new StringBuilder(string.Empty, Width * 2) };
            int CurrentSize = 0;
            for (int i = 0; i < Msg.Length; i++)
            {
                int c = GetDisplayLenth(Msg[i].ToString());
                if (CurrentSize + c > Width)
                {
                    CurrentSize = 0;
                    returns.Add(new StringBuilder(string.Empty, Width * 2));
                }
                returns[returns.Count - 1].Append(Msg[i]);
                CurrentSize += c;
            }
            List<string> getr = new List<string>();
            for (int i = 0; i < returns.Count; i++)
            {
                getr.Add(returns[i].ToString());
            }
            return getr.ToArray();
        }
        public static string Chop(string Msg, int Width)  //_
        {
            // Text that already fits is returned unchanged.
            int Length = GetDisplayLenth(Msg);
            if (Length <= Width)
                return Msg;
            int CurrentSize = 0;
            for (int i = 0; i < Msg.Length; i++)
            {
                int c = GetDisplayLenth(Msg[i].ToString());
                // Keeps characters while the total stays within Width-1, then pads with
                // underscores up to exactly Width. Example: "abcdefg" at Width 5 gives "abcd_".
                // When the next character is wide, the padding can be two underscores.
                if (CurrentSize + c > Width - 1)
                {
                    return Msg.Substring(0, i) + new string('_', Width - CurrentSize);
                }
                CurrentSize += c;
            }
            return Msg;
        }
        public static string ChopDown(string Msg, int Width, bool CutRight) //  |||||....|||||
        {
            // Null input returns an empty string; otherwise the text is cut to fit Width without
            // any marker.
            if (Msg != null)
            {
                if (GetDisplayLenth(Msg) <= Width)
                    return Msg;
                string Temp = Msg;
                string Temp2 = Msg;
                // To keep the end of the string instead of the start, it reverses, trims from the
                // front, and reverses back.
                if (!CutRight)
                    Temp = Reverse(Msg);
                int CurrentSize = 0;
                for (int i = 0; i < Temp.Length; i++)
                {
                    int c = GetDisplayLenth(Temp[i].ToString());
                    if (CurrentSize + c > Width)
                    {
                        Debug.Log(i + "  " + Temp.Length);
                        Temp2 = Temp.Substring(0, i);
                        break;
                    }
                    CurrentSize += c;
                }
                if (CutRight)
                    return Temp2;
                else
                    return Reverse(Temp2);
            }
            return string.Empty;
        }

        public static string Reverse(string msg)
        {
            char[] charArray = msg.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }
    }
}
namespace Define
{
    public class ServerInfo
    {
        public string ServerName;
        public ServerState SS;
        public ServerType ST;
        public string Version;
    }
    [ProtoBuf.ProtoContract]
    public class GGInfo
    {
        [ProtoBuf.ProtoMember(1)]
        public int RoomID;
        [ProtoBuf.ProtoMember(2)]
        public int Winner;
        [ProtoBuf.ProtoMember(3)]
        public GameResult GR;
        [ProtoBuf.ProtoMember(4)]
        public Wealth Win = new Wealth();
        [ProtoBuf.ProtoMember(5)]
        public Wealth Lose = new Wealth();

        /// <summary>
        /// Builds the winner's and loser's rewards, in that order, from their bones values and the
        /// fame pair from Fames; rank is left at 0.
        /// </summary>
        public static List<Wealth> GenerateEnd(int win, int lose, Sbones w, Sbones l)
        {
            int[] fames = Fames(win, lose);
            List<Wealth> wealths = new List<Wealth>() { new Wealth(w.bones, fames[0], 0), new Wealth(l.bones, fames[1], 0) };
            return wealths;
        }

        public static int[] Fames(int win, int lose)
        {
            // Winner fame falls as the winner's value rises and grows with the loser's value; each
            // term is integer-divided on its own. Example: win 1500 and lose 1500 give 3200/100 +
            // (-200)/100 = 32 - 2 = 30, and a non-positive result is replaced by 1.
            int Wfame = (4700 - win) / 100 + (lose - 1700) / 100;
            int Lfame = (6400 - 3 * lose + win) / 100;

            return new int[] { Wfame > 0 ? Wfame : 1, Lfame < 2 ? Lfame : 1 };
        }
    }
    [ProtoBuf.ProtoContract]
    public class Wealth
    {
        [ProtoBuf.ProtoMember(1)]
        public int Coin;
        [ProtoBuf.ProtoMember(2)]
        public int Fame;
        [ProtoBuf.ProtoMember(3)]
        public int Rank;

        public Wealth()
        {
        }
        public Wealth(int coin, int fame, int rank)
        {
            Coin = coin;
            Fame = fame;
            Rank = rank;
        }
    }
}
