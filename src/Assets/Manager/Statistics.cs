/*
 * Records per-hero gameplay statistics in two forms. Statistics keeps a string-keyed tree of hero
 * name, then category ("Add", "Max" or "Min"), then stat name, then value. Add, SetMax and SetMin
 * fill it, and GetValue reads it back by a slash- or dot-separated path. SubStatistic and Count
 * give the same shape as dictionaries whose indexers create missing entries at zero. SubStatistics
 * holds the categories as typed fields, UpdateCount_Max, UpdateCount_Min and AddCount, whose
 * per-hero subclasses add skill-specific counters.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Newtonsoft.Json;

#region Statistics

public class Statistics
{
    #region property
    
    /// <summary>
    /// Every accessor below, including GetValue, creates missing levels on demand.
    /// </summary>
    public Dictionary<string, Dictionary<string, Dictionary<string, float>>> Statistic = new Dictionary<string, Dictionary<string, Dictionary<string, float>>>();
    #endregion

    #region method

    /// <summary>
    /// Accumulates into the hero's Add category, starting from 0. For example, calls with add 1 and
    /// then 2.5 leave 3.5.
    /// </summary>
    public void Add(string hero, string type, float add = 1)
    {
        if (!Statistic.ContainsKey(hero))
        {
            Statistic.Add(hero, new Dictionary<string, Dictionary<string, float>>());
        }
        if (!Statistic[hero].ContainsKey("Add"))
        {
            Statistic[hero].Add("Add", new Dictionary<string, float>());
        }

        if (!Statistic[hero]["Add"].ContainsKey(type))
        {
            Statistic[hero]["Add"].Add(type, 0);
        }
        Statistic[hero]["Add"][type] += add;
    }

    /// <summary>
    /// Entries start at 0, so a max is stored only if it exceeds 0, and the stored value never
    /// drops below 0.
    /// </summary>
    public void SetMax(string hero, string type, float max)
    {
        if (!Statistic.ContainsKey(hero))
        {
            Statistic.Add(hero, new Dictionary<string, Dictionary<string, float>>());
        }
        if (!Statistic[hero].ContainsKey("Max"))
        {
            Statistic[hero].Add("Max", new Dictionary<string, float>());
        }

        if (!Statistic[hero]["Max"].ContainsKey(type))
        {
            Statistic[hero]["Max"].Add(type, 0);
        }
        if (max > Statistic[hero]["Max"][type])
        {
            Statistic[hero]["Max"][type] = max;
        }
    }
    /// <summary>
    /// Unlike SetMax, a new entry is seeded with the first value passed, so the stored value is the
    /// smallest of all values given.
    /// </summary>
    public void SetMin(string hero, string type, float min)
    {
        if (!Statistic.ContainsKey(hero))
        {
            Statistic.Add(hero, new Dictionary<string, Dictionary<string, float>>());
        }
        if (!Statistic[hero].ContainsKey("Min"))
        {
            Statistic[hero].Add("Min", new Dictionary<string, float>());
        }

        if (!Statistic[hero]["Min"].ContainsKey(type))
        {
            Statistic[hero]["Min"].Add(type, min);
        }
        if (min < Statistic[hero]["Min"][type])
        {
            Statistic[hero]["Min"][type] = min;
        }
    }

    /// <summary>
    /// The slash is checked first, so "Sniper/Add/Hit" and "Sniper.Add.Hit" read the same entry.
    /// Missing levels are created and a missing stat is stored as 0, so a read can add keys. The
    /// path must have at least three segments.
    /// </summary>
    public float GetValue(string path)
    {
        string[] route=null;

        if (path.Contains('/'))
            route = path.Split('/');
        else if(path.Contains('.'))
            route = path.Split('.');

        if (!Statistic.ContainsKey(route[0]))
        {
            Statistic.Add(route[0], new Dictionary<string, Dictionary<string, float>>());
        }
        if (!Statistic[route[0]].ContainsKey(route[1]))
        {
            Statistic[route[0]].Add(route[1], new Dictionary<string, float>());
        }

        if (!Statistic[route[0]][route[1]].ContainsKey(route[2]))
        {
            Statistic[route[0]][route[1]].Add(route[2], 0);
        }
        return Statistic[route[0]][route[1]][route[2]];
    }

    /// <summary>
    /// Each hit counts toward Hit; MoveHitBody is also counted when move is true.
    /// </summary>
    public void AddHit(HeroType type,bool move)
    {
        Add(type.ToString(), "Hit", 1);
        if (move)
            Add(type.ToString(), "MoveHitBody", 1);

    }

    /// <summary>
    /// A headshot counts as both Hit and HeadShot, plus MoveHitHead when move is true.
    /// </summary>
    public void AddHeadShot(HeroType type, bool move)
    {
        Add(type.ToString(), "Hit", 1);
        Add(type.ToString(), "HeadShot", 1);
        if (move)
            Add(type.ToString(), "MoveHitHead", 1);
    }
    #region class

    #endregion

    #endregion
}
#endregion


/// <summary>
/// Dictionary of named Count tables whose indexer hides the base one and creates an empty Count on
/// first access. The (TValue)(object) cast succeeds only when TValue is exactly Count&lt;string,
/// float&gt;; with a subclass, first access throws InvalidCastException.
/// </summary>
public class SubStatistic<TKey,TValue>: Dictionary<string, TValue>
    where TValue: Count<string,float>
{
    #region Construtor
    #endregion
    #region  Method

    public Count<string, float> this[string key]
    {
        get
        {
            if (!ContainsKey(key))
            {
                base.Add(key, (TValue)(object)new Count<string, float>());
            }
            return base[key];
        }
        set
        {
            if (!ContainsKey(key))
            {
                base.Add(key, (TValue)(object)new Count<string, float>());
            }
            base[key] = (TValue)value;
        }
    }
    #endregion

    #region property
    /// <summary>
    /// Add, Max and Min are shortcuts to the fixed category keys, the same names Statistics uses.
    /// </summary>
    public Count<string, float> Add
    {
        get { return this["Add"]; }
        set { this["Add"] = value; }
    }
    public Count<string, float> Max
    {
        get { return this["Max"]; }
        set { this["Max"] = value; }
    }
    public Count<string, float> Min
    {
        get { return this["Min"]; }
        set { this["Min"] = value; }
    }
    #endregion
}

/// <summary>
/// String-to-float table whose indexer returns 0 for a missing key and inserts it. As a result, ++
/// on a new stat leaves it at 1.
/// </summary>
public class Count<TKey,TValue>:Dictionary<string, float>
{

    #region construct
    #endregion

    #region method
    public float this[string key]
    {
        get
        {
            if (!ContainsKey(key))
            {
                this.Add(key, 0);
            }
            return base[key];
        }
        set
        {
            if (!ContainsKey(key))
            {
                Add(key, 0);
            }
            base[key] = value;
        }
    }
             
    /// <summary>
    /// Same counting rules as Statistics.AddHit, applied to this table.
    /// </summary>
    public void AddHit(bool move)
    {
        //***目前不包括以MinMax形式记录的
        this["Hit"]++;
        if (move)
            this["MoveHitBody"]++;
    }

    public void AddHeadShot(bool move)
    {
        //***目前不包括以MinMax形式记录的
        this["Hit"]++;
        this["HeadShot"]++;
        if (move)
            this["MoveHitHead"]++;
    }

    #endregion

    #region property
    #endregion
}



#region class

/// <summary>
/// Typed form of one hero's statistics. Each nested hero class redeclares Max, Min and Add with
/// new, which hides rather than overrides. A reference typed as SubStatistics sees the base-class
/// objects, which are separate instances from the hero-specific ones, so the hero fields are
/// reached only through the derived type.
/// </summary>
public class SubStatistics
{
    public UpdateCount_Max Max = new UpdateCount_Max();
    public UpdateCount_Min Min = new UpdateCount_Min();
    public AddCount Add = new AddCount();

    #region Sniper
    public class Sniper : SubStatistics
    {
        public new UpdateCount_Max.Sniper Max = new UpdateCount_Max.Sniper();
        public new UpdateCount_Min.Sniper Min = new UpdateCount_Min.Sniper();
        public new AddCount.Sniper Add = new AddCount.Sniper();
    }
    #endregion

    #region revolver
    public class Revolver : SubStatistics
    {
        public new UpdateCount_Max.Revolver Max = new UpdateCount_Max.Revolver();
        public new UpdateCount_Min.Revolver Min = new UpdateCount_Min.Revolver();
        public new AddCount.Revolver Add = new AddCount.Revolver();
    }
    #endregion

    #region bazooka

    public class Bazooka : SubStatistics
    {
        public new UpdateCount_Max.Bazooka Max = new UpdateCount_Max.Bazooka();
        public new UpdateCount_Min.Bazooka Min = new UpdateCount_Min.Bazooka();
        public new AddCount.Bazooka Add = new AddCount.Bazooka();
    }
    #endregion

    public class Ninjia : SubStatistics
    {
        public new UpdateCount_Max.Ninjia Max = new UpdateCount_Max.Ninjia();
        public new UpdateCount_Min.Ninjia Min = new UpdateCount_Min.Ninjia();
        public new AddCount.Ninjia Add = new AddCount.Ninjia();
    }

    public class Firemagic : SubStatistics
    {
        public new UpdateCount_Max.Firemagic Max = new UpdateCount_Max.Firemagic();
        public new UpdateCount_Min.Firemagic Min = new UpdateCount_Min.Firemagic();
        public new AddCount.Firemagic Add = new AddCount.Firemagic();
    }

    public class Bowman : SubStatistics
    {
        public new UpdateCount_Max.Bowman Max = new UpdateCount_Max.Bowman();
        public new UpdateCount_Min.Bowman Min = new UpdateCount_Min.Bowman();
        public new AddCount.Bowman Add = new AddCount.Bowman();
    }
    public class Police : SubStatistics
    {
        public new UpdateCount_Max.Police Max = new UpdateCount_Max.Police();
        public new UpdateCount_Min.Police Min = new UpdateCount_Min.Police();
        public new AddCount.Police Add = new AddCount.Police();
    }
    public class Blackman : SubStatistics
    {
        public new UpdateCount_Max.Blackman Max = new UpdateCount_Max.Blackman();
        public new UpdateCount_Min.Blackman Min = new UpdateCount_Min.Blackman();
        public new AddCount.Blackman Add = new AddCount.Blackman();
    }
    public class Clown : SubStatistics
    {
        public new UpdateCount_Max.Clown Max = new UpdateCount_Max.Clown();
        public new UpdateCount_Min.Clown Min = new UpdateCount_Min.Clown();
        public new AddCount.Clown Add = new AddCount.Clown();
    }
    public class Qigong : SubStatistics
    {
        public new UpdateCount_Max.Qigong Max = new UpdateCount_Max.Qigong();
        public new UpdateCount_Min.Qigong Min = new UpdateCount_Min.Qigong();
        public new AddCount.Qigong Add = new AddCount.Qigong();
    }

    #region Method 
    #endregion

}
#region UpdateCount
/// <summary>
/// Best-value category; every field starts at 0, and hero subclasses add skill-specific maxima.
/// </summary>
public class UpdateCount_Max
{

    #region Property
    public float LifeTime = 0;

    public float MaxMuiltiHit = 0;
    public float MaxHeadShot = 0;
    public float MaxWin = 0;
    public float IsWin = 0;

    private float weaponExp = 0;
    /// <summary>
    /// Every assignment is also written to the Unity console.
    /// </summary>
    public float WeaponExp
    {
        set
        {
            weaponExp = value;
            UnityEngine.Debug.Log("WEAPONEXP ---- " + value);

        }
        get { return weaponExp; }
    }

    #endregion

    #region Class
    public class Sniper : UpdateCount_Max
    {
    }

    public class Revolver : UpdateCount_Max
    {
    }

    public class Bazooka : UpdateCount_Max
    {
    }
    public class Ninjia : UpdateCount_Max
    {
        public float SkillMaxDamage;
        public float SkillMaxReduction;
        public float SkillMaxCount;


    }
    public class Firemagic : UpdateCount_Max
    {
    }
    public class Bowman : UpdateCount_Max
    {
    }
    public class Police : UpdateCount_Max
    {
        public float SkillMaxHit;
    }
    public class Blackman : UpdateCount_Max
    {
        public float SkillMaxAbsorb;
        public float SkillMaxExtraDamage;

    }
    public class Clown : UpdateCount_Max
    {
        public float MaxExtraDamage;

    }
    public class Qigong : UpdateCount_Max
    {
        public float SkillMaxHit;

    }
    #endregion
}
/// <summary>
/// Minimum-value category; LifeTime is its only field, and no hero subclass adds more.
/// </summary>
public class UpdateCount_Min
{
    #region Property
    public float LifeTime= 0;
    #endregion

    #region Class
    public class Sniper : UpdateCount_Min
    {
    }

    public class Revolver : UpdateCount_Min
    {
    }
    public class Bazooka : UpdateCount_Min
    {
    }
    public class Ninjia : UpdateCount_Min
    {
    }
    public class Firemagic : UpdateCount_Min
    {
    }
    public class Bowman : UpdateCount_Min
    {
    }
    public class Police : UpdateCount_Min
    {
    }
    public class Blackman : UpdateCount_Min
    {
    }
    public class Clown : UpdateCount_Min
    {
    }
    public class Qigong : UpdateCount_Min
    {
    }
    #endregion
}
#endregion


/// <summary>
/// Running totals for one hero; every field starts at 0, and subclasses add hero-specific counters.
/// </summary>
public class AddCount
{

    #region Count
    public float Total = 0;
    public float Win = 0;//获胜
    public float NoInjuredWin = 0;//无伤
    public float Coin = 0;//金币
    public float Time = 0;//游戏总时间
    public float Kill = 0;//击败数
    public float Dead = 0;//死亡数
    public float Distance = 0;//移动距离

    public float AimmingTime = 0;
    public float Fire = 0;
    public float Hit = 0;
    public float Damage = 0;//伤害
    public float OverDamage = 0;//过量伤害
    public float Injured = 0;//受到的伤害
    public float Healed = 0;//受到的治疗
    public float DestroyBullet = 0;//摧毁的子弹
    public float SkillKill = 0;//技能击杀
    public float LimitKill = 0;//限时击杀
    public float DistroyBullet = 0;
    public float Dodge = 0;//闪避 
    public float HeadShot = 0;
    public float HeadShot_2 = 0;
    public float HeadShot_3 = 0;//三连爆头
    public float MultiHit = 0;//连击
    public float MultiHitCount = 0;
    public float MultiHit_3 = 0;//三连击3
    public float MultiHit_4 = 0;
    public float MultiHit_5 = 0;
    public float MoveHitBody = 0;
    public float MoveHitHead = 0;
    public float Taunt = 0;//嘲讽
    public float HitHat = 0;//击中对方的帽子
    public float Taunted = 0;//被嘲讽
    public float HatFall = 0;//帽子掉落
    public float TripleKill = 0;//三杀
    #endregion

    #region class


    /// <summary>
    /// Same bookkeeping as Count.AddHit, but on typed fields.
    /// </summary>
    public void AddHit(bool Move)
    {
        //目前不包括以MinMax形式记录的
        Hit++;
        if (Move)
        {
            MoveHitBody++;
        }
    }

    public void AddHeadShot(bool Move)
    {
        //目前不包括以MinMax形式记录的
        Hit++;
        HeadShot++;
        if (Move)
        {
            MoveHitHead++;
        }
    }


    #endregion

    #region property

    #endregion

    #region Class
    /// <summary>
    /// IStorage.FullStorageFire is implemented explicitly, so it is reachable only through an
    /// IStorage reference. [JsonProperty] makes Json.NET serialize it even though it is not public.
    /// </summary>
    public class Sniper : AddCount, IStorage
    {
        public float SkillAffect = 0;

        [JsonProperty]float IStorage.FullStorageFire { get; set; }
    }


    public class Revolver : AddCount
    {
        public float DuelWin = 0;
        public float SkillBullet = 0;//子弹数
    }

    public class Bazooka : AddCount
    {
        public float SkillAllHit = 0;//魔法弹全中
        public float SkillHit = 0;//魔法弹命中
    }

    public class Ninjia : AddCount, IStorage
    {
        public float ReflectCount = 0;
        public float ReflectReduction = 0;
        public float ReflectDamage = 0;

        [JsonProperty] float IStorage.FullStorageFire { get; set; }
    }

    public class Firemagic : AddCount, IStorage
    {
        [JsonProperty] float IStorage.FullStorageFire { get; set; }
    }

    public class Bowman : AddCount, IStorage
    {
        [JsonProperty] float IStorage.FullStorageFire { get; set; }
    }
    public class Police : AddCount
    {
        public float FireAllHit = 0;
        public float SkillBullet = 0;
    }
    public class Blackman : AddCount, IStorage
    {
        public float AbsorbedDamage = 0;//吸收的伤害
        public float ExtraDamage = 0;//爆炸造成的额外伤害

        [JsonProperty] float IStorage.FullStorageFire { get; set; }
    }
    public class Clown : AddCount
    {
        public float CurseDamage = 0;
        public float ExtraDamage = 0;//SplitEnd 爆炸伤害
    }
    public class Qigong : AddCount, IStorage
    {
        public float SkillHit = 0;//连发命中
        public float SkillFinalHit = 0;//八方旋风 命中

        [JsonProperty] float IStorage.FullStorageFire { get; set; }
    }

    /// <summary>
    /// Implemented by the hero counters that track FullStorageFire, so they can be updated through
    /// the interface without knowing the concrete hero type.
    /// </summary>
    public interface IStorage
    {
        float FullStorageFire { get; set; }
    }
    #endregion

}

#endregion
