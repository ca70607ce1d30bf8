// The local two-player pick scene "MainScene" (MainScreenManager's carousels; UiController's hero-change button loads
// it, and the start's `scene MainScene`): a role carousel a side (RoleGroup, made from CrossScene.RoleList) on the
// "OperationArea" drag strip, the skin and weapon carousels' places and strips, each side's intro, skin and weapon
// buttons, the 3v3 team slots (MPVPBtn "1" to "3", shown when CrossScene.isMPVP) and the fight button.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static readonly string[] PickSounds = { "startBtn", "commonBtn", "pickHero", "skinChange", "weaponChange" };

    static void MainScene()
    {
        var clips = new AudioClip[PickSounds.Length];
        for (int i = 0; i < clips.Length; i++) clips[i] = Resources.Load<AudioClip>("Sound/" + PickSounds[i]);
        SoundCamera(clips);

        GameObject canvas = Node("Canvas", null);
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<Canvas>();

        GameObject manager = Node("MainScreenManager", null, "MainScreenManager");
        GameObject left = PickSide("Left", -300, canvas, manager);
        GameObject right = PickSide("Right", 300, canvas, manager);
        Set(manager, "MainScreenManager", "LeftGroup", left);
        Set(manager, "MainScreenManager", "RightGroup", right);
        Set(manager, "MainScreenManager", "LMpvp", TeamSlots("LeftMpvp", canvas));
        Set(manager, "MainScreenManager", "RMpvp", TeamSlots("RightMpvp", canvas));
        var icons = new System.Collections.Generic.List<Sprite>();
        foreach (string hero in System.Enum.GetNames(typeof(HeroType))) icons.Add(new Sprite { name = hero });
        Set(manager, "MainScreenManager", "ImgList", icons);
        Wire(Button("Fight", canvas, "Fight"), manager, "MainScreenManager", "Fight");
    }

    /// <summary>One side: the role carousel at x and its drag strip, the skin and weapon carousels' places and (off
    /// until opened) strips, and the side's UI: intro, skin and weapon buttons, the carousel background, the skin intro.</summary>
    static GameObject PickSide(string side, float x, GameObject canvas, GameObject manager)
    {
        GameObject group = new GameObject(side + "Group");
        group.transform.position = new Vector3(x, 0, 10);
        Add(group, "RoleGroup");
        Set(group, "RoleGroup", "isLeft", side == "Left");
        float sign = side == "Left" ? 1 : -1;
        Set(group, "RoleGroup", "RoleBTS", Strip(side + "RoleArea", x, group, true));
        GameObject skinPos = new GameObject(side + "SkinPos");
        skinPos.transform.position = new Vector3(x + sign * 100, 0, 10);
        GameObject weaponPos = new GameObject(side + "WeaponPos");
        weaponPos.transform.position = new Vector3(x + sign * 200, 0, 10);
        GameObject skinArea = Strip(side + "SkinArea", x + sign * 100, null, false);
        GameObject weaponArea = Strip(side + "WeaponArea", x + sign * 200, null, false);
        Set(group, "RoleGroup", "SkinPos", skinPos);
        Set(group, "RoleGroup", "WeaponPos", weaponPos);
        Set(group, "RoleGroup", "SkinBTS", skinArea);
        Set(group, "RoleGroup", "SkinBox", skinArea);
        Set(group, "RoleGroup", "WeaponBTS", weaponArea);
        Set(group, "RoleGroup", "WeaponBox", weaponArea);

        GameObject ui = Node(side, canvas);
        GameObject intro = Node("Intro", ui);
        intro.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 400);
        Set(group, "RoleGroup", "Intro", intro);
        Set(group, "RoleGroup", "IntroRT", intro);
        Set(group, "RoleGroup", "IntroText", Label("Text", intro, ""));
        GameObject skinBtn = Button("Skin", ui, "Skin");
        GameObject weaponBtn = Button("Weapon", ui, "Weapon");
        Set(group, "RoleGroup", "Skinbtn", skinBtn);
        Set(group, "RoleGroup", "Weaponbtn", weaponBtn);
        Wire(skinBtn, group, "RoleGroup", "ClickSkin");
        Wire(weaponBtn, group, "RoleGroup", "ClickWeapon");
        GameObject background = Panel("BackGround", ui, false);
        Set(group, "RoleGroup", "BackGround", background);
        Set(group, "RoleGroup", "BGRect", background);
        GameObject skinIntro = Panel("SkinIntro", ui, false);
        Label("Text", skinIntro, "");
        Set(group, "RoleGroup", "SkinIntro", skinIntro);
        return group;
    }

    /// <summary>A drag strip on the "OperationArea" layer: its BoxToSelect moves the carousel Tar.</summary>
    static GameObject Strip(string name, float x, GameObject tar, bool enabled)
    {
        var strip = new GameObject(name);
        strip.layer = LayerMask.NameToLayer("OperationArea");
        strip.transform.position = new Vector3(x, 0, 11);
        BoxCollider box = strip.AddComponent<BoxCollider>();
        box.size = new Vector3(2, 20, 1);
        box.enabled = enabled;
        Add(strip, "BoxToSelect");
        if (tar != null) Set(strip, "BoxToSelect", "Tar", tar);
        return strip;
    }

    /// <summary>A side's 3v3 team slots "1" to "3" under Btns (MPVPBtn finds its side by the grandparent's name), off
    /// until MainScreenManager shows them; each slot's tab follows the role put in it.</summary>
    static GameObject TeamSlots(string name, GameObject canvas)
    {
        GameObject slots = Node(name, canvas);
        GameObject btns = Node("Btns", slots);
        GameObject tab = Node("Tab", canvas);
        tab.SetActive(false);
        for (int i = 1; i <= 3; i++)
        {
            GameObject slot = Node(i.ToString(), btns);
            slot.AddComponent<UnityEngine.UI.Image>().sprite = new Sprite { name = "Slot" };
            slot.AddComponent<UnityEngine.UI.Button>();
            Add(slot, "MPVPBtn");
            Set(slot, "MPVPBtn", "RawTab", tab);
            Set(slot, "MPVPBtn", "Canvas", canvas);
            Wire(slot, slot, "MPVPBtn", "Click");
        }
        slots.SetActive(false);
        return slots;
    }
}
