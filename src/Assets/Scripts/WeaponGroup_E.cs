/*
 * Builds one selectable entry per weapon key of a role and links them into a ring like
 * SkinGroup_E, with Init holding the player's current weapon name before SetInit runs. Each weapon
 * model is posed by per-role entries in CrossScene.WTR.
 */
using System.Collections.Generic;
using UnityEngine;
using Define;

public class WeaponGroup_E : GroupProp_E
{
    public void CreateWeapon(string Name)
    {
        Init = CrossScene.PlayerOwn[Name].CurrentWeapon;
        Role role = CrossScene.RoleList[Name];
        foreach (var item in role.WeaponList.Keys)
        {
            var temp = Instantiate(new GameObject(item), transform);
            ResetTransForm(temp.transform);
            temp.transform.localScale = Vector3.one * 0.8f;
            var Box = temp.AddComponent<BoxCollider>();
            // Only the centre is offset; the box keeps its default size.
            Box.center = new Vector3(0.2f, 0.2f, 0);
            temp.layer = 11;
            var weapons = Instantiate(role.WeaponList[item], temp.transform);
            var otemp = temp.AddComponent<SelectWeapon_E>();
            weapons.AddComponent<NullFunc>();
            SetTransForm(Name, weapons.transform);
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
        CreateWeapon(Name);
        ConnectProp<SelectWeapon_E>();
        SetInit();
    }
    public void SetTransForm(string Role,Transform tr)
    {
        // The WTR keys are the role name plus _Pos, _Rot and _Sca, and the rotation entry is read
        // as Euler angles.
        tr.transform.localPosition = CrossScene.WTR[Role+"_Pos"];
        tr.transform.localRotation = Quaternion.Euler(CrossScene.WTR[Role + "_Rot"]);
        tr.transform.localScale = CrossScene.WTR[Role + "_Sca"];
    }
}
