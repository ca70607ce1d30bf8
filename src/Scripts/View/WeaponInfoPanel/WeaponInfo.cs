/*
 * Shows the selected hero's weapon (name, quality colour, level progress, attack, level cap, stars
 * and up to three magic properties) and previews upgrades on it. Start wires the child widgets,
 * buttons and upgrade-panel delegates, then deactivates the panel. Show and Refresh read the
 * hero's equipped weapon from CrossScene. Replace is routed by the weapon list's state: in Select
 * state it displays the clicked weapon; otherwise it toggles that weapon as upgrade material and
 * previews the gained exp and level. OnUpgradeBtnClick and OnCloseClick switch between those two
 * modes, mostly by scaling widgets to zero or one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WeaponInfo : HeroInfoPanelBase
{
    #region 字段

    private WeaponUpgradePanel weaponUpgradePanel;                              //强化面板
    private SelectWeaponList weaponList;                                        //武器列表
    private WeaponItemIcon weaponIcon;                                          //头像
    private Text weaponname;                                                    //名字
    private Text expText;                                                       //经验文字
    private Text expadded;                                                      //经验提升
    private Slider expSlider;                                                   //经验滑动UI
    private Image previewExp;                                                   //经验预览
    private WeaponStars weaponStars;                                            //星星
    private Text attackText;                                                    //攻击力
    private Text attackNumText;                                                 //攻击力文字
    private Text attackadded;                                                   //攻击力增幅
    private Text levelUpperText;                                                //等级上限
    private Text levelUpperNumText;                                             //等级上限数字
    private Text tips;                                                          //提示文字
    private Button closeBtn;                                                    //关闭按钮
    private Button upgradeBtn;                                                  //强化按钮
    private Text upgrade;                                                       //强化文字

    private GameObject magictext;                                               //属性
    private Text magictip;
    private Text magictext_0;
    private Text magictext_1;
    private Text magictext_2;
    private List<Text> magiclist;
    private List<MouseEnterWeaponMagic> enterlist;

    private Transform heroBottom;
    private Define.HeroInfo currentHero;                                        //当前英雄信息

    private Define.Weapon baseweapon;                                           //武器基本信息

    /// <summary>
    /// Level progress from Define.Weapon.Level(): x is read as the level, y as exp within the level
    /// and z as exp needed, so y/z drives the slider.
    /// </summary>
    private Vector3 weaponExp;                                                  //武器经验信息
    /// <summary>
    /// Running sum of sell exp from the weapons currently chosen as upgrade material; reset to 0 by
    /// Show, Refresh, OnCloseClick and OnDisable.
    /// </summary>
    private int previewExpNum;                                                  //预览经验

    public GameObject go;                                                       //提升提示
    /// <summary>
    /// Guards OpenTiShi so only one hint coroutine runs at a time.
    /// </summary>
    bool isOpen = false;
    #endregion

    #region Unity回调

    /// <summary>
    /// Every lookup uses a fixed relative path, so renaming or moving a child in the hierarchy
    /// breaks it. The panel deactivates itself at the end, so it starts hidden with everything
    /// already wired.
    /// </summary>
    void Start()
    {
        var item = transform.parent.parent.GetComponent<HeroTopLeftItem>();
        weaponList = item.WeaponList as SelectWeaponList;
        heroBottom = item.mainMenuPanel.heroBottom.transform;
        weaponUpgradePanel = transform.parent.parent.parent.Find("WeaponUpgradePanel").GetComponent<WeaponUpgradePanel>();
        weaponIcon = transform.Find("WeaponIcon").GetComponent<WeaponItemIcon>();
        weaponname = transform.Find("InfoPanel/Name").GetComponent<Text>();
        expadded = transform.Find("InfoPanel/ExpGot").GetComponent<Text>();
        expadded.text = string.Empty;
        expText = transform.Find("InfoPanel/Exp").GetComponent<Text>();
        expSlider = transform.Find("InfoPanel/Slider").GetComponent<Slider>();
        previewExp = expSlider.transform.Find("PreviewExp").GetComponent<Image>();
        closeBtn = transform.Find("Btn-Close").GetComponent<Button>();
        upgradeBtn = transform.Find("Btn-Upgrade").GetComponent<Button>();
        upgrade = upgradeBtn.transform.Find("Text").GetComponent<Text>();
        attackText = transform.Find("InfoPanel/Attack").GetComponent<Text>();
        attackNumText = attackText.transform.Find("Text").GetComponent<Text>();
        attackadded = attackNumText.transform.Find("Text").GetComponent<Text>();
        attackadded.text = string.Empty;
        tips = transform.Find("Tips").GetComponent<Text>();
        // Hiding by zero scale keeps the object active; the tip is scaled back up only while
        // upgrading.
        tips.transform.localScale = Vector3.zero;
        levelUpperText = transform.Find("InfoPanel/LevelUpper").GetComponent<Text>();                 
        levelUpperNumText = levelUpperText.transform.Find("Text").GetComponent<Text>();
        
        weaponStars = transform.Find("InfoPanel/WeaponStars").GetComponent<WeaponStars>();
        weaponStars.SetChildAlignment(TextAnchor.MiddleLeft);

        upgradeBtn.onClick.AddListener(OnUpgradeBtnClick);
        closeBtn.onClick.AddListener(OnCloseClick);
        closeBtn.transform.localScale = Vector3.zero;
        // Reinforce and disintegrate clicks on the upgrade panel go straight to the weapon list.
        weaponUpgradePanel.SetReinforcedBtnEvent(weaponList.OnUpgradeBtnClick);                 //强化事件委托
        weaponUpgradePanel.SetDisintegrationBtnEvent(weaponList.OnDisintegrationClick);         //分解事件委托


        magictext=transform.Find("InfoPanel/MagicText").gameObject;
        magiclist = new List<Text>();
        enterlist = new List<MouseEnterWeaponMagic>();

        magictext_0 = magictext.transform.Find("Text-0").GetComponent<Text>();
        magiclist.Add(magictext_0);
        magictext_1 = magictext.transform.Find("Text-1").GetComponent<Text>();
        magiclist.Add(magictext_1);
        magictext_2 = magictext.transform.Find("Text-2").GetComponent<Text>();
        magiclist.Add(magictext_2);

        magictip = magictext.transform.Find("Text").GetComponent<Text>();
        Debug.Log(magictip.text);
        // Assumes exactly three magic text slots, each carrying a MouseEnterWeaponMagic; all start
        // hidden until SetWeaponValue fills them.
        for (int i=0;i<3;i++)
        {
            magiclist[i].transform.localScale = Vector3.zero;
            enterlist.Add(magiclist[i].transform.GetComponent<MouseEnterWeaponMagic>());
        }

        SetText();
        // Registered so labels are re-read when the language changes.
        Multilingual.RegisterMultilingual(SetText);

        gameObject.SetActive(false);
    }

    private void SetText()
    {
        upgrade.text = Multilingual.GetLanguage("Btn_Upgrade");
        attackText.text = Multilingual.GetLanguage("Weapon_Attack");
        levelUpperText.text = Multilingual.GetLanguage("Weapon_Upper");
        tips.text = Multilingual.GetLanguage("Weapon_Select");
    }

    /// <summary>
    /// Clears the base weapon and the pending exp preview so a later Show starts from the equipped
    /// weapon.
    /// </summary>
    void OnDisable()
    {
        baseweapon = null;
        weaponIcon.Close();
        weaponUpgradePanel.Close();
        closeBtn.transform.localScale = Vector3.zero;
        previewExpNum = 0;
    }

    #endregion

    #region 公共方法

    /// <summary>
    /// 替换英雄武器(切换当前选择的武器)
    /// </summary>
    /// <param name="args"></param>
    public override void Replace(string args, bool isEnable)
    {
        // The list state decides the meaning of args: a weapon to display, or a weapon to add to
        // or remove from the upgrade material.
        var info = weaponList.GetWeaponModeSizelInfo(currentHero.hero);
        if (weaponList.listState == SelectWeaponList.ListState.Select)
        {
            //确定状态
            OnSelectListStateShow(info, args);
        }
        else
        {
            //强化状态
            OnUpgradeStateShow(args, info);
        }
    }

    /// <summary>
    /// Clicking a weapon already in the material list removes it and subtracts its sell exp;
    /// otherwise it is added. For example, with sellExp 50, the first click takes previewExpNum
    /// from 0 to 50 and a second click on the same weapon returns it to 0.
    /// </summary>
    private void OnUpgradeStateShow(string args, SelectWeaponList.WeaponModeSizelInfo weaponSize)
    {
        Define.Weapon info = CrossScene.AllInfo.PlayerOwn.playerown[currentHero.hero].WeaponInfo[args];               //预览武器的信息
        int sellExp = info.SellExp_();
        int weaponGold = info.SellCoin();

        bool isContains = weaponList.IsContainsFromFuseWeapon(args);

        weaponList.SetFuseWeapon(isContains, args);                 //添加武器预览到强化栏中
        previewExpNum += isContains ? -sellExp : sellExp;

        weaponUpgradePanel.CalculateConsumptionAmount(isContains, weaponGold, Define.Weapon.SellUpdateCoin(sellExp));         //计算消耗数额并显示

        // A negative total is logged and stops the update, after the material list and costs have
        // already been changed above.
        if (previewExpNum < 0)
        {
            Debug.LogError("预览武器经验存储错误");
            return;
        }
        // Levels the base weapon as if it had its current exp plus the preview, giving the
        // projected level and fill.
        Vector3 pre = baseweapon.Level(baseweapon.Exp + previewExpNum);
        previewExp.fillAmount = pre.y / pre.z;

        weaponUpgradePanel.WeaponInfoShow(info, weaponSize);                                                               //显示预览状态

        expadded.text = "+" + previewExpNum;

        // When the projection crosses a level, the bar is shown full and the attack gain is the
        // projected attack minus the attack text set by SetWeaponValue. For example, attack 120
        // and loadattackadded returning 135 shows "+15".
        if (pre.x > weaponExp.x)
        {
            previewExp.fillAmount = 1;
            weaponIcon.LevelUpShow((int)pre.x);
            int k=baseweapon.loadattackadded((int)pre.x);
            // Requires attackNumText to still hold a plain integer.
            attackadded.text = "+"+(k- int.Parse(attackNumText.text)).ToString();
        }
        else
        {
            weaponIcon.CloseLevelUp();
            attackadded.text = string.Empty;
        }
        
    }

    private void OnSelectListStateShow(SelectWeaponList.WeaponModeSizelInfo sizeInfo, string args)
    {
        WeaponShow(sizeInfo, args);
    }

    /// <summary>
    /// 设置当前英雄选择武器的信息
    /// </summary>
    public override void Show()
    {
        // Dropping any pending preview before redrawing keeps the exp bar from showing stale
        // material.
        previewExpNum = 0;
        currentHero = HeroListInfo.Instance.GetCurrentHeroInfo();
        WeaponShow(weaponList.GetWeaponModeSizelInfo(currentHero.hero), currentHero.weapon);
    }

    private void WeaponShow(SelectWeaponList.WeaponModeSizelInfo sizeInfo, string index)
    {
        // The "Default" weapon key is stored under "0" in the hero's weapon table.
        baseweapon = CrossScene.AllInfo.PlayerOwn.playerown[currentHero.hero].WeaponInfo[index == "Default" ? "0" : index];
        SetWeaponValue(baseweapon);
        weaponIcon.Replace(sizeInfo, baseweapon);
    }

    /// <summary>
    /// Redraws every stat widget from the given weapon and refreshes weaponExp, which the level-up
    /// checks in Refresh and OnUpgradeStateShow compare against.
    /// </summary>
    private void SetWeaponValue(Define.Weapon weapon)
    {
        weaponExp = weapon.Level();
        weaponname.color = Define.Weapon.GetStarColorFromQuality(weapon.Quality);
        weaponname.text = Multilingual.GetLanguage("Wp_Name_quality_" + weapon.Quality) + "“" + Multilingual.GetLanguage("Wp_Name_" + weapon.Hero.ToString() + "_" + weapon.Name) + "”";

        expSlider.value = weaponExp.y / weaponExp.z;

        // A negative exp or requirement is shown as "Max/Max"; OnUpgradeBtnClick checks for that
        // exact text to block upgrading.
        if (weaponExp.y >= 0 && weaponExp.z >= 0)
        {
            expText.text = weaponExp.y + "/" + weaponExp.z;
        }
        else
        {
            expText.text = "Max/Max";
        }

        attackNumText.text = weapon.Attack.ToString();
        levelUpperNumText.text = Define.Weapon.Stat2LevelLimit[weapon.Star].ToString();
        weaponStars.SetStarShow(weapon, false);

        if (weapon.MagicProperty != null)
        {
            if (weapon.MagicProperty.Count != 0)
            {
                magictip.text = Multilingual.GetLanguage("Weapon_Tip");
            }
            else
            {
                magictip.text = string.Empty;
            }
            Debug.Log(weapon.MagicProperty.Count);
            for (int i = 0; i < weapon.MagicProperty.Count; i++)
            {
                // Each property is expected as "name_level", such as a name and an integer level;
                // the level is parsed and shown in Roman numerals.
                var str = weapon.MagicProperty[i].Split('_');
                magiclist[i].transform.localScale = Vector3.one;
                magiclist[i].text = Multilingual.GetLanguage("Wp_Magic_" + str[0]) + " " + CrossScene.inttoroma(int.Parse(str[1]));
                enterlist[i].magicname = str[0];
                Debug.Log(enterlist[i].magicname + "             " + str[0]);
                enterlist[i].level = int.Parse(str[1]);
                // Raycasts are enabled so hovering shows property details; upgrade mode turns them
                // off.
                magiclist[i].raycastTarget = true;              //需要显示详细信息
            }
            // Slots past the property count are hidden so no text from a previously shown weapon
            // remains.
            for (int i = weapon.MagicProperty.Count; i < 3; i++)
            {
                magiclist[i].transform.localScale = Vector3.zero;
            }
        }
        else
        {
            magictip.text = string.Empty;
            for (int i = 0; i < 3; i++)
            {
                magiclist[i].transform.localScale = Vector3.zero;
            }
        }
    }

    #endregion 

    #region 内部处理

    /// <summary>
    /// Redraws after an upgrade. The old level is captured before SetWeaponValue overwrites
    /// weaponExp, so the level-up effect plays only when the level rose and the weapon is the one
    /// on the list's current button.
    /// </summary>
    public void Refresh()
    {
        weaponUpgradePanel.CloseWeaponInfoPanel();                              //关闭强化信息面板
        Define.Weapon weapon = CrossScene.AllInfo.PlayerOwn.playerown[currentHero.hero].WeaponInfo[currentHero.weapon == "Default" ? "0" : currentHero.weapon];
        int oldLevel = (int)weaponExp.x;
        SetWeaponValue(weapon);
        weaponIcon.RefreshLevel((int)weaponExp.x);
        weaponIcon.CloseLevelUp();
        attackadded.text = string.Empty;
        previewExp.fillAmount = 0;
        previewExpNum = 0;
        if (weaponExp.x > oldLevel && weapon == weaponList.currentWeaponScrollListBtn.currentWeapon)
        {
            var eff = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Weapon_LevelUp_eff", weaponList.currentWeaponScrollListBtn.transform.position, Quaternion.identity);
            eff.Play(weaponList.currentWeaponScrollListBtn.transform, 1f);
            eff.transform.localScale = Vector3.one;
        }
        // Records the base weapon's exp in the statistics summary under Summary/Max/WeaponExp.
        CrossScene.AllInfo.Statistic.Statistic["Summary"]["Max"]["WeaponExp"] = (float)baseweapon.Exp;
    }

    /// <summary>
    /// Enters upgrade mode: hides the upgrade button and hero bottom bar, shows the upgrade panel,
    /// close button and tip, and turns off magic hover. Does nothing for a max-level weapon.
    /// </summary>
    private void OnUpgradeBtnClick()
    {
        //点击强化按钮进入强化界面
        if (expText.text == "Max/Max")
        {
            return;
        }
        upgradeBtn.transform.localScale = Vector3.zero;
        weaponList.ChangeState();
        weaponUpgradePanel.transform.localScale = Vector3.one;
        closeBtn.transform.localScale = Vector3.one;
        heroBottom.localScale = Vector3.zero;
        for(int i=0;i<3;i++)
        {
            magiclist[i].raycastTarget = false;
        }
        tips.transform.localScale = Vector3.one;
        SoundManager.instance.Play("btn-sure");

        weaponIcon.SetText();
    }

    /// <summary>
    /// Undoes upgrade mode and clears the preview exp, fill, attack gain and level-up marker, so
    /// the next entry starts empty.
    /// </summary>
    public void OnCloseClick()
    {
        //点击关闭按钮
        upgradeBtn.transform.localScale = Vector3.one;
        previewExp.fillAmount = 0;
        previewExpNum = 0;
        weaponList.OnChangeListStateToUpgrade();
        weaponList.ChangeState();
        weaponUpgradePanel.Close();
        closeBtn.transform.localScale = Vector3.zero;
        heroBottom.localScale = Vector3.one;
        tips.transform.localScale = Vector3.zero;
        attackadded.text = string.Empty;
        expadded.text = string.Empty;
        weaponIcon.CloseLevelUp();
        for (int i = 0; i < 3; i++)
        {
            magiclist[i].raycastTarget = true;
        }
    }

    /// <summary>
    /// Repeated calls during the one-second display are ignored rather than restarting the timer.
    /// </summary>
    public void OpenTiShi()
    {
        if (!isOpen)
        {
            StartCoroutine(CloseTiShi());
        }
    }

    /// <summary>
    /// Shows the hint object for one second, then hides it and clears isOpen so it can be shown
    /// again.
    /// </summary>
    IEnumerator CloseTiShi()
    {
        isOpen = true;
        go.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        go.gameObject.SetActive(false);
        isOpen = false;

    }
    

    #endregion
}
