// Missing from the first commit: the pool of chat bubbles (Bubble puts itself back in Free when it ends; the bubbles of
// a scene left behind are gone).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 气泡对象池
/// </summary>
public static class BubblePool
{
    public static List<Bubble> Free = new List<Bubble>();

    public static List<Bubble> InUse = new List<Bubble>();

    /// <summary>
    /// 取一个空闲的气泡，没有就新建一个
    /// </summary>
    /// <returns></returns>
    public static Bubble GetFree()
    {
        Bubble bubble;
        // 换场景后旧的气泡已销毁
        Free.RemoveAll(b => b == null);
        InUse.RemoveAll(b => b == null);
        if (Free.Count > 0)
        {
            bubble = Free[0];
            Free.RemoveAt(0);
        }
        else
        {
            bubble = Object.Instantiate(Resources.Load<Bubble>("UIPanel/UIItem/Bubble"), UiController.Instance.HpParent);
        }
        InUse.Add(bubble);
        return bubble;
    }
}
