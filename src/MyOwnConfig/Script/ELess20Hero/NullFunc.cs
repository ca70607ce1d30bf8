/*
 * Base component for a hero model that equips weapon prefabs. FindWeapon normalises the weapon key
 * and hides the weapon shown last. It then either reactivates a cached instance or loads a new one
 * under the WeaponPos child and caches it by key. AddWeapon is virtual so subclasses can equip
 * differently.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
public class NullFunc : MonoBehaviour
{
    private Dictionary<string, GameObject> weaponDict;

    private GameObject lasetWeapon;

    public SkinnedMeshRenderer smr;

    public Transform[] bones;

    public string myName;

    private Animator animator;

    private CharactorIntroduce ownIntroduce;

    public bool isEnterCollision = false;

    private Transform weaponPos;

    private Transform hp;

    public Transform WeaponPos
    {
        get
        {
            if (weaponPos == null)
                weaponPos = GetComponentInChildren<WeaponPos>().transform;
            return weaponPos;
        }
    }
    public Transform HpPos
    {
        get
        {
            // Transform.Find searches only direct children, so "Hp" must be an immediate child.
            if (hp == null)
                hp = transform.Find("Hp").transform;
            return hp;
        }
    }

    void Start()
    {
        if (animator == null)
            animator = transform.GetComponent<Animator>();
        weaponPos = GetComponentInChildren<WeaponPos>().transform;
    }

    private void InIdle()
    {
        if (animator == null)
            animator = transform.GetComponent<Animator>();
        // A speed of zero freezes the animator on its current frame.
        animator.speed = 0;
    }
    private void ReloadDistinguish(int num)
    {
    }


    public virtual void AddWeapon(string heroName, string weaponName)
    {
        FindWeapon(heroName, weaponName);
    }

    protected GameObject FindWeapon(string heroName, string weapon)
    {
        // "000" and "0" both become "Default". Other keys shorter than three characters are
        // zero-padded, so "5" becomes "005".
        if (weapon == "000")
            weapon = "Default";
        weapon = weapon == "0" ? "Default" : weapon;
        if (weapon.Length < 3)
        {
            string index = string.Empty;
            for (int i = 0; i < 3 - weapon.Length; i++)
            {
                index += "0";
            }
            weapon = index + weapon;
        }
        if (weaponDict == null)
            weaponDict = new Dictionary<string, GameObject>();
        // The previous weapon is always hidden first. Choosing the same key again hides it and
        // then shows it again.
        if (lasetWeapon != null)
            lasetWeapon.SetActive(false);
        if (weaponDict.ContainsKey(weapon))
        {
            lasetWeapon = weaponDict[weapon];
            lasetWeapon.SetActive(true);
            return weaponDict[weapon];
        }
        else
        {
            // The capacity 13 covers "Hero/" (5) and "/Weapon/" (8). For example, Bowman and
            // ArrowDefault give "Hero/Bowman/Weapon/ArrowDefault".
            StringBuilder url = new StringBuilder(13 + heroName.Length + weapon.Length);
            url.Append("Hero/");
            url.Append(heroName);
            url.Append("/Weapon/");
            url.Append(weapon);
            GameObject go = Instantiate(Resources.Load<GameObject>(url.ToString()), WeaponPos);
            // The clone is parented to WeaponPos and then reset to the local origin with no
            // rotation and unit scale, so it sits exactly on the mount.
            ResetTransForm(go.transform);
            weaponDict.Add(weapon, go);
            lasetWeapon = go;
            return go;
        }
    }
    void ResetTransForm(Transform tr)
    {
        tr.transform.localPosition = Vector3.zero;
        tr.transform.localRotation = Quaternion.identity;
        tr.transform.localScale = Vector3.one;
    }
}
