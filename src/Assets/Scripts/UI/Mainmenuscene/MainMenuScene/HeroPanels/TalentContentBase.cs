using UnityEngine;

public abstract class TalentContentBase : MonoBehaviour
{
    /// <summary>
    ///  加载Talent基础信息时调用
    /// </summary>
    public abstract void talentcontentinit();

    /// <summary>
    /// 加载Talent的具体内容时调用  （且每次talent结束后都调用  以让panel改变）
    /// </summary>
    public abstract void talentcontentset();
}
