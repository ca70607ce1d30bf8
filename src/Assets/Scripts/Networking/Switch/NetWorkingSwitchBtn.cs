// Missing from the first commit: the 3v3 hero switch buttons (children SwitchChildBtn, one a hero) of a player.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 3v3 英雄切换按钮
/// </summary>
public class NetWorkingSwitchBtn : MonoBehaviour
{
    public MoveBehaviour pc;

    private SwitchChildBtn[] btns;

    /// <summary>
    /// 给每个英雄的按钮加上点击事件
    /// </summary>
    /// <param name="heros"></param>
    public void AddButtonEvent(IHeroType[] heros)
    {
        btns = GetComponentsInChildren<SwitchChildBtn>(true);
        pc.switchBtn = this;
        for (int i = 0; i < btns.Length; i++)
        {
            if (i >= heros.Length)
            {
                btns[i].gameObject.SetActive(false);
                continue;
            }
            int index = i;
            btns[i].GetComponent<Image>().sprite = HeroManager.Instance.GetHeroIcon(heros[i].GetHero().HeroType);
            btns[i].AddButtonEvent(this, () => pc.ExChangeHeroByCommand(index), index);
        }
        SetSelectBtn(0);
    }

    /// <summary>
    /// 选中的英雄按钮放大
    /// </summary>
    /// <param name="index"></param>
    public void SetSelectBtn(int index)
    {
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].transform.localScale = i == index ? Vector3.one * 1.2f : Vector3.one;
        }
    }

    public void SetBtnDieState(int index)
    {
        btns[index].Die();
    }

    public void StartComputingCD(int index)
    {
        btns[index].StartComputingCD();
    }

    public void SetButtonCD(int index, float cd)
    {
        btns[index].SetSwitchCD(cd);
    }

    public void ComputingCDFinish(int index)
    {
        pc.ExChangeHeroCDFinish(index);
    }
}
