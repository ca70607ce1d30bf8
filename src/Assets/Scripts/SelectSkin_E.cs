/*
 * Skin preview in a role's skin ring. Each FixedUpdate wraps it past Group.UpLine and rescales it,
 * and when it comes close enough to the selection point it becomes the role's current skin.
 */
using System;
using UnityEngine;

public class SelectSkin_E : SelectProp_E
{
    public GameObject WeaponPos;
    private void FixedUpdate()
    {
        ResetPos(Group.UpLine);
        ChangeScale();
    }
    //改变大小主要是角度问题没办法平滑解决所以只能这么干了
    public void ChangeScale()
    {
        // Scale falls from 1.05 at the centre to 0.7 at Dis / 2: with Dis 1.3 and SelectDis 0.3,
        // (1.5 - 0.231) * 0.7 ≈ 0.89. The model is also pushed back along z by Dis - |SelectDis|.
        if (Math.Abs(SelectDis)<Dis/2)
        {
            transform.localScale = new Vector3(1,1,1) * (1.5f-Math.Abs(SelectDis/Dis))*0.7f;
            transform.GetChild(0).localPosition = new Vector3(0, (Dis - Math.Abs(SelectDis)) * -0.07f, Math.Abs(SelectDis) - Dis);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1)*0.7f;
            transform.localPosition = new Vector3(transform.localPosition.x, 0, 0);
            transform.GetChild(0).localPosition = new Vector3(0,0,0);
        }
        // Comparing with PlayerOwn keeps the switch from repeating every tick. PlayerOwn is
        // updated before SwitchSkin because SwitchSkin reads the skin name from it.
        if (Math.Abs(SelectDis)<Dis/3&&CrossScene.PlayerOwn[Group.Role.Name].CurrentSkin!=Name)
        {
            SoundManager.instance.Play("skinChange");
            Group.Role.CurrentSkin = gameObject;
            CrossScene.PlayerOwn[Group.Role.Name].CurrentSkin = Name;
            Group.Role.SwitchSkin();
            PVEMainScreen.EMSM.SetBaseRole(Group.Role);
        }
    }
}
