/*
 * Shows the player's heroes on the main menu in three slots and lets a slot's button open hero
 * selection. Start caches each slot's button, label, transform and tower image, then calls Show
 * and re-runs it whenever the game mode changes. Show picks a layout from the current fight mode.
 * Group and Pve build one avatar per slot from the hero list, while Challenge shows only the
 * current hero. The avatars are kept in nullFuncArray and currentHero, and later calls hide or
 * reuse them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeroShow : MonoBehaviour
{
    private MainMenuPanel maninMenuPanel;
    private GameObject LightObj;
    private Button[] buttonArray;
    private Text[] textArray;
    private Transform[] heroShowArray;

    private NullFunc currentHero;
    private NullFunc[] nullFuncArray;
    private Image[] towerImages;

    private bool isGroup;

    private Dictionary<string, NullFunc> heroDict = new Dictionary<string, NullFunc>();

    void Start()
    {
        // The panel is taken from the grandparent and the light from a sibling, so this component
        // relies on that hierarchy.
        maninMenuPanel = transform.parent.parent.GetComponent<MainMenuPanel>();
        LightObj = transform.parent.Find("Light").gameObject;
        buttonArray = new Button[3];
        textArray = new Text[3];
        heroShowArray = new Transform[3];
        towerImages = new Image[3];
        for (int i = 0; i < buttonArray.Length; i++)
        {
            buttonArray[i] = transform.Find("HeroShow" + i + "/" + i).GetComponent<Button>();
            // The name is copied into a local so each listener captures its own value. Because of
            // the lookup path, the name is the slot digit, which OnChangeHeroClick parses as the
            // slot index.
            var buttonName = buttonArray[i].name;
            buttonArray[i].onClick.AddListener(() => OnChangeHeroClick(buttonName));
            textArray[i] = transform.Find("HeroShow" + i + "/Text").GetComponent<Text>();
            heroShowArray[i] = transform.Find("HeroShow" + i).transform;
            towerImages[i] = heroShowArray[i].GetComponent<Image>();
        }

        // Entries stay null until GroupShow or PveShow fills them, which is why ChallengeShow and
        // OnChangeHeroClick null-check them.
        nullFuncArray = new NullFunc[heroShowArray.Length];
        Show();
        SetText();
        Multilingual.RegisterMultilingual(SetText);
        GameModePanel.OnChangeGameMode += Show;
    }

    /// <summary>
    /// Clears every label, and it runs again on each language change once registered.
    /// </summary>
    private void SetText()
    {
        for (int i = 0; i < textArray.Length; i++)
        {
            textArray[i].text = string.Empty;
        }
    }

    private void OnDestroy()
    {
        GameModePanel.OnChangeGameMode -= Show;
    }

    public void SetCurrentHero()
    {
        // Hides the previous avatar first, because every call builds a new one.
        if (currentHero != null)
        {
            currentHero.gameObject.SetActive(false);
        }

        var info = HeroListInfo.Instance.GetCurrentHeroInfo();
        // The avatar is parented to this transform at slot 0's local x and y, not under the slot
        // itself.
        AvatarSystem.Instance.InitHeroAvatar(info.hero, new Vector3(heroShowArray[0].localPosition.x, heroShowArray[0].localPosition.y, -30f), Quaternion.Euler(0f, 90f, 0f), new Vector3(120f, 120f, 120f), transform);
        AvatarSystem.Instance.ChangeAvatar(info.hero + "All", info.skin);
        currentHero = AvatarSystem.Instance.Target;
        currentHero.gameObject.SetActive(true);
        // A weapon of "Default" reads WeaponInfo key "0".
        currentHero.AddWeapon(info.hero, CrossScene.AllInfo.PlayerOwn.playerown[info.hero].WeaponInfo[info.weapon== "Default" ? "0":info.weapon].Name + string.Empty);
        // Puts the label 2.5 units above the avatar's base, at the x and z of its HpPos.
        textArray[0].transform.position = new Vector3(currentHero.HpPos.position.x, currentHero.transform.position.y + 2.5f, currentHero.HpPos.position.z);
    }

    public void ChangeWeapon(string heroName, string weaponName)
    {
        // Normalises the name before use: "0" becomes "Default", and names shorter than three
        // characters are left-padded with zeros, for example "5" becomes "005" and "12" becomes
        // "012".
        if (weaponName == "0")
            weaponName = "Default";
        if (weaponName.Length<3)
        {
            var appandandNumber = string.Empty;
            for (int i = 0; i < 3-weaponName.Length; i++)
            {
                appandandNumber += "0";
            }
            weaponName = appandandNumber + weaponName;
        }
        Debug.LogError(" weapon  +  " + weaponName);
        currentHero.AddWeapon(heroName, weaponName);
    }

    /// <summary>
    /// Gives every slot the same sprite. In Group mode it also restores a scale of one, undoing the
    /// zero scale that OnChangeHeroClick sets.
    /// </summary>
    public void SetTowerImage(Sprite sprite, bool isShow=true)
    {
        for (int i = 0; i < towerImages.Length; i++)
        {
            towerImages[i].sprite = sprite;
            if (isShow&& HeroListInfo.Instance.currentFightMode==FightMode.Group)
                towerImages[i].transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Only slots 1 and 2 are toggled, so slot 0's tower image keeps its enabled state.
    /// </summary>
    private void SetTowerImage(bool isShow)
    {
        for (int i = 1; i < towerImages.Length; i++)
        {
            towerImages[i].enabled = isShow;
        }
    }

    public void Show()
    {
        // Modes without a case change nothing here, but the tower sprite is still refreshed below.
        switch (HeroListInfo.Instance.currentFightMode)
        {
            case FightMode.Group:
                GroupShow();
                SetTowerImage(true);
                isGroup = true;
                break;
            case FightMode.Challenge:
                ChallengeShow();
                SetTowerImage(false);
                isGroup = false;
                break;
            case FightMode.Pve:
                SetTowerImage(true);
                PveShow();
                isGroup = true;
                break;
        }
        SetTowerImage(TowerManager.Instance.GetTowerSprite(HeroListInfo.Instance.GetCurrentHeroInfo().tower) );
    }

    private void GroupShow()
    {
        if (currentHero != null)
        {
            currentHero.gameObject.SetActive(false);
        }
        var info = HeroListInfo.Instance.GetAllHeroInfo();

        // Fills slots from index Length-2 down to 0, so the last hero-list entry gets no slot.
        // With four entries, i runs 2, 1, 0. More than four entries would index past the three
        // slots.
        for (int i = info.Length - 2; i >= 0; i--)
        {
            AvatarSystem.Instance.InitHeroAvatar(info[i].hero, new Vector3(0f, 0f, -30f), Quaternion.Euler(0f, 90f, 0f), new Vector3(120f, 120f, 120f), heroShowArray[i]);
            // In this mode a skin of "0" is shown as "Default".
            AvatarSystem.Instance.ChangeAvatar(info[i].hero + "All", info[i].skin == "0" ? "Default" : info[i].skin);
            // Pads the weapon skin in place on the info entry, then treats "000" as "Default". For
            // example, "0" becomes "000" and then "Default".
            if (info[i].weaponSkin.Length < 3)
            {
                string appandandNumber = string.Empty;
                for (int j = 0; j < 3 - info[i].weaponSkin.Length; j++)
                {
                    appandandNumber += "0";
                }
                info[i].weaponSkin = appandandNumber + info[i].weaponSkin;
            }
            var weaponSkin = info[i].weaponSkin == "000"? "Default" : info[i].weaponSkin;
            AvatarSystem.Instance.Target.AddWeapon(info[i].hero, weaponSkin);
            nullFuncArray[i] = AvatarSystem.Instance.Target;
            nullFuncArray[i].gameObject.SetActive(true);
            nullFuncArray[i].AddWeapon(info[i].hero, weaponSkin);
            textArray[i].transform.position = new Vector3(nullFuncArray[i].HpPos.position.x, nullFuncArray[i].transform.position.y + 2.5f, nullFuncArray[i].HpPos.position.z);
            buttonArray[i].gameObject.SetActive(true);
            textArray[i].gameObject.SetActive(true);
        }
        // Slot 0's avatar becomes currentHero, so the next SetCurrentHero call hides it.
        currentHero = nullFuncArray[0];
    }

    private void ChallengeShow()
    {
        // Hides every slot avatar already built, then hides the buttons and labels of slots 1 and
        // 2, leaving slot 0 for the current hero.
        foreach (var item in nullFuncArray)
        {
            if (item!=null)
            {
                item.gameObject.SetActive(false);
            }    
        }
        for (int i = 1; i < textArray.Length; i++)
        {
            buttonArray[i].gameObject.SetActive(false);
            textArray[i].gameObject.SetActive(false);
        }
        SetCurrentHero();
    }

    private void PveShow()
    {
        if (currentHero != null)
        {
            currentHero.gameObject.SetActive(false);
        }    
        var info = HeroListInfo.Instance.GetAllHeroInfo();
        // Same slot filling as GroupShow, but skin and weapon skin are passed through without
        // mapping or padding.
        for (int i = info.Length - 2; i >= 0; i--)
        {
            AvatarSystem.Instance.InitHeroAvatar(info[i].hero, new Vector3(0f, 0f, -30f), Quaternion.Euler(0f, 90f, 0f), new Vector3(120f, 120f, 120f), heroShowArray[i]);
            AvatarSystem.Instance.ChangeAvatar(info[i].hero + "All", info[i].skin);
            AvatarSystem.Instance.Target.AddWeapon(info[i].hero, info[i].weaponSkin);
            nullFuncArray[i] = AvatarSystem.Instance.Target;
            nullFuncArray[i].gameObject.SetActive(true);
            nullFuncArray[i].AddWeapon(info[i].hero, info[i].weaponSkin);
            textArray[i].transform.position = new Vector3(nullFuncArray[i].HpPos.position.x, nullFuncArray[i].transform.position.y + 2.5f, nullFuncArray[i].HpPos.position.z);
            buttonArray[i].gameObject.SetActive(true);
            textArray[i].gameObject.SetActive(true);
        }
        currentHero = nullFuncArray[0];
    }

    public void OnBackToMainMenu()
    {
        // In Group mode only slot 0's button and label return. Other modes restore all three.
        var length = HeroListInfo.Instance.currentFightMode== FightMode.Group? 1: textArray.Length;
        for (int i = 0; i < length; i++)
        {
            buttonArray[i].gameObject.SetActive(true);
            textArray[i].gameObject.SetActive(true);
        }
        LightObj.gameObject.SetActive(true);
    }

    private void OnChangeHeroClick(string buttonName)
    {
        SoundManager.instance.Play("btn-change");
        // Hides every button and label, and the avatars in slots 1 and 2. Slot 0's avatar is
        // currentHero, which SetCurrentHero hides.
        for (int i = 0; i < textArray.Length; i++)
        {
            buttonArray[i].gameObject.SetActive(false);
            textArray[i].gameObject.SetActive(false);
            if (i>0&&nullFuncArray[i] != null)
            {
                nullFuncArray[i].gameObject.SetActive(false);
            }
        }
        // The swap must happen before SetCurrentHero, which reads the current hero info.
        if (HeroListInfo.Instance.currentFightMode == FightMode.Group)
            HeroListInfo.Instance.ReplaceHero(int.Parse(buttonName));
        maninMenuPanel.OnSelectHeroClick();
        SetCurrentHero();
        LightObj.gameObject.SetActive(false);
        // Shrinks tower images 1 and 2 to zero. They come back through the public SetTowerImage in
        // Group mode.
        if (HeroListInfo.Instance.currentFightMode == FightMode.Group)
        {
            for (int i = 1; i < towerImages.Length; i++)
            {
                towerImages[i].transform.localScale = Vector3.zero;
            }
        }
    }
}
