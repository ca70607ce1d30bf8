/*
 * Keeps one lazily created instance that loads UI panels from Resources on first request, caches
 * them by name, and tracks the shown ones on a stack whose top is the active panel. Pushing pauses
 * the current top before the new panel enters. Popping exits the top and resumes the one beneath.
 * Button wiring takes the panel name from the button's own name, so each button is registered once
 * and then pushes its panel on every click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 面板管理者
/// 做单例相关处理
/// </summary>
public class BoothManager {
    //声明一个单件类
    private static BoothManager instance;

    private static readonly object obj = new object();

    /// <summary>
    /// Keyed by panel name without the "Panel" suffix; each entry is instantiated once and reused
    /// by later pushes.
    /// </summary>
    public Dictionary<string, PanelBase> panelDict;
    private Stack<PanelBase> panelStack;

    public int aaaaaa;

    private BoothManager() {
        panelDict = new Dictionary<string, PanelBase>();
        panelStack = new Stack<PanelBase>();
    }

    //获取该单件类实例的方法
    public static BoothManager Instance {
        // The outer null check skips the lock once the instance exists; the inner check stops two
        // threads that both passed the outer one from each building an instance.
        get {
            if (instance == null) {
                lock (obj) {
                    if (instance == null) {
                        instance = new BoothManager();
                    }
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// 为按钮注册推送Panel事件
    /// </summary>
    public void RegisterPushPanelButtonEvent(Button button, Transform parent) {
        string buttonName = button.name;
        if (!buttonName.Contains("-")) {
            Debug.LogError(button.name + " 该按钮命名不规范");
            return;
        }
        // The text after the first hyphen is the panel name, e.g. "Btn-Shop" pushes "Shop", which
        // loads "UIPanel/ShopPanel"; the parent is captured for every later click.
        string panelName = buttonName.Substring(buttonName.IndexOf("-") + 1);
        button.onClick.AddListener(() => {
            PanelPush(panelName, parent);
        });
    }

    /// <summary>
    /// 查看指定Panel是否已获得
    /// </summary>
    public PanelBase GetPanel(string panelName) {
        // Cuts from the last "Panel" onward, so "ShopPanel" and "Shop" both look up the key
        // "Shop".
        if (panelName .Contains("Panel")) {
            panelName = panelName.Remove(panelName.LastIndexOf("Panel"));
        }
        if (!panelDict.ContainsKey(panelName)) {
            return null;
        }
        return panelDict[panelName];
    }

    /// <summary>
    /// 获得Panel
    /// </summary>
    private void GetPanelBase(string panelName, Transform parent) {
        if (panelDict.ContainsKey(panelName)) {
            Debug.LogError(panelName + "该面板已获得");
        }
        // The prefab path adds "Panel" to the key; passing false to SetParent keeps the prefab's
        // local layout under the new parent.
        PanelBase panelBase = GameObject.Instantiate(Resources.Load<PanelBase>("UIPanel/" + panelName + "Panel"));
        panelBase.transform.SetParent(parent, false);
        panelBase.OnStart();
        panelDict.Add(panelName, panelBase);
    }

    /// <summary>
    /// 推送Panel
    /// </summary>
    public void PanelPush(string panelName, Transform parent) {
        if (!panelDict.ContainsKey(panelName)) {
            GetPanelBase(panelName, parent);
        }
        PanelBase panelBase = panelDict[panelName];
        // A panel already on the stack is not pushed again, so each panel appears on it at most
        // once.
        if (panelStack.Contains(panelBase)) {
            Debug.LogError(panelBase.name + "该面板已存在");
            return;
        }
        if (panelStack.Count > 0) {
            panelStack.Peek().OnPanelPause();
        }
        panelStack.Push(panelBase);
        panelBase.OnPanelEnter();
    }

    /// <summary>
    /// 弹出Panel
    /// </summary>
    public void PanelPop() {
        // The bottom panel always stays; with zero or one panel this does nothing.
        if (panelStack.Count <= 1) {
            return;
        }
        PanelBase panelBase1 = panelStack.Pop();
        panelBase1.OnPanelExit();
        panelStack.Peek().OnPanelResume();
    }

    /// <summary>
    /// 所有面板释放
    /// </summary>
    public void DisposeAllPanel() {
        while (panelStack.Count > 0) {
            PanelBase panelBase = panelStack.Pop();
            panelBase.OnPanelExit();
        }
        panelStack.Clear();
        // Clearing the cache means the next push of any name loads a fresh instance from
        // Resources.
        panelDict.Clear();
    }
}
