/*
 * Drives one weapon entry in a WeaponGroup list, placing and scaling itself from its offset
 * against the group's MagY. When centred, it stores its name as the role's current weapon, in
 * CrossScene too, and swaps the weapon on the role and on every skin preview.
 */
using UnityEngine;
using System;

public class SelectWeapon : SelectProp{

    public WeaponGroup Group;
    public float SelectDis { get { return transform.localPosition.y + Group.MagY; } }
    void Start()
    {
        
    }
    void FixedUpdate()
    {
        ResetPos(SelectDis, Group.UpLine);
        ChangeScale(SelectDis,0.7f);
    }
    public override void GetIn1_2Pos(float SDis, float a)
    {
        transform.localScale = new Vector3(1f, 1f, 1f) * (1.5f - Math.Abs(SDis / Dis)) * a;
        // Unlike the role entry, the Dis-|SDis| offset goes on Z. The per-role offset stored in
        // CrossScene.WTR under "<role>_Pos" is added to it.
        transform.GetChild(0).localPosition = new Vector3(0f, ((Dis - Math.Abs(SDis)) * -0.13f), Dis - Math.Abs(SDis))+CrossScene.WTR[Group.Role.Name+"_Pos"];
        Box.center = new Vector3(0, 0.2f - ((Dis - Math.Abs(SDis)) * 0.13f), 0.3f);
    }
    /// <summary>
    /// Restores the rest layout outside the band: the given scale, X and Z zeroed, the model at its
    /// per-role offset and the box at its default centre.
    /// </summary>
    public override void GetOut1_2Pos(float a)
    {
        transform.localScale = Vector3.one * a;
        transform.localPosition = new Vector3(0, transform.localPosition.y, 0);
        transform.GetChild(0).localPosition =CrossScene.WTR[Group.Role.Name + "_Pos"];
        Box.center = new Vector3(0f, 0.2f,0.3f);
    }
    public override void GetIn1_35Pos()
    {
        // The name is set before SwitchWeapon and SwitchSkinWeapon, which both look the prefab up
        // by Role.CurrentWeapon. Reselecting the current weapon changes nothing.
        if (Group.Role.CurrentWeapon != gameObject)
        {
            Group.Role.CurrentWeapon = gameObject;
            Group.Role.Role.CurrentWeapon = this.Name;
            SetInfo();
            Group.Role.SwitchWeapon();
            Group.Role.SwitchSkinWeapon();
        }
    }
    public void SetInfo()
    {
        if (Group.Role.Group.isLeft)
        {
            CrossScene.Left.Weapon = Name;
        }
        else
        {
            CrossScene.Right.Weapon = Name;
        }
    }
}
