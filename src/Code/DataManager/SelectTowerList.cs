/*
 * Shows a horizontal row of tower choices made from at most eight recycled buttons kept in a ring,
 * and lets the player pick the hero's tower. OnStart builds the ring once, and Show relabels it
 * from the root and records the resting and raised heights. ScrollMoveLeft and ScrollMoveRight
 * each move one button from one end of the row to the other and relabel it. A click saves the
 * choice and sets isChangeTower, after which Update lowers earlier picks and raises the new one
 * each frame until both settle. Hide snaps every button back to rest.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class SelectTowerList : ScrollList
{
    //双向链表管理所有tower创建的button
    private LinkedList<ScrollButton> btnList;
    /// <summary>
    /// Leftmost visible button; a left scroll recycles this node to the right end, and a right
    /// scroll recycles the node before it to the left end.
    /// </summary>
    private Node<ScrollButton> currentNode;
    //请求列表最大容量(其实就是一屏显示的tower数量)
    private int maxCapacity;
    //需要往下弹的属性
    private List<RectTransform> lastSelectBtnList;
    //最后选中的TowerIndex
    private string currentTowerIndex;
    //当前选中的属性
    private RectTransform currentTower;
    //当前属性上升高度
    private float selectHeight;
    //属性起始高度
    private float initHeight;
    //是否改变了tower
    private bool isChangeTower;
    /// <summary>
    /// Hero whose tower is being chosen; OnSelectClick writes its tower field back through
    /// HeroListInfo.
    /// </summary>
    private Define.HeroInfo currentHero;
    //中心多加载一个的向左参数
    private bool isAddTowerIndex = true;
    //当前显示的Tower是否可用
    private bool currentTowerIsEnable = true;
    public override void OnStart(HeroTopLeftItem top)
    {
        base.OnStart(top);
        isChangeTower = false;
        lastSelectBtnList = new List<RectTransform>();
        btnList = new LinkedList<ScrollButton>();
        maxCapacity = 8;
        scrollCount = TowerManager.Instance.SpriteCount;
        SetScrollRect(scrollCount);
        interval = new Vector2(group.cellSize.x + group.spacing.x, 0);
        // Content width is the tower count minus one screen plus one step: with 20 sprites and a
        // 110-unit step, (20 - 8 + 1) * 110 = 1430.
        groupRect.sizeDelta = new Vector2((scrollCount - maxCapacity + 1) * interval.x, group.cellSize.y);
        // Creates min(scrollCount, 8) buttons and closes them into a ring.
        InstantiateButton(scrollCount);
        currentHero = HeroListInfo.Instance.GetCurrentHeroInfo();
        currentTowerIndex = currentHero.tower;
    }
    public override void OnSelectClick(ScrollButton button, string args)
    {
        // Clicking the hero's current tower does nothing: no save, no sound and no animation.
        if (currentHero.tower == args)
        {
            return;
        }
        currentHero.tower = args;
        HeroListInfo.Instance.SetHeroInfo(currentHero);
        if (currentTowerIndex != args)
        {
            SoundManager.instance.Play("TowerPick");
            currentTowerIndex = args;
            // SelectTower must run before isChangeTower is set, because Update reads currentTower
            // as soon as the flag is on.
            SelectTower(button.rectTransform); 
            isChangeTower = true;
        }
        // A locked tower can still be chosen, but Update will not raise its button.
        currentTowerIsEnable = button.isEnable;
        //新属性
        base.OnSelectClick(button, args);
        CheckItemIsNewProp(button, PropType.TOWER, args);
        top.towerPanel.Replace(args, button.isEnable);
    }
    //激活时调用
    public override void Show()
    {
        currentNode = btnList.root;
        // selectHeight is zero only before the first Show, so both heights are captured once from
        // the root button's resting y, with the raised height 95 above it.
        if (selectHeight == 0)
        {
            initHeight = currentNode.data.transform.localPosition.y;
            selectHeight = currentNode.data.transform.localPosition.y + 95;
        }
        currentHero = HeroListInfo.Instance.GetCurrentHeroInfo();
        currentTowerIndex = currentHero.tower;
        isAddTowerIndex = true;
        // scrollIndex starts as the tower number on the rightmost button, e.g. 8 when eight
        // buttons show towers 1 to 8.
        scrollIndex = btnList.Count;
        scrollMoveNum = -1;
        scrollRect.enabled = true;
        // The layout group is turned off so recycled buttons keep the positions scrolling gives
        // them; Hide turns it back on.
        group.enabled = false;
        InitBtnListTower();
        // Shifts the hero display 2000 units left; Hide adds the same offset back, so Show and
        // Hide must alternate.
        top.mainMenuPanel.heroShow.transform.localPosition -= new Vector3(2000, 0, 0);
    }
    //当物体隐藏时调用
    public override void Hide()
    {
        // Snaps each button still on its way down to rest height, since isChangeTower is cleared
        // below and Update would no longer move them.
        foreach (var rect in lastSelectBtnList)
        {
            var pos = rect.anchoredPosition;
            pos.y = initHeight;
            rect.anchoredPosition = pos;
        }
        lastSelectBtnList.Clear();
        currentTower = null;
        isChangeTower = false;
        scrollRect.enabled = false;
        group.enabled = true;
        groupRect.anchoredPosition = new Vector2(0, groupRect.anchoredPosition.y);
        top.mainMenuPanel.heroShow.transform.localPosition += new Vector3(2000, 0, 0);
        // Shows the tower saved for the current hero, which OnSelectClick may have changed.
        top.mainMenuPanel.heroShow.SetTowerImage(TowerManager.Instance.GetTowerSprite(HeroListInfo.Instance.GetCurrentHeroInfo().tower), false);
    }
    private void Update()
    {
        // The animation runs only after a tower change and stops itself once everything has
        // settled.
        if (!isChangeTower)
        {
            return;
        }
        //属性下降
        if (lastSelectBtnList.Count > 0)
        {
            // Walks backwards so RemoveAt does not skip the next entry.
            for (var i = lastSelectBtnList.Count - 1; i >= 0; i--)
            {
                var pos = lastSelectBtnList[i].anchoredPosition;
                // Both directions move at 500 units per second: at 60 frames per second that is
                // about 8.3 units a frame, so a 95-unit rise takes about 12 frames.
                pos.y -= 500 * Time.deltaTime;
                lastSelectBtnList[i].anchoredPosition = pos;
                if (pos.y <= initHeight)
                {
                    pos.y = initHeight;
                    lastSelectBtnList[i].anchoredPosition = pos;
                    lastSelectBtnList.RemoveAt(i);
                }
            }
        }//属性上升
        // currentTower must be non-null here; OnSelectClick sets it through SelectTower before
        // turning isChangeTower on.
        if (currentTower.anchoredPosition.y != selectHeight && currentTowerIsEnable)
        {
            var pos = currentTower.anchoredPosition;
            pos.y += 500 * Time.deltaTime;
            if (pos.y >= selectHeight)
            {
                pos.y = selectHeight;
            }
            currentTower.anchoredPosition = pos;
        }
        if (lastSelectBtnList.Count == 0)
        {
            // A locked current tower never rises, so the animation ends as soon as the lowering
            // list is empty.
            if (currentTower.anchoredPosition.y == selectHeight || !currentTowerIsEnable)
            {
                isChangeTower = false;
            }
        }
    }
    //向左滑动
    protected override void ScrollMoveLeft()
    {
        // scrollIndex holds the number on the rightmost button while isAddTowerIndex is true, and
        // the number on the leftmost one after a right scroll clears the flag; the first left
        // scroll after that adds btnList.Count to switch back. With 8 buttons showing 2 to 9, a
        // right scroll turns 9 into 1, and a later left scroll from 1 gives 9 again.
        if (scrollIndex < scrollCount && !isAddTowerIndex)
        {
            scrollIndex += btnList.Count;
            if (!isAddTowerIndex)
            {
                isAddTowerIndex = true;
            }
        }
        else
        {
            scrollIndex++;
        }
        // The recycled leftmost node is placed one step right of the node before it, which in the
        // ring is the current right end.
        SetCurrentButtonNodePos(
            scrollIndex.ToString(),
            currentNode.before.data.rectTransform.anchoredPosition + interval);
        // Its successor becomes the new leftmost button.
        currentNode = currentNode.next;
        scrollMoveNum--;
    }
    //向右滑动
    protected override void ScrollMoveRight()
    {
        // A value over 8 still holds a right-end number, so the first right scroll converts it to
        // the left-end number by subtracting btnList.Count.
        if (scrollIndex > maxCapacity && isAddTowerIndex)
        {
            isAddTowerIndex = false;
            scrollIndex -= btnList.Count;
        }
        else
        {
            scrollIndex--;
        }
        // Steps back first so the node being recycled is the right end, then places it one step
        // left of the old leftmost button.
        currentNode = currentNode.before;
        SetCurrentButtonNodePos(
            scrollIndex.ToString(), 
            currentNode.next.data.rectTransform.anchoredPosition - interval);
        scrollMoveNum++;
    }
    //设置button位置
    private void SetCurrentButtonNodePos(string towerIndex, Vector2 pos)
    {
        currentNode.data.image.sprite = TowerManager.Instance.GetTowerSprite(towerIndex);
        // The name doubles as the click argument, because each button's listener passes btn.name.
        currentNode.data.name = towerIndex;
        // Ownership decides the lock and new-item marks and whether the button may be raised.
        var isContains = CrossScene.AllInfo.Towers.towers.Contains(towerIndex);
        CheckContainsProp(
            currentNode.data,
            ScrollButton.LockType.lockUI_tower_eff,
            ScrollButton.NewEffectType.Tower,
            PropType.TOWER,
            isContains,
            towerIndex);
        //设置button高度
        pos.y = initHeight;
        // Every recycled button lands at rest height; CheckChangeTower raises it again only when
        // it is the selected tower's button.
        currentNode.data.rectTransform.anchoredPosition = pos;
        CheckChangeTower(isContains, towerIndex, currentNode.data.rectTransform);
    }
    //选择tower
    private void SelectTower(RectTransform rect)
    {
        if (currentTower != null)
        {
            // The previous pick starts going down.
            lastSelectBtnList.Add(currentTower);
            // If the new pick was still descending, it is taken out so Update raises it instead of
            // lowering it; picking A, then B, then A again leaves only B in the list.
            if (lastSelectBtnList.Contains(rect))
            {
                lastSelectBtnList.Remove(rect);
            }
        }
        currentTower = rect;
    }
    //检测更换属性
    private void CheckChangeTower(bool isEnable, string index, RectTransform rect)
    {
        if (!isEnable)
        {
            return;
        }
        // Buttons are recycled, so only the rect that currentTower points at can carry the raised
        // state, and only while it shows currentTowerIndex.
        if (rect != currentTower)
        {
            return;
        }
        var pos = (Vector2)rect.transform.localPosition;
        if (currentTowerIndex == index)
        {
            pos.y = selectHeight;
            rect.anchoredPosition = pos;
        }
        else
        {
            pos.y = initHeight;
            rect.anchoredPosition = pos;
        }
    }
    //初始化button个数
    private void InstantiateButton(int length)
    {
        SetBtnImage(length);
        // Closing the ring lets the scroll methods step through next and before with no end
        // checks.
        btnList.last.next = btnList.root;
        btnList.root.before = btnList.last;
        currentNode = btnList.root;
    }
    //根据现有button名字设置当前button
    private void SetBtnImage(int length)
    {
        //设置一排属性的布局
        if (length > maxCapacity - 1)
        {
            // Eight or more towers fill the row, so it starts at the left; fewer are centered.
            group.childAlignment = TextAnchor.LowerLeft;
        }
        else
        {
            group.childAlignment = TextAnchor.LowerCenter;
        }
        // Starting from btnList.Count adds only buttons not yet created, and never more than
        // maxCapacity.
        for (var i = btnList.Count; i < length && i < maxCapacity; i++)
        {
            //创建tower选择按钮
            var go = new GameObject((i + 1).ToString());
            var btn = go.AddComponent<ScrollButton>();
            btn.transform.SetParent(groupRect);
            btn.SetImageSize(group.cellSize);
            btn.image.color = Color.white;
            btn.image.sprite = TowerManager.Instance.GetTowerSprite((i + 1).ToString());
            // The lambda reads btn.name when clicked, so renaming the button changes what it
            // selects.
            btn.buttonClick.AddListener(() => onSelectClick(btn, btn.name));
            btnList.Add(btn);
        }
        scrollIndex = btnList.Count;
    }
    private void InitBtnListTower()
    {
        var currentNode = btnList.root;
        // currentTowerIndex must be a whole-number string; int.Parse throws otherwise.
        var intIndex = int.Parse(currentTowerIndex);
        // Slot the selected tower maps to in the ring: tower 11 gives (11 - 1) % 8 = 2, the third
        // button.
        var doubleIndex = (intIndex - 1) % maxCapacity;
        var startIndex = 0;
        do
        {
            var name = (startIndex + 1).ToString();
            if (currentNode.data.name != name)
            {
                currentNode.data.image.sprite = TowerManager.Instance.GetTowerSprite(name);
                currentNode.data.name = name;
            }
            CheckContainsProp(
                currentNode.data,
                ScrollButton.LockType.lockUI_tower_eff,
                ScrollButton.NewEffectType.Tower,
                PropType.TOWER,
                CrossScene.AllInfo.Towers.towers.Contains(name),
                name);
            // currentTower is null after OnStart and after each Hide, so it is set once per Show.
            // The button rises at once only if it really shows the selected tower and that tower
            // is owned: tower 3 on slot 2 rises, tower 11 on slot 2 does not.
            if (currentTower == null && doubleIndex == startIndex)
            {
                if (intIndex == startIndex + 1 && CrossScene.AllInfo.Towers.towers.Contains(intIndex.ToString()))
                {
                    currentNode.data.rectTransform.anchoredPosition = new Vector2(currentNode.data.rectTransform.anchoredPosition.x, selectHeight);
                }
                currentTower = currentNode.data.rectTransform;
            }
            currentNode = currentNode.next;
            startIndex++;
        }
        while (currentNode != btnList.root);
    }
}
