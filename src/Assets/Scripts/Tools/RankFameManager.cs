/*
 * Lazily created singleton that maps the player's honor (CrossScene.AllInfo.Honor) to rank tiers,
 * treating the RankConfig list as ascending Fame thresholds. It remembers the previous rank so
 * callers can detect a change. CheckRankLevel updates the current and last rank and the fame
 * bounds of the current tier; CheckChangeRank and the properties read what it stored. The config
 * list is cached once in Define.Fame.set and reused, and rank icons load on demand through
 * SetRankIcon.
 */
using System.Collections.Generic;
using UnityEngine;

/***
 * 段位和荣誉 
 */
public class RankFameManager {
	private static RankFameManager instance;
    private static readonly object obj = new object();
    
	private List<Define.RankConfig> rankConfigList;
    private int lastMaxRankFame;
    private int maxRankFame;
    private int lastRank;
    private int currentRank;
    private Sprite[] rankIcon;

    private RankFameManager ()
	{
		if (Define.Fame.set == null) {
			Define.Fame.set = Data.GetJData<Define.RankConfig>("RankConfig", "&Main").contents;
        }
		rankConfigList = Define.Fame.set;
        // -1 means no rank has been computed yet, so the first CheckRankLevel records lastRank as
        // 0.
        currentRank = -1;
    }

    public static RankFameManager Instance
    {
        get
        {
            // Double-checked locking: the lock is taken only while no instance exists, and the
            // second null test stops two threads from each creating one.
            if (instance == null)
            {
                lock (obj)
                {
                    if (instance == null)
                    {
                        instance = new RankFameManager();
                    }
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// 上一个大段位的荣誉值
    /// </summary>
    /// <value>The last M x rank fame.</value>
    public int LastMaxRankFame
    {
        get
        {
            return lastMaxRankFame;
        }
    }
    /// <summary>
    /// 当前的大段位荣誉值
    /// </summary>
    /// <value>The max rank fame.</value>
    public int MaxRankFame
    {
        get
        {
            return maxRankFame;
        }
    }
    /// <summary>
    /// 上一个小段位
    /// </summary>
    /// <value>The last rank.</value>
    public int LastRank
    {
        get
        {
            return lastRank;
        }
    }
    /// <summary>
    /// 当前的小段位
    /// </summary>
    /// <value>The current rank.</value>
    public int CurrentRank
    {
        get
        {
            return currentRank;
        }
    }
    /// <summary>
    /// 段位图片资源组
    /// </summary>
    /// <value>The rank icon sprites.</value>
    public Sprite[] RankIconSprites
    {
        get
        {
            return rankIcon;
        }
    }
    /// <summary>
    /// 检查段位变更
    /// </summary>
    /// <returns><c>true</c> if this instance check rank level; otherwise, <c>false</c>.</returns>
    public bool CheckRankLevel()
	{
		// Scans entries 1 through Count-2 for the first threshold above honor; the last entry
		// applies only when honor reaches every scanned threshold. With thresholds 0, 100, 300,
		// 600 and honor 250, i=2 matches, giving bounds 100 and 300. With honor 700, the loop
		// reaches max and the last entry's rank applies, with bounds 0 and 700.
		for(int i = 1, max = rankConfigList.Count - 2; i <= max; i ++)
		{
            if (CrossScene.AllInfo.Honor < rankConfigList[i].Fame)
            {
                lastRank = currentRank == -1 ? 0 : currentRank;
                if (currentRank != rankConfigList[i].Rank)
                {
                    currentRank = rankConfigList[i].Rank;
                    if (i == 0)
                    {
                        lastMaxRankFame = 0;
                    }
                    else
                    {
                        lastMaxRankFame = rankConfigList[i - 1].Fame;
                    }

                    maxRankFame = rankConfigList[i].Fame;
                }
                break;
            }
            else if (i == max)
            {
                lastRank = currentRank;
                if (currentRank != rankConfigList[i + 1].Rank)
                {
                    currentRank = rankConfigList[i + 1].Rank;
                    lastMaxRankFame = 0;
                    maxRankFame = CrossScene.AllInfo.Honor;
                }
            }
		}
		// True only when the rank number rose; a drop or no change returns false.
		return currentRank > lastRank;
	}
    /// <summary>
    /// 根据荣誉获取位置
    /// </summary>
    /// <returns>The rank level by fame.</returns>
    /// <param name="fame">Fame.</param>
	public int GetRankLevelByFame(int fame)
	{
		// Same threshold search over every entry from index 1, falling back to the last entry's
		// rank when fame reaches all thresholds.
		for(int i = 1; i < rankConfigList.Count; i ++)
		{
			if(fame < rankConfigList[i].Fame)
			{
				return rankConfigList[i].Rank;
			}
		}

		return rankConfigList[rankConfigList.Count - 1].Rank;
	}
    /// <summary>
    /// 检查段位变化
    /// </summary>
    /// <returns><c>true</c> if this instance check change rank; otherwise, <c>false</c>.</returns>
    public bool CheckChangeRank()
    {
        return currentRank != lastRank;
    }
    /// <summary>
    /// 设置段位图片资源
    /// </summary>
    public void SetRankIcon()
    {
        // Icons load once; later calls keep the existing array.
        if (rankIcon != null)
        {
            return;
        }
        rankIcon = Resources.Load<ResourcesAssets>("Image/Renown/Renown").Sprites.ToArray();
    }

}
