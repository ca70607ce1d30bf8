/*
 * Runs the hero's weapon picker: a ring of at most ten recycled buttons over the hero's owned
 * weapons, in Select state to equip one or in Upgrade state to mark weapons for fusing or breaking
 * down. Show calls Init, which sorts the weapon keys and has SetWeaponButton reuse or create
 * buttons, then closes the ring at the last active button; Hide and RestoreDefault undo this.
 * ChangeState seeds fuseWeaponList with the equipped weapon, clicks and SetFuseWeapon add or
 * remove others, and the upgrade and breakdown coroutines post the list to the server, after which
 * OnSuccess drops the consumed weapons and rebuilds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 武器列表管理
/// </summary>
public class SelectWeaponList : ScrollList
{
    /// <summary>
    /// Starts at maxCapacity - 1 and moves up or down by one with each scroll step.
    /// </summary>
    private int weaponScrollCritical; //中心支点
    private LinkedList<WeaponScrollListButton> btnList; //链表管理所有button数据结构
    /// <summary>
    /// Leftmost button; scrolling recycles it, or the node before it, to the other end.
    /// </summary>
    private Node<WeaponScrollListButton> currentNode; //当前指向节点
    /// <summary>
    /// Last button that shows a weapon; SetBtnNode points its _next at root so the _next cycle
    /// skips inactive buttons, and RestoreDefault points it back at next.
    /// </summary>
    private Node<WeaponScrollListButton> lastNode; //链表尾部节点指针

    public ListState listState; //武器列表状态 属性列表状态
    private int maxCapacity;    //请求列表最大容量(其实就是一屏显示的button数量)
    private Define.HeroInfo currentHero;    //当前玩家英雄数据
    private string currentSelectWeapon; //当前选择的武器
    /// <summary>
    /// Rebuilt on each Init; button slot i covers keys i, i + maxCapacity, i + 2 * maxCapacity and
    /// so on.
    /// </summary>
    private List<string> weaponKeysList; //当前玩家配置表武器的Key集合
    /// <summary>
    /// In Upgrade state the first entry is the equipped weapon, which OnSuccess keeps while
    /// removing the rest.
    /// </summary>
    private List<string> fuseWeaponList; //已选择合成的武器集合

    private CanvasGroup canvasGroup;
    private Dictionary<string, WeaponModeSizelInfo> weaponModeSizeDict;
    private Dictionary<string, Effect> effectList = new Dictionary<string, Effect>();
    #region 属性
    public Define.HeroInfo CurrentHero
    {
        get { return currentHero; }
    }

    /// <summary>
    /// Button that holds the selection effect; RestoreDefault clears it.
    /// </summary>
    public WeaponScrollListButton currentWeaponScrollListBtn { get; private set; }  //当前选中的WeaponButton
    public List<string> WeaponKeysList
    {
        get
        {
            return weaponKeysList;
        }
    }
    #endregion
    /// <summary>
    /// One row of the weapon size table, read from JSON and keyed by hero.
    /// </summary>
    public struct WeaponModeSizelInfo
    {
        public string hero { get; set; }
        public Vector3 position { get; set; }
        public Vector3 rotation { get; set; }
        public Vector3 scale { get; set; }
    }

    public enum ListState
    {
        Select,
        Upgrade,
    }

    public override void OnStart(HeroTopLeftItem top)
    {
        base.OnStart(top);
        canvasGroup = GetComponent<CanvasGroup>();
        //武器最大容量
        maxCapacity = 10;
        weaponScrollCritical = maxCapacity - 1;
        //间距
        interval = new Vector2(group.cellSize.x + group.spacing.x, 0);
        btnList = new LinkedList<WeaponScrollListButton>();
        //武器状态默认为选择武器，还有一种是合成武器
        listState = ListState.Select;
        scrollRect.onValueChanged.AddListener(OnScrollValueChanged);
        // Scrolling stays off until Init has built the buttons.
        scrollRect.enabled = false;
        LoadWeaponSizeInfo();
    }

    private void LoadWeaponSizeInfo()
    {
        var serverDataBase = Singleton<JsonDateManager>.Instance.WeaponSize;
        var list = (List<WeaponModeSizelInfo>)serverDataBase["content"].ToObject(typeof(List<WeaponModeSizelInfo>));
        weaponModeSizeDict = new Dictionary<string, WeaponModeSizelInfo>();
        foreach (var weapon in list)
        {
            // Dictionary.Add throws if two rows name the same hero.
            weaponModeSizeDict.Add(weapon.hero, weapon);
        }
    }

    public WeaponModeSizelInfo GetWeaponModeSizelInfo(string hero)
    {
        WeaponModeSizelInfo weaponInfo;
        if (weaponModeSizeDict.TryGetValue(hero, out weaponInfo))
        {
            return weaponInfo;
        }
        // A missing hero is logged and yields default values: null hero and zero position,
        // rotation and scale.
        Debug.LogError(hero + " 这个英雄的武器尺寸不存在");
        return default(WeaponModeSizelInfo);
    }

    protected override void SetSelectButtonEffect(Transform button)
    {
        base.SetSelectButtonEffect(button);
        // Turns the effect back on when it is inactive, so the newly selected button shows it.
        if (!selectEffect.gameObject.activeSelf)
        {
            selectEffect.gameObject.SetActive(true);
        }
    }

    //点击button事件
    public override void OnSelectClick(ScrollButton button, string args)
    {
        //选择武器
        if (listState == ListState.Select)
        {
            // Re-clicking the equipped weapon returns before the new-item check and the panel
            // update below.
            if (args == currentSelectWeapon)
            {
                return;
            }
            currentSelectWeapon = args;
            //取消上一个武器的选中状态。
            if (currentWeaponScrollListBtn != null)
            {
                // Clears the previous button so only one shows as selected.
                currentWeaponScrollListBtn.CurrentSelectCancel();
            }
            SetSelectButtonEffect(button.transform);
            button.weaponScrollListButton().SetCurrentSelect(selectEffect, args);
            currentWeaponScrollListBtn = button.weaponScrollListButton();
            currentHero.weapon = args;
            // Skin is the owned weapon's Name; Concat with an empty string turns a null name into
            // an empty string.
            currentHero.weaponSkin = string.Concat(CrossScene.AllInfo.PlayerOwn.playerown[currentHero.hero].WeaponInfo[args].Name, string.Empty);
            //设置武器选择及武器皮肤
            HeroListInfo.Instance.SetHeroInfo(HeroListInfo.HeroInfoData.WEAPON, currentHero.hero, currentHero.weapon);
            HeroListInfo.Instance.SetHeroInfo(HeroListInfo.HeroInfoData.WEAPONSKIN, currentHero.hero, currentHero.weaponSkin);
            // Weapon and skin are saved separately above, then the hero display swaps its weapon
            // model.
            top.mainMenuPanel.heroShow.ChangeWeapon(currentHero.hero, currentHero.weaponSkin);
        }
        else if (listState == ListState.Upgrade)
        {
            // The selected weapon cannot be toggled in Upgrade state; ChangeState has already put
            // it in fuseWeaponList.
            if (args == currentSelectWeapon)
            {
                return;
            }
            button.weaponScrollListButton().SetCurrentFuse(args);

        }
        // Runs in both states once the click was not ignored.
        CheckItemIsNewProp(button, PropType.WEAPON, args);
        top.weaponPanel.Replace(args, button.isEnable);
    }

    public void CheckContainsNewWeapon(ScrollButton button, string propKey)
    {
        // Weapons that HeroListInfo still lists as new get a marker and others lose it, since a
        // recycled button shows other weapons.
        if (HeroListInfo.Instance.IsContainsProp(PropType.WEAPON,propKey))
        {
            button.AddNewPropEffect(ScrollButton.NewEffectType.Other);
        }
        else
        {
            button.DeleteNewPropEffect();
        }
    }

    public override void Show()
    {
        // Visibility uses the canvas group's alpha instead of deactivating the object, and the
        // list always opens in Select state.
        canvasGroup.alpha = 1;
        listState = ListState.Select;
        Init();
    }

    public override void Hide()
    {
        canvasGroup.alpha = 0;
        ((WeaponInfo)top.weaponPanel).OnCloseClick();
        // Closes the weapon panel first, then clears the buttons' state.
        RestoreDefault();
    }

    //初始化
    private void Init()
    {
        scrollMoveNum = -1;
        currentHero = HeroListInfo.Instance.GetCurrentHeroInfo();
        // Owned weapons of the current hero, keyed by weapon key; their count sets the scroll
        // range.
        var keys = CrossScene.AllInfo.PlayerOwn.playerown[currentHero.hero].WeaponInfo;
        scrollCount = keys.Count;
        //获取武器集合并排序
        weaponKeysList = Define.Weapon.SortWeapon(keys,
                                                new List<Define.Weapon.SortType>()
                                                {
                                        Define.Weapon.SortType.Rank,
                                        Define.Weapon.SortType.Quality,
                                        Define.Weapon.SortType.Star,
                                        Define.Weapon.SortType.Magic,
                                        Define.Weapon.SortType.Atk,
                                        Define.Weapon.SortType.Exp,
                                                });
        SetScrollRect(scrollCount);
        // More weapons than maxNum means the row scrolls, so it is pinned left; otherwise it is
        // centered.
        if (scrollCount > maxNum)
        {
            groupRect.pivot = new Vector2(0, 1);
        }
        else
        {
            groupRect.pivot = new Vector2(0.5f, 1);
        }
        groupRect.anchoredPosition = Vector2.zero;
        // Width covers only the overflow: with 15 weapons, a maxNum of 6 and a 110-unit step it is
        // 9 * 110 = 990.
        groupRect.sizeDelta = new Vector2((scrollCount - maxNum) * (group.cellSize.x + group.spacing.x), group.cellSize.y);
        InstantiateButton(scrollCount, CrossScene.AllInfo.PlayerOwn.playerown[currentHero.hero].WeaponInfo);
        scrollRect.enabled = true;
    }

    private void RestoreDefault()
    {
        if (selectEffect != null)
        {
            selectEffect.Destroy();
            // Nulled after destroying so the null checks here see it gone.
            selectEffect = null;
        }

        var node = btnList.root;
        if (node != null)
        {
            // Walks the _next cycle, which SetBtnNode closed at lastNode, stopping at root or at a
            // null link.
            do
            {
                node.data.Close();
                node = node._next;
            } while (node != btnList.root && node != null);
        }

        if (lastNode != null)
        {
            // Undoes SetBtnNode's link back to root, so a later rebuild with a different last
            // active button keeps no shortcut.
            lastNode._next = lastNode.next;
        }
        scrollRect.enabled = false;
        currentWeaponScrollListBtn = null;
        currentSelectWeapon = null;
        groupRect.anchoredPosition = Vector2.zero;
        // The fuse selection is dropped along with the buttons.
        FuseWeaponClear();
    }

    //向左滑动
    protected override void ScrollMoveLeft()
    {
        // The leftmost button moves one step right of the right end, which in the ring is the node
        // before currentNode, and loads its next weapon.
        SetCurrentButtonNodePos(true,
            currentNode.before.data.Button.rectTransform.anchoredPosition + interval);
        currentNode = currentNode._next;
        scrollMoveNum--;

        // Both counters shift by one per step, so a left step followed by a right step cancels
        // out.
        weaponScrollCritical++;
        scrollIndex++;
    }

    //向右滑动
    protected override void ScrollMoveRight()
    {
        // Steps back first so the right-end button is the one moved to the left of the old
        // leftmost.
        currentNode = currentNode.before;
        SetCurrentButtonNodePos(false,
            currentNode._next.data.Button.rectTransform.anchoredPosition - interval);
        scrollMoveNum++;

        weaponScrollCritical--;
        scrollIndex--;
    }

    private void SetCurrentButtonNodePos(bool isNext, Vector2 pos)
    {
        currentNode.data.Button.rectTransform.anchoredPosition = pos;
        // The button picks which weapon key to show from the direction and the current state.
        currentNode.data.ChangeWeapon(isNext, listState);
    }

    private void InstantiateButton(int length, Dictionary<string, Define.Weapon> weaponList)
    {
        SetWeaponButton(length, weaponList);
    }

    private void SetBtnNode(Node<WeaponScrollListButton> lastNode)
    {
        // With no buttons or no active button there is nothing to link.
        if (btnList.root == null || lastNode == null)
        {
            return;
        }
        // The ring runs through active buttons only: _next of the last active one goes back to
        // root.
        lastNode._next = btnList.root;
        btnList.root.before = lastNode;
        currentNode = btnList.root;
    }
    //武器设置
    private void SetWeaponButton(int length, Dictionary<string, Define.Weapon> weaponList)
    {
        // scrollIndex ends up as the number of active buttons.
        scrollIndex = 0;
        // The layout group is paused while buttons change and turned back on before linking.
        group.enabled = false;
        if (length > maxCapacity - 1)
        {
            group.childAlignment = TextAnchor.LowerLeft;
        }
        else
        {
            group.childAlignment = TextAnchor.LowerCenter;
        }
        // Existing buttons are reused for the first min(length, count) slots; the rest are hidden.
        int forLength = Mathf.Min(length, btnList.Count);
        int forLengthStartIndex = 0;
        var node = btnList.root;
        if (node != null)
        {
            do
            {
                if (forLengthStartIndex < forLength)
                {
                    scrollIndex++;
                    node.data.gameObject.SetActive(true);
                    var startIndex = forLengthStartIndex;
                    // The slot shows its first key; with 23 weapons, slot 3 shows key 3 and also
                    // covers key 13.
                    node.data.AddWeaponSkin(weaponKeysList[startIndex], currentHero.hero, content);
                    CheckContainsNewWeapon(node.data.Button, weaponKeysList[startIndex]);
                    // Checks every key this slot will show while scrolling, so the selection
                    // effect lands on the button that carries the equipped weapon.
                    while (startIndex < length)
                    {
                        CheckCurrentSelectWeapon(weaponKeysList[startIndex], node.data.Button);
                        startIndex += maxCapacity;
                    }
                    node.data.AddExisHeroList(currentHero.hero);
                    lastNode = node;
                }
                else
                {
                    node.data.gameObject.SetActive(false);
                }
                node = node.next;
                forLengthStartIndex++;
            }
            while (node != btnList.root && node != null);
        }

        // Needed only when there are more weapons than buttons and the ring is still under
        // maxCapacity.
        if (length > btnList.Count && btnList.Count < maxCapacity)
        {
            for (var i = btnList.Count; i < length && i < maxCapacity; i++)
            {
                // Each new button has a ScrollButton and a WeaponScrollListButton on the same
                // object.
                var over = new GameObject().AddComponent<ScrollButton>().gameObject.AddComponent<WeaponScrollListButton>();
                over.transform.SetParent(groupRect);
                over.transform.localScale = Vector3.one;
                // indexInterval and startIndex tell the button which keys it cycles through: its
                // slot, then steps of maxCapacity.
                over.indexInterval = maxCapacity;
                over.startIndex = i;
                over.selectWeaponList = this;
                // The handler reads over.name when clicked, so the argument follows whatever name
                // the button carries then.
                over.AddButtonEvent(() => onSelectClick(over.Button, over.name));
                btnList.Add(over);
                var startIndex = i;
                over.AddWeaponSkin(weaponKeysList[startIndex], currentHero.hero, content);
                CheckContainsNewWeapon(over.Button, weaponKeysList[startIndex]);
                while (startIndex < length)
                {
                    CheckCurrentSelectWeapon(weaponKeysList[startIndex], over.Button);
                    startIndex += maxCapacity;
                }
                over.AddExisHeroList(currentHero.hero);
                scrollIndex++;
            }
            // After creation, the last created button is the last active one.
            lastNode = btnList.last;
        }

        group.enabled = true;
        SetBtnNode(lastNode);
    }

    private void CheckCurrentSelectWeapon(string weaponIndex, NoDrawingButton button)
    {
        // Only the hero's equipped weapon moves the selection.
        if (weaponIndex != currentHero.weapon)
        {
            return;
        }
        currentSelectWeapon = weaponIndex;
        //取消上一个武器的选中状态。
        if (currentWeaponScrollListBtn != null)
        {
            currentWeaponScrollListBtn.CurrentSelectCancel();
        }
        SetSelectButtonEffect(button.transform);
        button.weaponScrollListButton().SetCurrentSelect(selectEffect, weaponIndex);
        currentWeaponScrollListBtn = button.weaponScrollListButton();
    }

    /// <summary>
    /// 改变按钮状态
    /// </summary>
    public void OnChangeListStateToUpgrade()
    {
        if (btnList == null || btnList.Count == 0)
        {
            return;
        }
        var node = btnList.root;
        do
        {
            // Stops at the first inactive button; SetWeaponButton activates buttons in ring order
            // from root, so active ones come first.
            if (node.data.IsActive() == false)
            {
                break;
            }
            node.data.OnChangeListStateToSelect();
            node = node._next;
        } while (node != btnList.root);
        // Also empties the fuse selection.
        FuseWeaponClear();
    }
    //状态切换
    public void ChangeState()
    {
        if (listState == ListState.Select)
        {
            if (fuseWeaponList == null)
            {
                // Entering Upgrade puts the equipped weapon first in fuseWeaponList, and OnSuccess
                // relies on index 0 being it.
                fuseWeaponList = new List<string>();
            }
            fuseWeaponList.Add(currentHero.weapon);
            listState = ListState.Upgrade;
        }
        else
        {
            // Leaving Upgrade keeps fuseWeaponList as it is.
            listState = ListState.Select;
        }
    }

    public void FuseWeaponClear()
    {
        if (fuseWeaponList != null)
        {
            fuseWeaponList.Clear();
        }
    }

    public bool IsContainsFromFuseWeapon(string weaponIndex)
    {
        return fuseWeaponList != null && fuseWeaponList.Contains(weaponIndex);
    }

    public void SetFuseWeapon(bool isContains, string weaponkey)
    {
        // True means the key is in the list and is removed; false adds it.
        if (isContains)
        {
            if (!fuseWeaponList.Contains(weaponkey))
            {
                Debug.LogError(weaponkey + "这个key不存在已选择的武器库中");
                return;
            }
            fuseWeaponList.Remove(weaponkey);
        }
        else
        {
            fuseWeaponList.Add(weaponkey);
        }
    }

    public void OnUpgradeBtnClick()
    {
        // More than one entry means the equipped weapon plus at least one weapon to consume.
        if (fuseWeaponList != null && fuseWeaponList.Count > 1)
        {
            StartCoroutine(UpDateWeapon(fuseWeaponList.ToArray(), currentHero.hero));
        }
    }

    public void OnDisintegrationClick()
    {
        if (fuseWeaponList != null)
        {
            Debug.Log(fuseWeaponList.Count);
            if (fuseWeaponList.Count > 1)
            {
                StartCoroutine(Sell(fuseWeaponList.ToArray(), currentHero.hero));
            }
        }
        // The sound plays even when nothing was sent.
        SoundManager.instance.Play("boxOpen_goldGet");
    }

    //上传武器
    private System.Collections.IEnumerator UpDateWeapon(string[] values, string hero)
    {
        // The request wraps a WeaponControl with state UPRANK, the hero, the device identifier,
        // OnlyCode and the selected keys; DataZip serializes it into Request.bys, which is sent as
        // JSON in the WEAPON form field.
        var form = new WWWForm();
        var control = new Define.WeaponControl();//武器控制
        control.state = Define.WeaponState.UPRANK;
        control.Role = hero;
        control.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        control.OnlyCode = CrossScene.AllInfo.OnlyCode;
        List<string> ws = new List<string>();//创建一个列表
        for (int i = 0; i < values.Length; i++)
        {
            ws.Add(values[i]);
        }
        control.values = ws;//把列表放入
        Define.Request request = new Define.Request();//请求
        request.bys = Define.DataZip.Serialize<Define.WeaponControl>(control);
        form.AddField("WEAPON", JsonUtility.ToJson(request));
        WWW w = new WWW(UploadData.Server, form);
        {
            yield return w;
            // The reply body is DataZip bytes decoded into a Response; only WEAPON_UPDATE and
            // GOLDCOIN_NOT_ENOUGHT change anything here.
            var response = Define.DataZip.DeSerialize<Define.Response>(w.bytes);
            switch (response.Code)
            {
                case Define.ResponseCode.WEAPON_UPDATE:
                    // Experience goes to the equipped weapon, the first entry of the fuse list.
                    Define.Weapon weapon = CrossScene.AllInfo.PlayerOwn.playerown[currentHero.hero].WeaponInfo[currentHero.weapon];
                    // The reply bytes hold the total experience as UTF-8 text; int.Parse throws on
                    // anything that is not a whole number.
                    var addAmount = int.Parse(System.Text.Encoding.UTF8.GetString(response.bys));//收到的总经验值
                    // -1 stops without changing experience, gold or the list.
                    if (addAmount == -1) { yield break; }
                    weapon.Exp += addAmount;//武器经验增加
                    weapon.LoadWeaponATKTable();//重新加载武器信息
                    // The gold cost is derived from the gained experience.
                    CrossScene.AllInfo.GoldCoin -= Define.Weapon.SellUpdateCoin(addAmount);//武器合成花费扣除
                    this.OnSuccess(1);
                    SoundManager.instance.Play("teamLvUP");
                    break;
                case Define.ResponseCode.WEAPON_SELL:
                    break;
                case Define.ResponseCode.WEAPON_NOT_EXIST:
                    break;
                case Define.ResponseCode.WEAPON_EXP_FULL:
                    break;
                case Define.ResponseCode.GOLDCOIN_NOT_ENOUGHT:
                    Toust.Pull(Language.GetText("Toust_Coin_NotEnouth"), 1f, 1f);
                    break;
            }

        }
    }

    //上传数据分解
    private System.Collections.IEnumerator Sell(string[] objs, string hero)
    {
        // Same request as UpDateWeapon, but with state SELL.
        WWWForm form = new WWWForm();
        Define.WeaponControl control = new Define.WeaponControl();
        control.OnlyCode = CrossScene.AllInfo.OnlyCode;
        control.Role = hero;
        control.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        control.state = Define.WeaponState.SELL;
        List<string> ws = new List<string>();
        //选择的武器
        for (int i = 0; i < objs.Length; i++)
        {
            ws.Add(objs[i]);
        }
        control.values = ws;
        Define.Request request = new Define.Request();
        request.bys = Define.DataZip.Serialize<Define.WeaponControl>(control);
        form.AddField("WEAPON", JsonUtility.ToJson(request));//转化为json
        WWW w = new WWW(UploadData.Server, form);//上传
        yield return w;
        var response = Define.DataZip.DeSerialize<Define.Response>(w.bytes);//服务器返回
        switch (response.Code)
        {
            case Define.ResponseCode.GOLDCOIN_NOT_ENOUGHT:
                break;
            case Define.ResponseCode.WEAPON_UPDATE:
                break;
            // Only a successful sale updates local data; other codes are ignored.
            case Define.ResponseCode.WEAPON_SELL:
                //分解成功
                this.OnSuccess(1);
                break;
            case Define.ResponseCode.WEAPON_NOT_EXIST:
                break;
            case Define.ResponseCode.WEAPON_EXP_FULL:
                break;
        }
    }

    //分解成功
    private void OnSuccess(int start)
    {
        // Saves hero info before the list is rebuilt.
        HeroListInfo.Instance.WriteNewHeroInfo();
        // Removes entries from start on: with fuseWeaponList [A, B, C] and start 1, B and C leave
        // the hero's owned weapons and A stays.
        for (int i = start; i < fuseWeaponList.Count; i++)
        {
            CrossScene.AllInfo.PlayerOwn.playerown[currentHero.hero].WeaponInfo.Remove(fuseWeaponList[i]);//删除原有的一级武器信息
        }
        // RestoreDefault clears the fuse list, so its first entry is kept and put back, leaving
        // Upgrade state with only A marked.
        string firstWeapon = fuseWeaponList[0];
        RestoreDefault();
        fuseWeaponList.Add(firstWeapon);
        // Init rebuilds the buttons from the reduced weapon set.
        Init();
        ((WeaponInfo)top.weaponPanel).Refresh();
        CrossScene.CoinInit();
    }
}
