/*
 * Drives the hero page's tab strip, where five select buttons each switch which scroll list and
 * which info panel are shown, and the talent tab hides the list area instead. Awake looks up every
 * child by path, hooks the click handlers and starts the lists, then Show opens the hero tab.
 * Three queues each hold the currently active button, list and panel. Each Change method uses its
 * queue to hide the previous item before showing the new one, and Hide closes whatever the list
 * and panel queues hold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 生成UI在mainmenu
/// </summary>
public class HeroTopLeftItem : MainMenuItem
{
    MainMenuSelectButton Hero;
    MainMenuSelectButton Skin;
    MainMenuSelectButton Weapon;
    MainMenuSelectButton Tower;
    MainMenuSelectButton Talent;

    /// <summary>
    /// Holds at most one entry, the selected button; listQueue and panelQueue follow the same
    /// pattern for the shown list and panel.
    /// </summary>
    Queue<MainMenuSelectButton> buttonQueue;

    public GameObject List;
    public ScrollList HeroList;
    ScrollList SkinList;
    public ScrollList WeaponList;
    ScrollList TowerList;
    ScrollList TanlentList;
    Queue<ScrollList> listQueue;

    public HeroInfoPanelBase heroInfoPanel;
    public HeroInfoPanelBase skinConditionInfo;
    public HeroInfoPanelBase talentinfoPanel;
    public HeroInfoPanelBase weaponPanel;
    public HeroInfoPanelBase towerPanel;
    Queue<HeroInfoPanelBase> panelQueue;

    private void Awake()
    {
        // Created before the lookups below so they exist before any click handler or Show reaches
        // the Change methods.
        buttonQueue = new Queue<MainMenuSelectButton>();
        listQueue = new Queue<ScrollList>();
        panelQueue = new Queue<HeroInfoPanelBase>();

        MainMenuSelectButtonInit();
        ScrollListInit();
        PanelInit();
    }

    private void MainMenuSelectButtonInit()
    {
        Hero = transform.Find("Buttons/Btn-Hero").GetComponent<MainMenuSelectButton>();
        Skin = transform.Find("Buttons/Btn-Skin").GetComponent<MainMenuSelectButton>();
        Weapon = transform.Find("Buttons/Btn-Weapon").GetComponent<MainMenuSelectButton>();
        Tower = transform.Find("Buttons/Btn-Tower").GetComponent<MainMenuSelectButton>();
        Talent = transform.Find("Buttons/Btn-Talent").GetComponent<MainMenuSelectButton>();

        Hero.RegisterButtonEvent(OnSelectHeroBtnClick);
        Skin.RegisterButtonEvent(OnSelectSkinBtnClick);
        Tower.RegisterButtonEvent(OnSelectTowerBtnClick);
        Weapon.RegisterButtonEvent(OnSelectWeaponBtnClick);
        Talent.RegisterButtonEvent(OnSelectTalentBtnClick);
    }

    private void ScrollListInit()
    {
        List = transform.Find("List").gameObject;
        HeroList = transform.Find("List/HeroList").GetComponent<ScrollList>();
        SkinList = transform.Find("List/SkinList").GetComponent<ScrollList>();
        WeaponList = transform.Find("List/WeaponList").GetComponent<ScrollList>();
        TowerList = transform.Find("List/TowerList").GetComponent<ScrollList>();

        // Each list is handed this item through OnStart once, during Awake.
        HeroList.OnStart(this);
        SkinList.OnStart(this);
        WeaponList.OnStart(this);
        TowerList.OnStart(this);
    }

    private void PanelInit()
    {
        heroInfoPanel = transform.Find("Panel/HeroInfo").GetComponent<HeroInfoPanelBase>();
        skinConditionInfo = transform.Find("Panel/SkinConditionInfo").GetComponent<HeroInfoPanelBase>();
        weaponPanel = transform.Find("Panel/WeaponInfo").GetComponent<HeroInfoPanelBase>();
        towerPanel = transform.Find("Panel/TowerInfo").GetComponent<HeroInfoPanelBase>();
        talentinfoPanel= transform.Find("Panel/TanlentInfo").GetComponent<HeroInfoPanelBase>();
    }

    public override void Init(MainMenuPanel panel, Transform parent, bool isZero)
    {
        base.Init(panel, parent, isZero);
    }

    public override IEnumerator Show()
    {
        // Runs only after the base show finishes, selecting the hero tab so the list and panel
        // queues each hold an entry before Hide can run.
        yield return base.Show();
        OnSelectHeroBtnClick();
    }

    public override IEnumerator Hide()
    {
        // Dequeue needs an entry, so Hide relies on Show having selected a tab first; the list is
        // parked at y 5000 as in ChangeList.
        var scroll = listQueue.Dequeue();
        scroll.Hide();
        scroll.rectTransform.anchoredPosition = new Vector3(0, 5000);

        var panel = panelQueue.Dequeue();
        panel.gameObject.SetActive(false);

        return base.Hide();
    }

    public void ChangeButton(MainMenuSelectButton button)
    {
        // Clicking the already selected button returns early and leaves it highlighted; otherwise
        // the old one is unselected, so Hero then Skin leaves the queue holding only Skin.
        if(buttonQueue.Count>0)
        {
            if (buttonQueue.Peek().Equals(button))
            {
                return;
            }
            buttonQueue.Dequeue().UnSelect();
        }
        buttonQueue.Enqueue(button);
        button.Select();
    }

    private void ChangeList(ScrollList scrollList)
    {
        // Re-enables the list area the talent tab turns off; going from Talent back to the list
        // last shown hits the early return with that list still in place.
        List.SetActive(true);
        if(listQueue.Count>0)
        {
            if(listQueue.Peek().Equals(scrollList))
            {
                return;
            }
            var last = listQueue.Dequeue();
            last.Hide();
                // Hidden lists are moved out of view to y 5000, and the new one is brought back to
                // the origin below.
                last.rectTransform.anchoredPosition = new Vector3(0, 5000);
        }
        listQueue.Enqueue(scrollList);
        scrollList.rectTransform.anchoredPosition = Vector3.zero;
        scrollList.Show();
    }

    public void ChangePanel(HeroInfoPanelBase go)
    {
        if(panelQueue.Count>0)
        {
            if (panelQueue.Peek().Equals(go))
            {
                return;
            }

            var last = panelQueue.Dequeue();
            last.gameObject.SetActive(false);
        }
        // Only the panel just enqueued stays active, because the previous one was deactivated
        // above.
        go.gameObject.SetActive(true);
        panelQueue.Enqueue(go);
        go.Show();
    }


    private void OnSelectHeroBtnClick()
    {
        //加载英雄按钮、英雄界面
        Hero.Select();
        ChangeButton(Hero);
        ChangeList(HeroList);
        ChangePanel(heroInfoPanel);
    }

    private void OnSelectSkinBtnClick()
    {
        //加载皮肤按钮、皮肤界面
        Skin.Select();
        ChangeButton(Skin);
        ChangeList(SkinList);
        ChangePanel(skinConditionInfo);
    }

    private void OnSelectWeaponBtnClick()
    {
        //加载武器按钮、武器界面
        Weapon.Select();
        ChangeButton(Weapon);
        ChangeList(WeaponList);
        ChangePanel(weaponPanel);
    }

    private void OnSelectTowerBtnClick()
    {
        //加载图腾按钮、图腾界面
        Tower.Select();
        ChangeButton(Tower);
        ChangeList(TowerList);
        ChangePanel(towerPanel);
    }


    private void OnSelectTalentBtnClick()
    {
        //加载天赋按钮,天赋界面
        Talent.Select();
        ChangeButton(Talent);
        // Talent has no scroll list, so the list area is switched off while listQueue keeps the
        // last list for ChangeList and Hide.
        List.SetActive(false);
        ChangePanel(talentinfoPanel);
    }

}
