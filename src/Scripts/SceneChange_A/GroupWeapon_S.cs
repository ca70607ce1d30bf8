/*
 * Builds a row of selectable weapon entries for the current role, in the same way as the skin row,
 * and records each in SList. Each weapon prefab sits on layer 14 and is posed by per-role values
 * from CrossScene.WTR. Start calls SetStart, which creates the entries, connects them with
 * ConnectProp, and then calls SetInit, with Init set to the equipped weapon's name. ActiveWeapon
 * and DisactiveWeapon show or hide the row, and ActiveWeapon builds the row first if SList is
 * still empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupWeapon_S : Group_S
{
    void Start()
    {
        SetStart(Role.Name);
    }
    public override void FixedUpdate()
    {
        MagPosX();
        SlidePos();
    }
    public void CreateWeapon(string RoleName)
    { 
        Init = CrossScene.PlayerOwn[RoleName].CurrentWeapon;
        Dictionary<string,GameObject> List = CrossScene.RoleList[RoleName].WeaponList;
        foreach (var key in List.Keys)
        {
            GameObject skin = Instantiate(new GameObject(key), transform);
            ResetTransForm(skin.transform);
            GameObject Prb = Instantiate(List[key], skin.transform);
            SelectWeapon_S sslct = skin.AddComponent<SelectWeapon_S>();      
            sslct.Box = skin.AddComponent<BoxCollider>();
            sslct.Box.center = new Vector3(0f, 0f, 0f);
            sslct.Box.size = Vector3.one * 1.5f;
            skin.layer = 11;
            Prb.AddComponent<NullFunc>();
            foreach (var tr in Prb.GetComponentsInChildren<Transform>())
            {
                tr.gameObject.layer = 14;
            }
            // The pose is read from WTR keys <role>_Pos, <role>_Rot and <role>_Sca; role A uses
            // A_Pos, A_Rot and A_Sca.
            SetTransForm(RoleName, Prb.transform);
            sslct.Name = key;
            sslct.Dis = Dis;
            sslct.Group = this;
            // The Default weapon reuses the role's Role_<role> price. Other weapons read
            // Weapon_<role>_<weapon>, such as Weapon_A_Axe.
            if (sslct.Name == "Default")
            {
                sslct.Price = int.Parse(Define.Json.GetValue("Shop", "ID", "Role_" + RoleName, "Coin"));
            }
            else
            {
                sslct.Price = int.Parse(Define.Json.GetValue("Shop", "ID", "Weapon_" + RoleName + "_" + sslct.Name, "Coin"));
            }
            sslct.Intro = "WI_" + RoleName + "_" + sslct.Name + "_Intro";
            Define.Prop temp = new Define.Prop();
            temp.Obj = skin;
            temp.Name = key;
            SList.Add(temp);
        }

    }
    public void ActiveWeapon()
    {
        // An empty SList means the row was never built, so it is created and connected instead of
        // just shown. This path does not call SetInit.
        if (SList.Count == 0)
        {
            CreateWeapon(Role.Name);
            ConnectProp<SelectWeapon_S>(SList);
        }
        else
        {
            for (var i = 0; i < SList.Count; i++)
            {
                SList[i].Obj.SetActive(true);
            }
        }
    }
    public void DisactiveWeapon()
    {
        for (int i = 0; i < SList.Count; i++)
        {
            SList[i].Obj.SetActive(false);
        }
    }
    public override void SetStart(string RoleName)
    {
        CreateWeapon(Role.Name);
        ConnectProp<SelectWeapon_S>(SList);
        SetInit();
    }
    public void SetTransForm(string Role,Transform tr)
    {
        tr.transform.localPosition = CrossScene.WTR[Role+"_Pos"];
        // The _Rot entry is treated as Euler angles in degrees.
        tr.transform.localRotation = Quaternion.Euler(CrossScene.WTR[Role + "_Rot"]);
        tr.transform.localScale = CrossScene.WTR[Role + "_Sca"];
    }
}
