// Missing from the first commit: the AI opponent offered when no player is found (MainBottomItem.AiEnter): its heroes, rank and name.
using System;
using System.Collections.Generic;

public class AiMatching
{
    private static AiMatching instance;
    private static readonly object obj = new object();

    //AI的英雄(HeroType的名字)
    public string[] AiHerotypeArray { get; private set; }
    //AI的段位, 与玩家相同
    public int rank { get; private set; }
    public string aiName { get; private set; }

    private AiMatching()
    {
        Reset();
    }

    /// <summary>
    /// Built on first use; the second null check inside the lock stops two threads that both saw
    /// null from each making an instance.
    /// </summary>
    public static AiMatching Instance
    {
        get
        {
            if (instance == null)
            {
                lock (obj)
                {
                    if (instance == null)
                    {
                        instance = new AiMatching();
                    }
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// 匹配AI: 单人模式1个英雄, 团队模式3个不同的英雄
    /// </summary>
    public void Matching(FightMode fightMode)
    {
        // Each pick is removed from this copy of the HeroType names, so team heroes never repeat;
        // it needs at least as many names as slots (1 for Single, 3 for any other mode).
        List<string> heros = new List<string>(Enum.GetNames(typeof(HeroType)));
        AiHerotypeArray = new string[fightMode == FightMode.Single ? 1 : 3];
        for (int i = 0; i < AiHerotypeArray.Length; i++)
        {
            int index = UnityEngine.Random.Range(0, heros.Count);
            AiHerotypeArray[i] = heros[index];
            heros.RemoveAt(index);
        }
        // The AI takes the player's current rank; aiName is not set here, so it stays as Reset
        // left it.
        rank = RankFameManager.Instance.CurrentRank;
    }

    public void Reset()
    {
        // The state before any Matching: no heroes, rank 1, empty name.
        AiHerotypeArray = new string[0];
        rank = 1;
        aiName = string.Empty;
    }
}
