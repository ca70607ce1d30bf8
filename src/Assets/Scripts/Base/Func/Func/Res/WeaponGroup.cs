// Missing from the first commit: the weapon carousel of one role on the local pick screen (the weapon twin of SkinGroup).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// WeaponList is the SelectRole's own list, so filling it here also changes Role.WeaponList.
/// </summary>
public class WeaponGroup : GroupProp
{
    public List<Define.Prop> WeaponList
    {
        get
        {
            return Role.WeaponList;
        }
    }

    public float UpLine
    {
        get
        {
            // Half the carousel length plus a margin. For example, 4 weapons with Dis 0.5 give 4 *
            // 0.5 / 2 + 0.1 = 1.1.
            return WeaponList.Count * Dis / 2.0F + 0.1F;
        }
    }

    public SelectRole Role;

    public RoleGroup Rolegroup
    {
        get
        {
            return Role.Group;
        }
    }

    void FixedUpdate()
    {
        MagPos();
        SlidePos();
    }

    public void CreateWeapon(List<Define.Prop> List)
    {
        for (int i = 0; i < List.Count; i++)
        {
            // Each weapon gets a holder named after it. The holder carries the SelectWeapon and
            // its collider, and the model is placed under it.
            GameObject X = Instantiate(new GameObject(List[i].Name), this.transform);
            ResetTransForm(X.transform);

            GameObject WeaponModel = Instantiate(List[i].Obj, X.transform);

            SelectWeapon WeaponBTS = X.AddComponent<SelectWeapon>();
            WeaponBTS.Box = X.AddComponent<BoxCollider>();
            WeaponBTS.Box.center = new Vector3(0.0F, 0.2F, 0.3F);
            X.layer = 11;

            WeaponModel.AddComponent<NullFunc>();

            // The model's position, rotation and scale are looked up in CrossScene.WTR by role
            // name. Each role therefore needs its _Pos, _Rot and _Sca entries.
            WeaponModel.transform.localPosition = CrossScene.WTR[Role.Role.Name + "_Pos"];
            WeaponModel.transform.localRotation = Quaternion.Euler(CrossScene.WTR[Role.Role.Name + "_Rot"]);
            WeaponModel.transform.localScale = CrossScene.WTR[Role.Role.Name + "_Sca"];

            WeaponBTS.Name = List[i].Name;

            WeaponBTS.Dis = Dis;
            WeaponBTS.Group = this;

            Define.Prop PR = new Define.Prop();

            PR.Obj = X;
            PR.Name = List[i].Name;
            // The list records the holder, not the prefab from List, so later SetActive calls show
            // and hide the whole holder with its collider.
            WeaponList.Add(PR);
        }
    }

    public void ConnectProp()
    {
        ConnectProp<SelectWeapon>(WeaponList);
        SetInit(WeaponList);
    }

    public void ActiveWeapon()
    {
        // Weapons are built only on the first activation, when WeaponList is empty. Later calls
        // just show the existing holders.
        if (WeaponList.Count == 0)
        {
            CreateWeapon(Role.WeaponList_Load);
            ConnectProp();
        }
        else
        {
            for (int i = 0; i < WeaponList.Count; i++)
            {
                WeaponList[i].Obj.SetActive(true);
            }
        }
    }

    public void DisactiveWeapon()
    {
        for (int i = 0; i < WeaponList.Count; i++)
        {
            WeaponList[i].Obj.SetActive(false);
        }
    }

    public void SetStart()
    {
        ConnectProp();
    }

    public void BGIn()
    {
        isIn = true;

        // Entering first closes the same role's skin carousel, if it has one.
        if (Role.SkinG != null)
        {
            Role.SkinG.BGOut();
        }

        Role.Group.BackGround.SetActive(true);

        ActiveWeapon();

        Rolegroup.Intro.SetActive(false);

        Role.Group.WeaponBox.enabled = true;

        Role.Group.WeaponBTS.Tar = gameObject;
    }

    public void BGOut()
    {
        isIn = false;

        Role.Group.BackGround.SetActive(false);

        DisactiveWeapon();

        Rolegroup.Intro.SetActive(true);

        // The role group's weapon collider is enabled only while this carousel is in.
        Role.Group.WeaponBox.enabled = false;
    }
}
