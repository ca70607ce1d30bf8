/*
 * Equips the Bowman model by swapping weapon meshes instead of spawning weapon prefabs. Awake
 * loads a copy of the Bowman prefab, indexes its "Weapon" renderers by the part after the
 * underscore, then hides the copy. AddWeapon normalises the key and makes sure a weapon renderer
 * exists. It then hands the swap to AvatarSystem and equips the ArrowDefault prefab through the
 * base FindWeapon.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 设置弓箭手模型切换装备
/// </summary>

public class BowmanModelSetting : NullFunc
{

    private Dictionary<string, SkinnedMeshRenderer> weaponDict;

    private SkinnedMeshRenderer weapon;

    private Transform[] trans;
    bool isFirst;
    private void Awake()
    {
        isFirst = true;
        FindSmr();
        trans = GetComponentsInChildren<Transform>();
    }

    private void FindSmr()
    {
        weaponDict = new Dictionary<string, SkinnedMeshRenderer>();
        GameObject go = Instantiate(Resources.Load("Hero/Bowman/Bowman")) as GameObject;

        SkinnedMeshRenderer[] sks = go.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (var item in sks)
        {
            if (item.name.Contains("Weapon"))
            {
                // "Weapon_001" is stored under "001", so each such name needs text after the first
                // underscore. A duplicate key is logged, and then Dictionary.Add throws.
                string[] name = item.name.Split('_');
                if (weaponDict.ContainsKey(name[1]))
                    Debug.LogError(name[1] + "该部位已存在");
                weaponDict.Add(name[1], item);
            }
        }
        go.SetActive(false);
    }

    private void SetSkinnedMeshRenderer()
    {
        GameObject go = new GameObject("BowmanWeapon");
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        weapon = go.AddComponent<SkinnedMeshRenderer>();
    }

    private void OnFirstChangeWeapon()
    {
        // This runs only once. If the model already has a renderer named with "Weapon", no new one
        // is made and weapon stays null, so the name-based ChangeAvatar branch is used.
        if (!isFirst)
            return;
        isFirst = false;
        SkinnedMeshRenderer[] sccs = GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (var item in sccs)
        {
            if (item.name.Contains("Weapon"))
                return;
        }
        SetSkinnedMeshRenderer();
    }

    public override void AddWeapon(string heroName, string weaponName)
    {
        if (weaponName == "0")
            weaponName = "Default";

        // "0" becomes "Default". Shorter keys are padded with zeros, so "7" becomes "007" and "12"
        // becomes "012". The padded key must exist in weaponDict, or the lookup throws.
        if (weaponName.Length < 3)
        {
            string index = string.Empty;
            for (int i = 0; i < 3 - weaponName.Length; i++)
            {
                index += "0";
            }
            weaponName = index + weaponName;
        }
        OnFirstChangeWeapon();
        if (weapon)
            AvatarSystem.Instance.ChangeAvatar(trans, weapon, weaponDict[weaponName], heroName, weaponName);
        else
            AvatarSystem.Instance.ChangeAvatar("BowmanWeapon", weaponName);
        FindWeapon(heroName, "ArrowDefault");
    }
}
