/*
 * Shows the current hero's skin name, unlock condition and condition text from localized keys of
 * the form Sk_hero_skin_suffix. Show caches the current HeroInfo, which Replace later edits and
 * writes back, so Show must run before Replace.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Define;

public class SkinConditionInfo : HeroInfoPanelBase
{
    Text skinName, condition, conditionInfo;
    HeroInfo currentHero;
    void Awake()
    {
        skinName = transform.Find("SkinName").GetComponent<Text>();
        condition = transform.Find("Condition").GetComponent<Text>();
        conditionInfo = transform.Find("ConditionInfo").GetComponent<Text>();
        gameObject.SetActive(false);
    }
    public override void Show()
    {
        currentHero = HeroListInfo.Instance.GetCurrentHeroInfo();
        // The skin counts as enabled when it is in the skin list that the player owns for this
        // hero.
        SetText(currentHero, CrossScene.AllInfo.PlayerOwn.playerown[currentHero.hero].SkinInfo.Contains(currentHero.skin));
    }
    void SetText(HeroInfo info, bool isEnable)
    {
        string endText = isEnable ? string.Empty : Multilingual.GetLanguage("RI_UnLock");
        skinName.text = Multilingual.GetLanguage("Sk_" + info.hero + "_" + info.skin + "_name") + endText;
        condition.text = Multilingual.GetLanguage("Sk_" + info.hero + "_" + info.skin + "_condition");
        conditionInfo.text = Multilingual.GetLanguage("Sk_" + info.hero + "_" + info.skin + "_content");
    }

    public override void Replace(string skin, bool isEnable)
    {
        // Choosing the skin that is already shown does nothing, so nothing is saved again.
        if (currentHero.skin == skin) return;
        currentHero.skin = skin;
        HeroListInfo.Instance.SetHeroInfo(HeroListInfo.HeroInfoData.SKIN, currentHero.hero, currentHero.skin);
        SetText(currentHero, isEnable);
    }
}
