/*
 * Builds the scrollable column of role models from MainScreenManager.MSM.RoleList and links them
 * into a ring. SetStart must create all roles before ConnectProp links and positions them. Each
 * FixedUpdate runs MagPos and SlidePos inherited from GroupProp. The skin and weapon buttons
 * forward to whichever SelectRole is stored in CurrentRole.
 */
using System.Collections.Generic;
using UnityEngine;
using Define;
using UnityEngine.UI;

public class RoleGroup : GroupProp
{
    public GameObject Skinbtn, Weaponbtn, Intro;
    public RectTransform IntroRT;
    public SelectRole CurrentRole;
    public List<Prop> RoleList = new List<Prop>();
    public Dictionary<string, SelectRole> RoleInfo = new Dictionary<string, SelectRole>();
    public Text IntroText;
    public GameObject RolePos, SkinPos, WeaponPos, BackGround;
    public RectTransform BGRect;
    public BoxToSelect RoleBTS, SkinBTS, WeaponBTS;
    public BoxCollider SkinBox, WeaponBox;
    public GameObject SkinIntro;
    public bool isLeft;
    public float UpLine
    {
        get
        {
            // Half the column height plus a small margin: with 4 roles and Dis 1.3 this gives 4 *
            // 1.3 / 2 + 0.1 = 2.7.
            return RoleList.Count * Dis / 2+0.1f;
        }
    }
    void Start()
    {
        
    }
    private void FixedUpdate()
    {
        MagPos();
        SlidePos();
    }
    /// <summary>
    /// Wraps the role's current skin and weapon in a new container on layer 11 whose BoxCollider is
    /// the click target. The weapon is parented to the WeaponPos found inside the skin, so each
    /// skin prefab needs one.
    /// </summary>
    public void CreateSingleRole(Role Role)
    {
        GameObject Temp = Instantiate(new GameObject(Role.Name), transform);
        SelectRole SR = Temp.AddComponent<SelectRole>();
        SR.Box = Temp.AddComponent<BoxCollider>();
        SR.Box.size = new Vector3(1,1.25f,1);
        SR.Box.center = new Vector3(0, 0.8f, 0);
        Temp.layer = 11;
        ResetTransForm(Temp.transform);
        GameObject skin = Role.SkinList[Role.CurrentSkin];
        GameObject weapon = Role.WeaponList[Role.CurrentWeapon];
        GameObject temp = Instantiate(skin, Temp.transform);
        SR.WeaponPos = temp.GetComponentInChildren<WeaponPos>().gameObject;
        GameObject temp2 = Instantiate(weapon, SR.WeaponPos.transform);
        ResetTransForm(temp2.transform);
        ResetTransForm(temp.transform);
        SR.Name = Role.Name;
        SR.Dis = Dis;
        SR.Group = this;
        // The SelectRole gets its own Role with the same name, selection indices and skin and
        // weapon collections, then loads its lists from it.
        SR.Role = new Role();
        SR.Role.Name = Role.Name;
        SR.Role.CurrentSkin = Role.CurrentSkin;
        SR.Role.CurrentWeapon = Role.CurrentWeapon;
        SR.Role.SkinList = Role.SkinList;
        SR.Role.WeaponList = Role.WeaponList;
        SR.LoadList();
        // Colliders inside the skin model are switched off so only the container's box receives
        // hits.
        BoxCollider[] Box_S = temp.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < Box_S.Length; i++)
        {
            Box_S[i].gameObject.SetActive(false);
        }
        Prop prop = new Prop();
        prop.Obj = Temp;
        prop.Name = Role.Name;
        RoleList.Add(prop);
        // Dictionary.Add throws on a repeated role name, so role names must be unique.
        RoleInfo.Add(Role.Name, SR);
    }
    public void CreareMultiRole(Dictionary<string,Role> List)
    {
        foreach (var item in List.Values)
        {
            CreateSingleRole(item);
        }
    }
    public void ConnectProp()
    {
        // Links the list into a ring: with 3 roles, role 0 points down to 1 and up to 2, and role
        // 2 points down to 0. Index 0 keeps its position, and each later role is placed Dis below
        // the one before it, which was positioned in the previous iteration.
        for (int i=0;i<RoleList.Count;i++)
        {
            RoleList[i].Obj.GetComponent<SelectRole>().DownTar = RoleList[i==RoleList.Count-1? 0:i+1].Obj;
            RoleList[i].Obj.GetComponent<SelectRole>().UpTar = RoleList[i == 0 ? RoleList.Count - 1 : i-1].Obj;
            if (i!=0)
            {
            RoleList[i].Obj.GetComponent<SelectRole>().SetPos();
            }

        }
    }
    public void SetStart()
    {
        CreareMultiRole(MainScreenManager.MSM.RoleList);
        ConnectProp();
    }
    //点击皮肤按钮
    public void ClickSkin()
    {
        SoundManager.instance.Play("commonBtn");
        // CurrentRole has to be set before these buttons are used.
        CurrentRole.ClickSkin();
    }
    public void ClickWeapon()
    {
        SoundManager.instance.Play("commonBtn");
        CurrentRole.ClickWeapon();
    }
}
