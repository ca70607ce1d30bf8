// Missing from the first commit: a hero's taunts in battle (a bubble over the hero), lines "DL_<Hero>_<Action>_<n>" of Localization/Wordofbubble.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色对话
/// </summary>
public class Dialog : MonoBehaviour
{
    public IHeroType heroType;

    /// <summary>
    /// 对方连续打不中时嘲讽
    /// </summary>
    public void Mock()
    {
        Say("Mock");
    }

    /// <summary>
    /// 连续爆头
    /// </summary>
    public void Headshoot()
    {
        Say("Headshoot");
    }

    /// <summary>
    /// 对方差一点打中
    /// </summary>
    public void Pity()
    {
        Say("Pity");
    }

    /// <summary>
    /// 击杀对方
    /// </summary>
    public void KillDialog()
    {
        Say("Kill");
    }

    private void Say(string action)
    {
        string head = "DL_" + heroType.GetHero().HeroType + "_" + action + "_";
        List<string> words = new List<string>();
        for (int i = 1; WordofBubble.Dialogword.ContainsKey(head + i); i++)
        {
            words.Add(head + i);
        }
        if (words.Count == 0)
        {
            return;
        }
        bool isLeft = GetComponent<ShootBehaviour>().operation.isLeft;
        BubblePool.GetFree().Set(isLeft, WordofBubble.GetTrans(words[Random.Range(0, words.Count)]), gameObject);
    }
}
