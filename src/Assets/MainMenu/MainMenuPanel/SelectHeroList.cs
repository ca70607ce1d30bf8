/*
 * Builds a horizontal scroll list with one button per HeroType name, each holding a 3D hero avatar
 * with its weapon, and keeps the buttons in buttonDict keyed by hero name. OnStart must run before
 * Show, because Show looks the current hero up in buttonDict. Show resets the scroll position,
 * highlights the current hero, refreshes each button's lock and new-item state, and enables the
 * bottom panel's button from skin ownership. A click moves the highlight, refreshes the info panel
 * and the shown hero. Hide returns the selection effect to its pool.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class SelectHeroList : ScrollList
{
    public Dictionary<string, ScrollButton> buttonDict { get; private set; }
    public override void OnStart(HeroTopLeftItem top)
    {
        base.OnStart(top);
        buttonDict = new Dictionary<string, ScrollButton>();
        string[] names = Enum.GetNames(typeof(HeroType));
        // Width counts only the cells beyond maxNum, e.g. 8 names, maxNum 4, cell 200 and spacing
        // 20 give 4 * 220 = 880.
        groupRect.sizeDelta = new Vector2((names.Length - maxNum) * (group.cellSize.x + group.spacing.x), group.cellSize.y);
        SetScrollRect(names.Length);
        string heroName = HeroListInfo.Instance.GetCurrentHeroInfo().hero;
        foreach (string name in names)
        {
            InstantiateHero(name, heroName);
        }
    }

    public override void Show()
    {
        groupRect.anchoredPosition = new Vector2(0, groupRect.anchoredPosition.y);
        Define.HeroInfo hero = HeroListInfo.Instance.GetCurrentHeroInfo();
        // Throws KeyNotFoundException if the current hero name is not a HeroType name.
        SetSelectButtonEffect(buttonDict[hero.hero].transform);
        RefreshHeroInfo();
        CheckCurrentHeroSkinIsLock(buttonDict[hero.hero], hero);
    }

    public override void Hide()
    {
        GenericityPool<Effect>.SaveGameObject(selectEffect);
        selectEffect = null;
    }

    public override void OnSelectClick(ScrollButton button, string hero)
    {
        // Only logs when the effect is missing; the click is still handled.
        if (selectEffect == null)
        {
            Debug.LogError("特效没有生成");
        }
        SetSelectButtonEffect(button.transform);
        top.heroInfoPanel.Replace(hero, button.isEnable);
        top.mainMenuPanel.heroShow.SetCurrentHero();
        CheckItemIsNewProp(button, PropType.HERO, hero);
        base.OnSelectClick(button, hero);
    }

    void CheckCurrentHeroSkinIsLock(ScrollButton button, Define.HeroInfo hero)
    {
        ((HeroBottomItem)top.mainMenuPanel.heroBottom)
            .SetSuerBtnEnable(CrossScene.AllInfo.PlayerOwn.playerown[hero.hero].SkinInfo.Contains(hero.skin) && button.isEnable);
    }

    void InstantiateHero(string heroName, string currentHero)
    {
        ScrollButton button = new GameObject(heroName).AddComponent<ScrollButton>();
        button.transform.SetParent(groupRect);
        button.name = heroName;
        // The && short-circuits, so playerown is indexed only when the hero is owned.
        button.IsEnable(CrossScene.AllInfo.PlayerOwn.playerown.ContainsKey(heroName) && !CrossScene.AllInfo.PlayerOwn.playerown[heroName].isLock, ScrollButton.LockType.lockUI_hero_eff);
        buttonDict.Add(button.name, button);
        // The lambda captures this button, so each listener passes its own button and name.
        button.buttonClick.AddListener(() => { onSelectClick(button, button.name); });
        AvatarSystem.Instance.InitHeroAvatar(heroName, heroName + "All", "Default");
        // Target is read right after InitHeroAvatar, so that call must come first.
        NullFunc avatar = AvatarSystem.Instance.Target;
        avatar.transform.SetParent(button.transform, false);
        avatar.transform.localPosition -= new Vector3(0f, 80f, 30);
        avatar.transform.localScale = new Vector3(80, 80, 80);
        avatar.transform.localEulerAngles = new Vector3(0, 90, 0);
        avatar.AddWeapon(heroName, "Default");

        if (!CrossScene.AllInfo.PlayerOwn.playerown.ContainsKey(heroName))
        {
            button.raycastTarget = false;
        }
    }

    void RefreshHeroInfo()
    {
        foreach (string heroName in buttonDict.Keys)
        {
            CheckContainsProp(buttonDict[heroName], ScrollButton.LockType.lockUI_hero_eff,
                ScrollButton.NewEffectType.Other, PropType.HERO, CrossScene.AllInfo.PlayerOwn.playerown.ContainsKey(heroName) && !CrossScene.AllInfo.PlayerOwn.playerown[heroName].isLock, heroName);

        }
    }
}
