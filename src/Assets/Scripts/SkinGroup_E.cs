/*
 * Builds one selectable entry per skin key of a role. Each entry is a wrapper with a clickable
 * BoxCollider holding the skin model and the player's current weapon. SetStart needs its order:
 * the entries are created, linked into a ring by ConnectProp<SelectSkin_E>, and then SetInit runs
 * with Init already holding the player's current skin name.
 */
using System.Collections.Generic;
using UnityEngine;
using Define;

public class SkinGroup_E : GroupProp_E
{
    public void CreateSkin(string Name)
    {
        Init = CrossScene.PlayerOwn[Name].CurrentSkin;
        Role role = CrossScene.RoleList[Name];
        foreach (var item in role.SkinList.Keys)
        {
            var temp = Instantiate(new GameObject(item), transform);
            ResetTransForm(temp.transform);
            temp.transform.localScale = Vector3.one*0.8f;
            var Box = temp.AddComponent<BoxCollider>();
            Box.center = new Vector3(0, 0.5f, 0);
            Box.size = new Vector3(1, 1.5f, 1);
            temp.layer = 11;
            var skins = Instantiate(role.SkinList[item], temp.transform);
            // Colliders inside the skin model are disabled so only the wrapper's box receives
            // hits.
            BoxCollider[] Box_S = skins.GetComponentsInChildren<BoxCollider>();
            for (int i = 0; i < Box_S.Length; i++)
            {
                Box_S[i].gameObject.SetActive(false);
            }
            var otemp = temp.AddComponent<SelectSkin_E>();

            skins.AddComponent<NullFunc>();
            // The skin prefab must contain a WeaponPos, otherwise reading gameObject from the null
            // result throws.
            otemp.WeaponPos = otemp.GetComponentInChildren<WeaponPos>().gameObject;
            var weapons = Instantiate(role.WeaponList[CrossScene.PlayerOwn[Name].CurrentWeapon], otemp.WeaponPos.transform);
            ResetTransForm(weapons.transform);

            ResetTransForm(skins.transform);
            // This is the same 90 degree turn around Y that SwitchSkin gives the displayed model.
            skins.transform.localRotation = Quaternion.Euler(0, 90, 0);
            otemp.Name = item;
            otemp.Dis = Dis;
            otemp.Group = this;
            Prop prop = new Prop();
            prop.Obj = temp;
            prop.Name = item;
            List.Add(prop);
        }
    }
    public void SetStart(string Name)
    {
        CreateSkin(Name);
        ConnectProp<SelectSkin_E>();
        SetInit();
    }
}
