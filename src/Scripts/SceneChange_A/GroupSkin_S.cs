/*
 * Builds a row of selectable entries, one per skin prefab of a role, and records each in SList.
 * Start passes Role.Name to SetStart, which creates the entries, connects them with ConnectProp,
 * and then calls SetInit, with Init already set to the equipped skin's name. Each entry is a
 * holder with SelectSkin_S and a BoxCollider on layer 11. Inside it sits the skin prefab on layer
 * 13, carrying the role's equipped weapon. Each entry's price comes from the Shop JSON table.
 * FixedUpdate runs MagPosX, then SlidePos.
 */
using System.Collections.Generic;
using UnityEngine;
public class GroupSkin_S:Group_S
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
    public void CreateSkin(string RoleName)
    {
        // Init is set before any entry exists, so SetInit runs later against the finished list.
        Init = CrossScene.PlayerOwn[RoleName].CurrentSkin;
        Dictionary<string, GameObject> List = CrossScene.RoleList[RoleName].SkinList;
        foreach (var key in List.Keys )
        {
            GameObject skin = Instantiate(new GameObject(key),transform);
            ResetTransForm(skin.transform);
            skin.transform.localRotation = Quaternion.Euler(0, 90, 0);
            GameObject Prb = Instantiate(List[key], skin.transform);
            SelectSkin_S sslct = skin.AddComponent<SelectSkin_S>();
            sslct.Box = skin.AddComponent<BoxCollider>();
            sslct.Box.size = new Vector3(1, 1.25f, 1);
            sslct.Box.center = new Vector3(0, 0.8f, 0);
            skin.layer = 11;
            Prb.AddComponent<NullFunc>();
            foreach (var tr in Prb.GetComponentsInChildren<Transform>())
            {
                tr.gameObject.layer = 13;
            }

            // This search runs after the skin prefab is instantiated, because WeaponPos comes from
            // the prefab.
            sslct.WeaponPos = sslct.transform.GetComponentInChildren<WeaponPos>().gameObject;
            GameObject tr1 = Instantiate(CrossScene.RoleList[RoleName].WeaponList[CrossScene.PlayerOwn[RoleName].CurrentWeapon], sslct.WeaponPos.transform);
            ResetTransForm(tr1.transform);
            ResetTransForm(Prb.transform);
            foreach (var item in Prb.GetComponentsInChildren<BoxCollider>())
            {
                item.gameObject.SetActive(false);
            }
            sslct.Name = key;
            sslct.Dis = Dis;
            sslct.Group = this;
            // The skin named Default is priced from the role's own Shop row, Role_<role>. Any
            // other skin uses Skin_<role>_<skin>, so role A with skin Red reads Skin_A_Red.
            // int.Parse throws if the Coin value is not an integer.
            if (sslct.Name == "Default")
            {
                sslct.Price = int.Parse(Define.Json.GetValue("Shop", "ID", "Role_"+RoleName, "Coin"));
            }
            else
            {
                sslct.Price =int.Parse(Define.Json.GetValue("Shop","ID","Skin_" + RoleName + "_" + sslct.Name,"Coin")); 
            }
            // For role A and skin Red this gives SK_A_Red_Intro.
            sslct.Intro = "SK_" + RoleName + "_" + sslct.Name + "_Intro";

            Define.Prop temp = new Define.Prop();
            temp.Obj = skin;
            temp.Name = key;
            SList.Add(temp);
        }
    }
    public override void SetStart(string RoleName)
    {
        CreateSkin(RoleName);
        ConnectProp<SelectSkin_S>(SList);
        SetInit();
    }
}
