/*
 * Shows the name and description of a tower from localized keys built from the tower id, and lets
 * the player buy it for a fixed 5000 gold through a confirm dialog. Show takes the current hero's
 * tower and Replace takes any given tower. Both go through SetTowerText, which records
 * currenttower for the purchase path. Unlock opens the dialog if gold suffices, and Sure checks
 * again, deducts the price and adds the tower.
 */
using UnityEngine;
using UnityEngine.UI;
using Define;
using System.Collections.Generic;

public class MainMenuTowerInfo : HeroInfoPanelBase
{
    Text towerName;
    Text towerInfo;
    Button unlock;
    Text price;
    string currenttower;
    Image warning;
    Text warningtext;
    Button warningsure;
    Button warningback;
    Dictionary<string, RoleInfo> roles;
    void Awake()
    {

        towerName = transform.Find("Name").GetComponent<Text>();
        towerInfo = transform.Find("Info").GetComponent<Text>();
        unlock = transform.Find("Unlock").GetComponent<Button>();
        unlock.onClick.AddListener(unlocktower);
        price = unlock.transform.Find("Text").GetComponent<Text>();
        warning = transform.Find("Warning").GetComponent<Image>();
        warningtext = warning.transform.Find("Text").GetComponent<Text>();
        warningback = warning.transform.Find("Back").GetComponent<Button>();
        warningback.onClick.AddListener(warningbackclick);
        warningsure = warning.transform.Find("Sure").GetComponent<Button>();
        warningsure.onClick.AddListener(warningsureclick);
        // Dialog visibility is switched by scale throughout this class: zero hides it and one
        // shows it.
        warning.transform.localScale = Vector3.zero;
        gameObject.SetActive(false);
    }
    public override void Replace(string args, bool isEnable)
    {
        SetTowerText(args, isEnable);
    }


    public override void Show()
    {
        string cur = HeroListInfo.Instance.GetCurrentHeroInfo().tower;
        SetTowerText(cur, CrossScene.AllInfo.Towers.towers.Contains(cur));
    }

    void SetTowerText(string towerNum,bool isEnable)
    {
        // The unlock suffix is appended only when the tower is not owned, so a locked tower shows
        // its name followed by the RI_UnLock text.
        towerName.text = Multilingual.GetLanguage("Tower_Name_" + towerNum)+(isEnable?string.Empty:Multilingual.GetLanguage("RI_UnLock"));
        towerInfo.text = Multilingual.GetLanguage("Tower_Info_" + towerNum);
        price.text = "5000";
        currenttower = towerNum;
        if (isEnable)
        {
            unlock.transform.localScale = Vector3.zero;

        }
        else
        {
            unlock.transform.localScale = Vector3.zero;
        }
    }
    void unlocktower()
    {
        // The price is parsed back from the label, so the cost is whatever SetTowerText last wrote
        // there.
        if (CrossScene.AllInfo.GoldCoin < int.Parse(price.text))
        {
            return;
        }
        SoundManager.instance.Play("btn-sure");
        warning.transform.localScale = Vector3.one;
        warningtext.text = string.Empty;
    }

    void warningbackclick()
    {
        warning.transform.localScale = Vector3.zero;
    }
    void warningsureclick()
    {
        // Gold is checked again here before CoinChange deducts the price as a negative amount.
        if (CrossScene.AllInfo.GoldCoin < int.Parse(price.text))
        {
            return;
        }

        CrossScene.CoinChange(-1 * int.Parse(price.text));
        warning.transform.localScale = Vector3.zero;
        addtower();
    }
    void addtower()
    {
        // The owned list gets no duplicates: an id that is already owned is neither added again
        // nor reported to HeroListInfo.
        if (!CrossScene.AllInfo.Towers.towers.Contains(currenttower))
        {
            CrossScene.AllInfo.Towers.towers.Add(currenttower);
            HeroListInfo.Instance.AddNewProp(PropType.TOWER, currenttower);
        }
        else
        {
            return;
        }
        
        
    }
}
