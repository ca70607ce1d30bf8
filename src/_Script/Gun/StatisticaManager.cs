/*
 * Tracks per-match combat statistics for the left and right sides through one lazily created
 * shared instance. The constructor builds two identical sets of Statistica trackers, one per side,
 * keyed by BonesType. StatisticaGold asks the matching tracker for a gold bonus and sends any
 * non-zero result to FightRemindManager through one reused Define.Bones object. Recorded totals,
 * kill streaks and remaining hp go to a HeroStatistica that only Reset creates, so Reset must run
 * before AddStatisticaData, StatisticaHeroContinuity or RecordHp, which otherwise dereference a
 * null heroStatistica.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatisticaManager
{
    /// <summary>
    /// Created anew by every Reset and null before the first one; it holds the per-side records of
    /// the current match.
    /// </summary>
    public HeroStatistica heroStatistica { get; private set; }
    private static StatisticaManager instance;

    private static readonly object obj = new object();
    /// <summary>
    /// The outer key is the side (true for left) and the inner key the bonus kind; each side gets
    /// its own tracker instances, so their running state never mixes.
    /// </summary>
    private Dictionary<bool, Dictionary<BonesType, Statistica>> StatisticaDict;

    public bool isStatistica;

    /// <summary>
    /// One object is reused for every reminder: StatisticaGold overwrites its Type and bones before
    /// each CreateFightRemind call.
    /// </summary>
    private Define.Bones bones;

    private int gold;

    private StatisticaManager()
    {
        StatisticaDict = new Dictionary<bool, Dictionary<BonesType, Statistica>>();
        StatisticaDict.Add(true, new Dictionary<BonesType, Statistica>());
        StatisticaDict[true].Add(BonesType.MoveHit, new MoveFireStatistica());
        StatisticaDict[true].Add(BonesType.MoveHeadHit, new MoveHeadshotStatistica());
        StatisticaDict[true].Add(BonesType.HeadHit, new HeadshotStatistica());
        StatisticaDict[true].Add(BonesType.MuiltHit, new ContinuityStatistica());
        StatisticaDict[true].Add(BonesType.LimitKill, new LimitKillStatistica());
        StatisticaDict.Add(false, new Dictionary<BonesType, Statistica>());
        StatisticaDict[false].Add(BonesType.MoveHit, new MoveFireStatistica());
        StatisticaDict[false].Add(BonesType.MoveHeadHit, new MoveHeadshotStatistica());
        StatisticaDict[false].Add(BonesType.HeadHit, new HeadshotStatistica());
        StatisticaDict[false].Add(BonesType.MuiltHit, new ContinuityStatistica());
        StatisticaDict[false].Add(BonesType.LimitKill, new LimitKillStatistica());
        bones = new Define.Bones();
    }

    public static StatisticaManager Instance
    {
        get
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops two threads that both saw null from each creating one.
            if (instance == null)
            {
                lock (obj)
                {
                    if (instance == null)
                    {
                        instance = new StatisticaManager();
                    }
                }
            }
            return instance;
        }
    }

    public int Gold
    {
        get
        {
            if (!CoinPanelController.Instance) Debug.LogError("没有在联机场景");
            // The value comes from the coin panel's targetCoin, not from the private gold field,
            // so it needs a scene with a CoinPanelController.
            return CoinPanelController.Instance.coinPanel.targetCoin;
        }
    }

    public void Reset()
    {
        gold = 0;
        heroStatistica = new HeroStatistica();
        // Resets the trackers of both sides, so running state from the last match doesn't carry
        // over.
        foreach (var item in StatisticaDict.Values)
        {
            foreach (var t in item.Values)
            {
                t.Reset();
            }
        }
    }

    /// <summary>
    /// 记录统计数据
    /// </summary>
    public void AddStatisticaData(bool isleft, BonesType type, int num, int gold)
    {
        heroStatistica.AddStatisticaData(isleft, type, num, gold);
    }

    /// <summary>
    /// 记录英雄连杀
    /// </summary>
    public void StatisticaHeroContinuity(bool isleft, HeroType heroType, int num)
    {
        heroStatistica.StatisticaHeroContinuity(isleft, heroType, num);
    }

    /// <summary>
    /// 记录英雄剩余血量
    /// </summary>
    public void RecordHp(bool isleft, HeroType heroType, int hp)
    {
        heroStatistica.RecordHp(isleft, heroType, hp);
    }

    /// <summary>
    /// 当金币统计开启时使用
    /// </summary>
    public void StatisticaGold(bool isStatistica, HeroType heroType, BonesType type, bool isleft)
    {
        // The field isStatistica is the master switch; the parameter of the same name only picks
        // between scoring and resetting the tracker below.
        if (!this.isStatistica) return;
        if (!GameController.Instance || !CoinPanelController.Instance)
        {
            Debug.LogError("该场景不能统计金币");
            return;
        }
        // Both inner dictionaries hold the same five kinds, so a type outside them is reported and
        // ignored rather than throwing KeyNotFoundException.
        if (!StatisticaDict[isleft].ContainsKey(type))
        {
            Debug.LogError(isleft+"--"+type + " 该统计不存在");
            return;
        }
        if (isStatistica)
        {
            int gold = StatisticaDict[isleft][type].GetGold(isleft, heroType);
            // A zero result means the tracker awarded nothing this time, so no reminder is shown.
            if (gold == 0) return;
            bones.Type = StatisticaDict[isleft][type].type;
            bones.bones = gold;
            FightRemindManager.Instance.CreateFightRemind(bones, isleft);
        }
        else
        {
            // With the parameter false, the tracker for this side and kind is reset instead of
            // scored.
            StatisticaDict[isleft][type].Reset();
        }
    }

    /// <summary>
    /// 英雄统计记录
    /// </summary>
    public class HeroStatistica
    {
        public Dictionary<bool, Dictionary<BonesType, StatisticaData>> StatisticaDataDict { get; private set; }

        /// <summary>
        /// 英雄数据
        /// </summary>
        public Dictionary<bool, Dictionary<HeroType, HeroData>> heroData { get; private set; }
        /// <summary>
        /// 记录最大连杀数
        /// </summary>
        public int[] maxContinuity { get; private set; }

        public HeroStatistica()
        {
            StatisticaDataDict = new Dictionary<bool, Dictionary<BonesType, StatisticaData>>();
            StatisticaDataDict.Add(true, new Dictionary<BonesType, StatisticaData>());
            StatisticaDataDict.Add(false, new Dictionary<BonesType, StatisticaData>());

            heroData = new Dictionary<bool, Dictionary<HeroType, HeroData>>();
            heroData.Add(true, new Dictionary<HeroType, HeroData>());
            heroData.Add(false, new Dictionary<HeroType, HeroData>());

            maxContinuity = new int[2];
        }

        public void AddStatisticaData(bool isleft, BonesType type, int num, int gold)
        {
            if (!StatisticaDataDict[isleft].ContainsKey(type))
                StatisticaDataDict[isleft].Add(type, new StatisticaData());
            // Num is overwritten with the latest count while Gold accumulates: calls with (2, 10)
            // then (3, 5) leave Num 3 and Gold 15.
            StatisticaDataDict[isleft][type].Num = num;
            StatisticaDataDict[isleft][type].Gold += gold;
        }

        public void StatisticaHeroContinuity(bool isleft, HeroType heroType, int num)
        {
            if (!heroData[isleft].ContainsKey(heroType))
                heroData[isleft].Add(heroType, new HeroData());
            // Keeps the best streak per hero and, below, per side (index 0 left, 1 right); a lower
            // num never lowers either value.
            if (heroData[isleft][heroType].continuity < num)
                heroData[isleft][heroType].continuity = num;

            int index = isleft ? 0 : 1;
            if (maxContinuity[index] < num)
                maxContinuity[index] = num;
        }

        public void RecordHp(bool isleft, HeroType heroType, int hp)
        {
            if (!heroData[isleft].ContainsKey(heroType))
                heroData[isleft].Add(heroType, new HeroData());
            // Overwrites, so the value kept is the last hp reported for that hero.
            heroData[isleft][heroType].hp = hp;
        }

        public class StatisticaData
        {
            public int Num;
            public int Gold;
        }

        public class HeroData
        {
            public int continuity;
            public int hp;
        }
    }
}
