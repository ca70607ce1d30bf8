// Missing from the first commit: a side's round-win marks (children images, lit with UiController.winOn).
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 胜利标志
/// </summary>
public class ResultShow : MonoBehaviour
{
    /// <summary>
    /// 点亮第index个胜利标志
    /// </summary>
    /// <param name="index"></param>
    public void WinOn(int index)
    {
        if (index < 0 || index >= transform.childCount)
        {
            return;
        }
        transform.GetChild(index).GetComponent<Image>().sprite = UiController.Instance.winOn;
    }
}
