/*
 * Weapon preview in a role's weapon ring, scaled like the skin previews; when it comes within Dis
 * / 3 of the selection point it becomes the role's current weapon.
 */
using System;
using UnityEngine;

public class SelectWeapon_E : SelectProp_E
{
    void Start()
    {

    }
    private void FixedUpdate()
    {
        ResetPos(Group.UpLine);
        ChangeScale();
    }
    //改变大小主要是角度问题没办法平滑解决所以只能这么干了
    public void ChangeScale()
    {
        if (Math.Abs(SelectDis) < Dis / 2)
        {
            transform.localScale = Vector3.one * (1.5f - Math.Abs(SelectDis / Dis))*0.7f;
            // The per-role WTR offset is added in both branches so the child keeps the position
            // that WeaponGroup_E.SetTransForm gave it.
            transform.GetChild(0).localPosition = new Vector3(0, (Dis - Math.Abs(SelectDis)) * -0.07f, Math.Abs(SelectDis) - Dis) + CrossScene.WTR[Group.Role.Name + "_Pos"];
        }
        else
        {
            transform.localScale = Vector3.one * 0.7f;
            transform.localPosition = new Vector3(transform.localPosition.x, 0, 0);
            transform.GetChild(0).localPosition = CrossScene.WTR[Group.Role.Name + "_Pos"];
        }
        // Selection stores the weapon name in PlayerOwn first, then refreshes the displayed role's
        // weapon and the weapon held by every skin preview, since both read PlayerOwn.
        if (Math.Abs(SelectDis) < Dis / 3 && CrossScene.PlayerOwn[Group.Role.Name].CurrentWeapon != Name)
        {
            SoundManager.instance.Play("weaponChange");
            Group.Role.CurrentWeapon = gameObject;
            CrossScene.PlayerOwn[Group.Role.Name].CurrentWeapon = Name;
            Group.Role.SwitchWeapon();
            Group.Role.SwitchSkinWeapon();
            PVEMainScreen.EMSM.SetBaseRole(Group.Role);
        }
    }
}
