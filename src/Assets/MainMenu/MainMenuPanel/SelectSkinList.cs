/*
 * Shows a scroll list of skins for the current hero. On a hero's first Show, the skin models are
 * created, placed under scroll buttons and cached in skinDict by hero name; later shows reactivate
 * the cached models. The buttons in buttonList are shared by all heroes and only ever grow, and
 * any button beyond the current skin count is closed. Hide deactivates the hero's models and
 * returns the selection effect to the pool. Clicking a skin moves the highlight and changes the
 * avatar preview, and it commits through the base class only when the hero is unlocked.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectSkinList : ScrollList
{
    private Dictionary<string, List<NullFunc>> skinDict = new Dictionary<string, List<NullFunc>>();
    private Define.HeroInfo hero;
    private List<ScrollButton> buttonList = new List<ScrollButton>();
    private bool isContainsHero;

    public override void OnStart(HeroTopLeftItem top)
    {
        base.OnStart(top);
    }

    public override void Show()
    {
        hero = HeroListInfo.Instance.GetCurrentHeroInfo();
        // The hero counts as owned when its entry in the player's ownership data is not locked.
        isContainsHero = !CrossScene.AllInfo.PlayerOwn.playerown[hero.hero].isLock;
        AvatarSystem.Instance.InitSource(hero.hero);
        int skinLength = AvatarSystem.Instance.GetSourceSkinCount(hero.hero + "All");

        // With more skins than maxNum the pivot moves to the left edge so the row scrolls from
        // there; otherwise the row is centred.
        if (skinLength > maxNum)
        {
            groupRect.pivot = new Vector2(0, 1);
        }
        else
        {
            groupRect.pivot = new Vector2(0.5f, 1);
        }
        groupRect.anchoredPosition = Vector2.zero;
        if (skinDict.ContainsKey(hero.hero))
        {
            SetScrollRect(skinDict[hero.hero].Count);
            // Width is (count - maxNum) * (cell width + spacing). For example, 8 skins, maxNum 5,
            // a cell of 100 and spacing of 10 give 3 * 110 = 330.
            groupRect.sizeDelta = new Vector2((skinDict[hero.hero].Count - maxNum) * (group.cellSize.x + group.spacing.x), group.cellSize.y);
            InstantiateHeroSkinFromSkinDict(hero.hero, hero.weaponSkin);
        }
        else
        {
            SetScrollRect(skinLength);
            groupRect.sizeDelta = new Vector2((skinLength - maxNum) * (group.cellSize.x + group.spacing.x), group.cellSize.y);
            InstantiateButton(skinLength);
            InstantiateHeroSkin(hero.hero, hero.weaponSkin);
        }
    }

    /// <summary>
    /// Returns early when Show has never run; otherwise Show has already created the skinDict entry
    /// for this hero.
    /// </summary>
    public override void Hide()
    {
        if (hero == null)
            return;
        for (int i = 0; i < skinDict[hero.hero].Count; i++)
        {
            skinDict[hero.hero][i].gameObject.SetActive(false);
        }
        GenericityPool<Effect>.SaveGameObject(selectEffect);
        selectEffect = null;
    }

    /// <summary>
    /// The highlight and preview change for every click. The base selection runs only for an owned
    /// hero, so a locked hero's skins can be previewed but not chosen.
    /// </summary>
    public override void OnSelectClick(ScrollButton button, string args)
    {
        SetSelectButtonEffect(button.transform);
        top.skinConditionInfo.Replace(args, button.isEnable);
        AvatarSystem.Instance.ChangeAvatar(hero.hero + "All", args);
        if (isContainsHero)
        {
            base.OnSelectClick(button, args);
        }

        // The new-item key has the form "Sk_<hero>_<skin>".
        CheckItemIsNewProp(button, PropType.SKIN, "Sk_" + hero.hero + "_" + args);
    }

    /// <summary>
    /// Adds only the missing buttons and never removes any. Each button's listener captures the
    /// button, so its name is read at click time, after the skin name has been assigned to it.
    /// </summary>
    void InstantiateButton(int skinLength)
    {
        int buttonLength = buttonList.Count;
        if (buttonLength < skinLength)
        {
            for (int i = 0; i < skinLength - buttonLength; i++)
            {
                ScrollButton button = new GameObject().AddComponent<ScrollButton>();
                button.transform.SetParent(groupRect);
                button.transform.localScale = Vector3.one;
                button.buttonClick.AddListener(() => { onSelectClick(button, button.name); });
                buttonList.Add(button);
            }
        }
    }

    /// <summary>
    /// The loop is bounded by buttonList.Count, so only as many skins as there are buttons are
    /// placed and cached.
    /// </summary>
    void InstantiateHeroSkin(string hero, string weapon)
    {
        NullFunc[] skins = AvatarSystem.Instance.InstantiateAllSkin(hero, hero + "All");
        if (skins.Length > buttonList.Count)
        {
            Debug.LogError("button数量不正确");

        }
        skinDict[hero] = new List<NullFunc>();
        for (int i = 0; i < buttonList.Count; i++)
        {
            if (i < skins.Length)
            {
                buttonList[i].gameObject.SetActive(true);
                skins[i].transform.SetParent(buttonList[i].transform, false);
                buttonList[i].name = skins[i].name;
                // Each model is shifted 80 units down and 30 back in its button's local space,
                // scaled by 80 and turned 90 degrees to fit the cell.
                skins[i].transform.localPosition -= new Vector3(0f, 80f, 30);
                skins[i].transform.localScale = new Vector3(80, 80, 80);
                skins[i].transform.localEulerAngles = new Vector3(0, 90, 0);
                skins[i].AddWeapon(hero, weapon);
                skinDict[hero].Add(skins[i]);
                CheckContainsProp(buttonList[i], ScrollButton.LockType.lockUI_hero_eff, ScrollButton.NewEffectType.Other, PropType.SKIN,
                            CrossScene.AllInfo.PlayerOwn.playerown[hero].SkinInfo.Contains(skins[i].name), "Sk_" + hero + "_" + skins[i].name);
                // The hero's currently equipped skin starts out highlighted.
                if (skins[i].name == this.hero.skin)
                {
                    SetSelectButtonEffect(buttonList[i].transform);
                }
            }
            else
            {
                // Buttons beyond this hero's skin count are closed.
                buttonList[i].Close();

            }
        }
    }

    /// <summary>
    /// Cached models stay parented to the buttons they were first placed under. Because buttonList
    /// keeps its order and only grows, index i still pairs cached skin i with button i. One button
    /// can hold models of several heroes; Hide deactivates the previous hero's models.
    /// </summary>
    void InstantiateHeroSkinFromSkinDict(string hero, string weapon)
    {
        int skinLength = skinDict[hero].Count;
        InstantiateButton(skinLength);
        for (int i = 0; i < buttonList.Count; i++)
        {
            if (i < skinLength)
            {
                NullFunc skin = skinDict[hero][i];
                string skinName = skin.name;
                buttonList[i].name = skinName;
                buttonList[i].gameObject.SetActive(true);
                skin.gameObject.SetActive(true);
                // The weapon is re-attached each time, since the hero's weapon skin may have
                // changed since the models were cached.
                skin.AddWeapon(hero, weapon);
                CheckContainsProp(buttonList[i], ScrollButton.LockType.lockUI_hero_eff, ScrollButton.NewEffectType.Other, PropType.SKIN,
                    CrossScene.AllInfo.PlayerOwn.playerown[hero].SkinInfo.Contains(skinName), "Sk_" + hero + "_" + skinName);
                if (skin.name == this.hero.skin)
                {
                    SetSelectButtonEffect(buttonList[i].transform);
                }
            }
            else
            {
                buttonList[i].Close();
            }
        }
    }
}
