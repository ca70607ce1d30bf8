/*
 * Holds the player's hero line-up as a lazily created single instance: hero records by slot, a
 * per-hero record of the chosen skin, weapon and weapon skin, and the slot being edited.
 * LoadHeroInfo must run before the getters, since it swaps in the dictionaries from CrossScene and
 * sets the loaded flag. Edits go through SetHeroInfo; SaveHeroInfo snapshots the slots and
 * RestoreDefaultHeroInfo puts them back. SendHeroInfoDict posts both dictionaries to the server as
 * separate requests. Group mode uses slots 0 to 2 and Challenge mode uses slot 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Define;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;
using Random = UnityEngine.Random;

public class HeroListInfo {
    private static HeroListInfo instance;
    private static readonly object obj = new object();
    /// <summary>
    /// Keyed by hero name; the constructor's Add throws if two entries share a hero name.
    /// </summary>
    public Dictionary<string, WeaponModeSizelInfo> weaponModeSizeDict { get; private set; }
    /// <summary>
    /// Slot key into heroInfoDict.
    /// </summary>
    private int currentIndex;
    private bool isfinish;

    //当前游戏模式
    public FightMode currentFightMode;

    public FightMode standAloneFightMode;

    private Dictionary<PropType, List<string>> newPropDict;

    /// <summary>
    /// Slot index to hero record; GetAllHeroInfo and SaveHeroInfo index arrays by key, so they need
    /// the keys to run 0 to Count-1.
    /// </summary>
    private Dictionary<int, Define.HeroInfo> heroInfoDict;

    /// <summary>
    /// Keyed by hero name.
    /// </summary>
    private Dictionary<string, Define.HeroInfo> selectHeroInfoDict;

    //如果选择的英雄已锁定，并且下次选择的同一英雄也锁定时，则还原所选的数据
    private Define.HeroInfo selectHeroInfo;

    public Dictionary<int, Define.HeroInfo> HeroInfoDict {
        get {
            return heroInfoDict;
        }
    }

    /// <summary>
    /// Set by ConfirmCurrentSelectHero; GetSelectHero reads it, so that call has to come first.
    /// </summary>
    public HeroInfoList SelectHeroInfoList { get; private set; }

    //还原英雄
    private Define.HeroInfo[] recordHeroInfo;

    //更新英雄
    public delegate void onWriteNewHeroInfo();

    /// <summary>
    /// Raised by WriteNewHeroInfo after both requests have been started.
    /// </summary>
    public event onWriteNewHeroInfo OnWriteNewHeroInfo;

    public enum HeroInfoData {
        SKIN,
        WEAPON,
        WEAPONSKIN,
        TOWER
    }

    public Graduate graduate;
    public PveModelInfo pveModelInfo;


    private HeroListInfo() {
        graduate = new Graduate();
        pveModelInfo = new PveModelInfo();
        currentFightMode = FightMode.Group;
        // The mode was just set to Group, so this gives slot 0; the subscription below runs it
        // again on each mode change.
        SetCurrentIndexBasedOnTheGameMode();
        heroInfoDict = new Dictionary<int, Define.HeroInfo>();
        selectHeroInfoDict = new Dictionary<string, Define.HeroInfo>();
        newPropDict = new Dictionary<PropType, List<string>>();
        // Expects the WeaponSize JSON to hold the entries under "content".
        List<WeaponModeSizelInfo> dd = (List<WeaponModeSizelInfo>)Singleton<JsonDateManager>.Instance.WeaponSize["content"].ToObject(typeof(List<WeaponModeSizelInfo>));
        weaponModeSizeDict = new Dictionary<string, WeaponModeSizelInfo>();
        foreach (WeaponModeSizelInfo a in dd) {
            weaponModeSizeDict.Add(a.hero, a);
        }
        GameModePanel.OnChangeGameMode += SetCurrentIndexBasedOnTheGameMode;
        isfinish = false;
    }

    //获取该类实例
    public static HeroListInfo Instance {
        get {
            if (instance == null) {
                lock (obj) {
                    if (instance == null) {
                        instance = new HeroListInfo();
                    }
                }
            }
            return instance;
        }
    }

    //判断文本是否加载
    public bool IsFinish {
        get {
            return isfinish;
        }
    }

    //增加道具
    public void AddNewProp(PropType type, string propNum) {
        if (!newPropDict.ContainsKey(type)) {
            newPropDict.Add(type, new List<string>());
        }
        // Duplicates are allowed; DeleteNewProp removes one occurrence per call.
        newPropDict[type].Add(propNum);
    }

    //减少道具
    public void DeleteNewProp(PropType type, string propNum) {
        if (!newPropDict.ContainsKey(type)) {
            Debug.LogError(type + " 该类型不存在");
            return;
        }
        if (!newPropDict[type].Contains(propNum)) {
            Debug.LogError(type + " 该类型的 " + propNum + " 物品不存在");
            return;
        }
        newPropDict[type].Remove(propNum);
    }

    public bool IsContainsProp(PropType type, string propNum) {
        if (!newPropDict.ContainsKey(type)) {
            return false;
        }
        return newPropDict[type].Contains(propNum);
    }

    private void AddHeroInfoAndSelectHeroInfoDict(Dictionary<int, Define.HeroInfo> heroInfoDict, Dictionary<string, Define.HeroInfo> selectHeroDict) {
        // Assigns by reference, so later edits here also change the CrossScene config objects.
        this.heroInfoDict = heroInfoDict;
        selectHeroInfoDict = selectHeroDict;
        isfinish = true;
    }

    /// <summary>
    /// 根据模式改变当前选择下标
    /// </summary>
    private void SetCurrentIndexBasedOnTheGameMode() {
        // Any other mode leaves currentIndex unchanged.
        switch (currentFightMode) {
            case FightMode.Challenge:
                currentIndex = 3;
                break;

            case FightMode.Group:
                currentIndex = 0;
                break;
        }
    }

    //更换选择的英雄
    public void ReplaceHero(int index) {
        // No range check here; the getters log when the slot is missing.
        currentIndex = index;
    }

    //获取当前选择的英雄
    public HeroInfo GetCurrentHeroInfo() {
        if (!isfinish) {
            Debug.LogError("文本未加载");
        }
        // Logs, but still indexes, so a missing slot throws KeyNotFoundException.
        if (!heroInfoDict.ContainsKey(currentIndex)) {
            Debug.LogError("当前选择英雄不存在-----" + currentIndex);
        }
        return heroInfoDict[currentIndex];
    }

    /// <summary>
    /// 获取所有英雄信息
    /// </summary>
    /// <returns></returns>
    public HeroInfo[] GetAllHeroInfo() {
        if (!isfinish) {
            Debug.LogError("文本未加载");
        }
        HeroInfo[] heroInfo = new HeroInfo[heroInfoDict.Count];
        // With keys 0 to 3 this gives a four-element array in slot order.
        for (int i = 0; i < heroInfoDict.Keys.Count; i++) {
            heroInfo[i] = heroInfoDict[i];
        }
        return heroInfo;
    }

    /// <summary>
    /// 初始化所选择英雄的列表
    /// </summary>
    public void InitSelectHeroInfo() {
        // Seeds the list only when it is empty, using the current slot's hero.
        if (selectHeroInfoDict.Count > 0) {
            return;
        }
        selectHeroInfoDict = new Dictionary<string, HeroInfo>();
        Define.HeroInfo hero = GetCurrentHeroInfo();
        selectHeroInfoDict.Add(hero.hero, hero);
    }

    /// <summary>
    /// 获取选择列表英雄信息
    /// </summary>
    /// <param name="hero"></param>
    public Define.HeroInfo GetSelectHeroInfo(string hero) {
        // An unknown hero gets a "Default" record added; the tower is always taken from the
        // current slot.
        if (!selectHeroInfoDict.ContainsKey(hero)) {
            Define.HeroInfo info = new Define.HeroInfo();
            info.hero = hero;
            info.skin = "Default";
            info.weapon = "Default";
            info.weaponSkin = "Default";
            selectHeroInfoDict.Add(hero, info);
        }
        selectHeroInfoDict[hero].tower = GetCurrentHeroInfo().tower;
        return selectHeroInfoDict[hero];
    }

    /// <summary>
    /// 设置英雄
    /// </summary>
    public void SetHeroInfo(Define.HeroInfo hero) {
        switch (currentFightMode) {
            case FightMode.Group:
                Define.HeroInfo info = GetCurrentHeroInfo();
                // When the incoming hero is locked and no snapshot exists, copies the current
                // slot's previous hero so it can later fill a slot that held the incoming hero.
                if (CrossScene.AllInfo.PlayerOwn.playerown[hero.hero].isLock && selectHeroInfo == null) {
                    selectHeroInfo = new HeroInfo() { hero = info.hero, skin = info.skin, weapon = info.weapon, weaponSkin = info.weaponSkin, tower = info.tower, talent = info.talent };
                }
                // With four slots the bound gives 0 to 2, the Group slots, and slot 3 is left as
                // it is.
                for (int i = 0; i < heroInfoDict.Count - 1; i++) {
                    if (i == currentIndex) {
                        heroInfoDict[i] = hero;
                    } else {
                        // A slot that already holds the incoming hero takes the edited slot's
                        // previous hero (or the snapshot), so a hero does not appear twice; every
                        // other slot in range also takes that previous hero's tower.
                        if (heroInfoDict[i].hero == hero.hero) {
                            if (selectHeroInfo == null) {
                                heroInfoDict[i] = info;
                            } else {
                                heroInfoDict[i] = selectHeroInfo;
                                // The snapshot is used once and then cleared.
                                selectHeroInfo = null;
                            }
                        }
                        heroInfoDict[i].tower = info.tower;
                    }
                }
                break;

            case FightMode.Challenge:
                // Challenge mode replaces the slot directly, with no swap.
                heroInfoDict[currentIndex] = hero;
                break;
        }
    }

    public void SetHeroInfo(HeroInfoData heroInfoData, string hero, string data) {
        // Updates every slot holding this hero, and the per-hero record, which must contain it or
        // the indexer throws; TOWER falls to default and changes nothing.
        for (int i = 0; i < heroInfoDict.Count; i++) {
            if (heroInfoDict[i].hero == hero) {
                switch (heroInfoData) {
                    case HeroInfoData.SKIN:
                        heroInfoDict[i].skin = data;
                        selectHeroInfoDict[hero].skin = data;
                        break;

                    case HeroInfoData.WEAPON:
                        heroInfoDict[i].weapon = data;
                        selectHeroInfoDict[hero].weapon = data;
                        break;

                    case HeroInfoData.WEAPONSKIN:
                        heroInfoDict[i].weaponSkin = data;
                        selectHeroInfoDict[hero].weaponSkin = data;
                        break;

                    default:
                        break;
                }
            }
        }
    }

    public void LoadHeroInfo() {
        AddHeroInfoAndSelectHeroInfoDict(CrossScene.AllInfo.FightConfig.config, CrossScene.AllInfo.HeroConfig.heroConfig);
    }

    /// <summary>
    /// 保存选择英雄的选择，以便与还原
    /// </summary>
    public void SaveHeroInfo() {
        // Copies each field so later edits to the slots leave the snapshot unchanged; the array is
        // indexed by slot key.
        recordHeroInfo = new Define.HeroInfo[heroInfoDict.Count];
        foreach (var i in heroInfoDict.Keys) {
            recordHeroInfo[i] = new Define.HeroInfo();
            recordHeroInfo[i].hero = heroInfoDict[i].hero;
            recordHeroInfo[i].skin = heroInfoDict[i].skin;
            recordHeroInfo[i].weapon = heroInfoDict[i].weapon;
            recordHeroInfo[i].weaponSkin = heroInfoDict[i].weaponSkin;
            recordHeroInfo[i].tower = heroInfoDict[i].tower;
            recordHeroInfo[i].talent = heroInfoDict[i].talent;
        }
    }

    /// <summary>
    /// 还原上次选择英雄的选择
    /// </summary>
    public void RestoreDefaultHeroInfo() {
        // Needs a SaveHeroInfo since the last restore, because the snapshot is set to null at the
        // end.
        for (int i = 0; i < recordHeroInfo.Length; i++) {
            string selectWeapon = heroInfoDict[i].weapon;
            heroInfoDict.Remove(i);
            // A saved weapon the player no longer owns is replaced by one they own.
            recordHeroInfo[i].weapon = CheckSelectWeaponIsContains(recordHeroInfo[i].hero, recordHeroInfo[i].weapon);
            heroInfoDict.Add(i, recordHeroInfo[i]);
        }
        Define.HeroInfo hero = GetCurrentHeroInfo();
        // Points the per-hero record for the current hero at the restored slot object.
        selectHeroInfoDict[hero.hero] = hero;
        recordHeroInfo = null;
        SendHeroInfoDict();
    }

    /// <summary>
    /// Returns the weapon if owned; otherwise returns the first owned weapon key in dictionary
    /// order and also writes it into the per-hero record; returns an empty string if none is owned.
    /// </summary>
    private string CheckSelectWeaponIsContains(string hero, string weapon) {
        if (CrossScene.AllInfo.PlayerOwn.playerown[hero].WeaponInfo.ContainsKey(weapon)) {
            return weapon;
        }
        foreach (var i in CrossScene.AllInfo.PlayerOwn.playerown[hero].WeaponInfo.Keys) {
            selectHeroInfoDict[hero].weapon = i;
            return i;
        }
        return string.Empty;
    }

    public void CheckSelectHero() {
        foreach (var hero in heroInfoDict.Values) {
            // A skin the player does not own reverts to "Default" in both the slot and the
            // per-hero record.
            if (!CrossScene.AllInfo.PlayerOwn.playerown[hero.hero].SkinInfo.Contains(hero.skin)) {
                hero.skin = "Default";
                selectHeroInfoDict[hero.hero].skin = "Default";
            }
        }
    }

    /// <summary>
    /// 发送请求，并通知英雄信息已更新
    /// </summary>
    public void WriteNewHeroInfo() {
        SendHeroInfoDict();
        if (OnWriteNewHeroInfo != null) {
            OnWriteNewHeroInfo();
        }
    }

    /// <summary>
    /// 确定下次游戏模式时所选择的英雄
    /// </summary>
    public void ConfirmCurrentSelectHero() {
        // The list holds the same record objects as the slots, not copies.
        SelectHeroInfoList = new HeroInfoList();
        switch (currentFightMode) {
            case FightMode.Challenge:
                SelectHeroInfoList.heroInfoList.Add(heroInfoDict[3]);
                break;

            case FightMode.Group:
                for (int i = 0; i < 3; i++) {
                    SelectHeroInfoList.heroInfoList.Add(heroInfoDict[i]);
                }
                break;
        }
    }

    /// <summary>
    /// 发送请求
    /// </summary>
    private void SendHeroInfoDict() {
        // The two coroutines run independently; neither waits for the other.
        Singleton<CoroutineManager>.Instance.StartCoroutine(ConfigFight(heroInfoDict, ControlState.FIGHTCONFIG));
        Singleton<CoroutineManager>.Instance.StartCoroutine(ConfigFight(selectHeroInfoDict, ControlState.HEROCONFIG));
    }

    /// <summary>
    /// Copies the first one (Challenge) or three (Group) entries of the confirmed list into a new
    /// list.
    /// </summary>
    public HeroInfoList GetSelectHero() {
        HeroInfoList heroInfoList = new HeroInfoList();
        switch (currentFightMode) {
            case FightMode.Challenge:
                heroInfoList.heroInfoList = new List<HeroInfo>();
                heroInfoList.heroInfoList.Add(SelectHeroInfoList.heroInfoList[0]);
                break;

            case FightMode.Group:
                heroInfoList.heroInfoList = new List<HeroInfo>();
                heroInfoList.heroInfoList.Add(SelectHeroInfoList.heroInfoList[0]);
                heroInfoList.heroInfoList.Add(SelectHeroInfoList.heroInfoList[1]);
                heroInfoList.heroInfoList.Add(SelectHeroInfoList.heroInfoList[2]);
                break;
        }
        Debug.Log(SelectHeroInfoList.heroInfoList.Count);
        return heroInfoList;
    }

    public FightMode GetFightMode() {
        return currentFightMode;
    }

    /// <summary>
    /// Wraps the JSON of the config, with the player code, state and device id, in a
    /// DataZip-serialized request, and posts it as the "CONTROL" form field to UploadData.Server.
    /// </summary>
    private IEnumerator ConfigFight(System.Object config, ControlState State) {
        WWWForm form = new WWWForm();
        GameControl control = new GameControl();
        control.winer = CrossScene.AllInfo.OnlyCode;
        control.state = State;
        control.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        control.value = Json.GetJson(config);
        Request request = new Request();
        request.bys = DataZip.Serialize(control);
        form.AddField("CONTROL", JsonUtility.ToJson(request));
        WWW w = new WWW(UploadData.Server, form);
        yield return w;
        // A failed request raises an exception inside the coroutine.
        if (!string.IsNullOrEmpty(w.error)) {
            throw new Exception();
        }
    }
}

/// <summary>
/// Model position, rotation and scale for one hero, loaded in the constructor and keyed by hero
/// name.
/// </summary>
public struct WeaponModeSizelInfo {
    public string hero { get; set; }

    public Vector3 position { get; set; }

    public Vector3 rotation { get; set; }

    public Vector3 scale { get; set; }
}
