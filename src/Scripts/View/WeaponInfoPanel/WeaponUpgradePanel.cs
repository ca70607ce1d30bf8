/*
 * Drives a weapon detail panel. Awake finds the child UI elements, hides them by zero scale and
 * fills the localized labels. WeaponInfoShow fills the icon, exp bar, attack, stars and up to
 * three magic lines for one weapon. CalculateConsumptionAmount keeps running gold totals for
 * recovery and refit as weapons are added or removed, and enables the refit button only when the
 * player can afford it. The recovery button credits the recovery total, and CloseWeaponInfoPanel
 * resets both totals.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Define;

public class WeaponUpgradePanel : MonoBehaviour
{
    #region 字段

    private WeaponItemIcon weaponItemIcon;          //头像
    private Transform panel;                        //经验，星星的容器
    private WeaponStars weaponStars;                //星星
    private Text expText;                           //经验文字 
    private Slider exp;                             //经验
    private Text levelText;                         //等级
    private Text attackText;                        //进攻文字
    private Text attackNumText;                     //攻击力数字

    private Text magicinfo0;                        //魔法信息
    private Text magicinfo1;
    private Text magicinfo2;
    private List<Text> magiclist;

    /// <summary>
    /// Running totals summed over the calls to CalculateConsumptionAmount; CloseWeaponInfoPanel
    /// sets them back to zero.
    /// </summary>
    private int disintergrationGold;                //分解消耗的金币数值
    private int reinforcedGold;                     //强化消耗的金币数值


    private Text disintergrationText;               //分解文字
    private Text reinforcedText;                    //强化文字
    private Text disintergrationNumText;            //分解数字
    private Text reinforcedNumText;                 //强化数字
    private Text disintergrationBtnText;            //分解按钮
    private Text reinforcedBtnText;                 //强化按钮
    private Button reinforcedBtn;                   //强化按钮
    private Button disintegrationBtn;               //分解按钮

    #endregion

    #region Unity回调

    void Awake()
    {

        weaponItemIcon = transform.Find("Panel/WeaponIcon").GetComponent<WeaponItemIcon>();
        panel = transform.Find("Panel");
        expText = panel.Find("Exp").GetComponent<Text>();
        exp = panel.transform.Find("Slider").GetComponent<Slider>();
        levelText = transform.Find("Panel/WeaponIcon/Level").GetComponent<Text>();
        disintergrationText = transform.Find("Text-Disintegration").GetComponent<Text>();
        disintergrationNumText = disintergrationText.transform.Find("Text").GetComponent<Text>();
        reinforcedText = transform.Find("Text-Reinforced").GetComponent<Text>();
        reinforcedNumText = reinforcedText.transform.Find("Text").GetComponent<Text>();
        disintergrationBtnText = transform.Find("Btn-Disintegration/Text").GetComponent<Text>();
        reinforcedBtnText = transform.Find("Btn-Reinforced/Text").GetComponent<Text>();
        attackText = transform.Find("Panel/Attack").GetComponent<Text>();
        attackNumText = attackText.transform.Find("Text").GetComponent<Text>();

        // Order matters: index i of magiclist is the slot for the i-th magic property in
        // WeaponInfoShow.
        magiclist = new List<Text>();
        magicinfo0 = panel.transform.Find("MagicText/Text-0").GetComponent<Text>();
        magiclist.Add(magicinfo0);
        magicinfo1 = panel.transform.Find("MagicText/Text-1").GetComponent<Text>();
        magiclist.Add(magicinfo1);
        magicinfo2 = panel.transform.Find("MagicText/Text-2").GetComponent<Text>();
        magiclist.Add(magicinfo2);

        reinforcedBtn = transform.Find("Btn-Reinforced").GetComponent<Button>();
        disintegrationBtn = transform.Find("Btn-Disintegration").GetComponent<Button>();

        // The recovery button always credits disintergrationGold first; SetDisintegrationBtnEvent
        // adds further handlers rather than replacing this one.
        disintegrationBtn.onClick.AddListener(addcoin);

        weaponStars = transform.Find("Panel/WeaponStars").GetComponent<WeaponStars>();
        weaponStars.SetChildAlignment(TextAnchor.MiddleLeft);

        // Zero scale hides elements while keeping them active, and WeaponInfoShow reveals them
        // again by setting the scale to one.
        panel.transform.localScale = Vector3.zero;
        transform.localScale = Vector3.zero;
        disintergrationText.transform.localScale = Vector3.zero;
        reinforcedText.transform.localScale = Vector3.zero;

        SetText();
        // SetText runs once now and is also registered with Multilingual so it can be called again
        // to refresh the labels.
        Multilingual.RegisterMultilingual(SetText);
    }

    private void SetText()
    {
        disintergrationText.text = Multilingual.GetLanguage("Weapon_Recovery");
        reinforcedText.text = Multilingual.GetLanguage("Weapon_Refit");
        disintergrationBtnText.text = Multilingual.GetLanguage("Btn_RecoveryBtn");
        reinforcedBtnText.text = Multilingual.GetLanguage("Btn_RefitBtn");
        attackText.text = Multilingual.GetLanguage("Weapon_Attack");
        
    }

    #endregion

    #region API

    /// <summary>
    /// Listeners accumulate, so passing the same action twice runs it twice per click.
    /// </summary>
    public void SetReinforcedBtnEvent(UnityAction action)
    {
        reinforcedBtn.onClick.AddListener(action);
    }

    public void SetDisintegrationBtnEvent(UnityAction action)
    {
        disintegrationBtn.onClick.AddListener(action);
    }

    public void Close()
    {
        transform.localScale = Vector3.zero;
        CloseWeaponInfoPanel();
        weaponItemIcon.Close();
    }

    /// <summary>
    /// Hides the detail area and zeroes both gold totals, so the next CalculateConsumptionAmount
    /// calls start from nothing.
    /// </summary>
    public void CloseWeaponInfoPanel()
    {
        weaponItemIcon.Close();
        panel.transform.localScale = Vector3.zero;
        disintergrationText.transform.localScale = Vector3.zero;
        reinforcedText.transform.localScale = Vector3.zero;
        disintergrationGold = 0;
        reinforcedGold = 0;
    }

    public void WeaponInfoShow(Weapon weapon, SelectWeaponList.WeaponModeSizelInfo sizeInfo)
    {
        // The scale check separates a first show from a refresh; the detail parts are only
        // switched on while hidden.
        if (panel.transform.localScale == Vector3.zero)
        {
            panel.transform.localScale = Vector3.one;
            disintergrationText.transform.localScale = Vector3.one;
            reinforcedText.transform.localScale = Vector3.one;
        }
        weaponItemIcon.Replace(sizeInfo, weapon);
        // The bar fill is y over z of Level(): for example, y 30 and z 120 fill it to 0.25.
        Vector3 weaponExp = weapon.Level();

        expText.text = "Exp " + weapon.Exp;
        exp.value = weaponExp.y / weaponExp.z;

        attackNumText.text = weapon.Attack.ToString();      
        weaponStars.SetStarShow(weapon, false);

        if (weapon.MagicProperty != null)
        {
            for (int i = 0; i < weapon.MagicProperty.Count; i++)
            {
                // Each property is "name_level". For example, "X_2" shows the localized Wp_Magic_X
                // followed by 2 in Roman numerals. Only three text slots exist, so at most three
                // properties fit.
                var str = weapon.MagicProperty[i].Split('_');
                magiclist[i].transform.localScale = Vector3.one;
                magiclist[i].color = Color.green;
                magiclist[i].text = Multilingual.GetLanguage("Wp_Magic_" + str[0]) + " " + CrossScene.inttoroma(int.Parse(str[1]));
            }
            // Unused slots are hidden and cleared so that lines from a previously shown weapon do
            // not remain.
            for (int i = weapon.MagicProperty.Count; i < 3; i++)
            {
                magiclist[i].transform.localScale = Vector3.zero;
                magiclist[i].text = string.Empty;
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                magiclist[i].transform.localScale = Vector3.zero;
                magiclist[i].text = string.Empty;
            }
        }
    }

    #endregion

    #region 内部处理

    /// <summary>
    /// 计算消耗数额
    /// </summary>
    public void CalculateConsumptionAmount(bool isContain, int disintergration, int reinforcedNum)
    {
        // When isContain is true, a weapon's costs are removed from the totals; otherwise they are
        // added. A negative result is logged as an error but is kept and displayed.
        if (isContain)
        {
            disintergrationGold -= disintergration;
            reinforcedGold -= reinforcedNum;
            if (disintergrationGold < 0 || reinforcedGold < 0)
            {
                Debug.LogError("回收花费金币" + disintergration + "改装金币" + reinforcedGold + "   金币数值不正确");
            }
        }
        else
        {
            reinforcedGold += reinforcedNum;
            disintergrationGold += disintergration;
        }

        disintergrationNumText.text = disintergrationGold.ToString();
        reinforcedNumText.text = reinforcedGold.ToString();
        // Refit is enabled only while the refit total is at most the player's gold; for example, a
        // total of 300 against 250 coins disables it.
        reinforcedBtn.interactable = reinforcedGold <= CrossScene.AllInfo.GoldCoin;
    }

    private void addcoin()
    {
        // Passes the current recovery total without resetting it, so the amount depends on what
        // was added since the last CloseWeaponInfoPanel.
        CrossScene.CoinChange(disintergrationGold);
    }

    #endregion
}
