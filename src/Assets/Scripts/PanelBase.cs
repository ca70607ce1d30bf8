// Missing from the first commit: the base of every panel that BoothManager pushes and pops.
using UnityEngine;

/// <summary>
/// 面板基类
/// </summary>
public abstract class PanelBase : MonoBehaviour
{
    public CanvasGroup canvasGroup;

    /// <summary>
    /// 面板第一次获得时
    /// </summary>
    public abstract void OnStart();

    /// <summary>
    /// 面板推送时
    /// </summary>
    public abstract void OnPanelEnter();

    /// <summary>
    /// 面板被覆盖时
    /// </summary>
    public abstract void OnPanelPause();

    /// <summary>
    /// 面板重新显示时
    /// </summary>
    public abstract void OnPanelResume();

    /// <summary>
    /// 面板弹出时
    /// </summary>
    public abstract void OnPanelExit();
}
