/*
 * Builds one selectable preview per role key in ShopMain.SM.RoleList and records each in SList.
 * Each preview is a holder with SelectRole_S, showing the role's equipped skin prefab with the
 * equipped weapon parented under the skin's WeaponPos child. SetStart creates all previews and
 * then passes SList to ConnectProp. Each physics step runs MagPosY, then SlidePos.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GroupRole_S : Group_S
{
    public override void FixedUpdate()
    {
        MagPosY();
        SlidePos();
    }
    public void CreateSingleRole(string RoleName)
    {
        GameObject role = Instantiate(new GameObject(RoleName), transform);
        SelectRole_S slect = role.AddComponent<SelectRole_S>();
        role.layer = 11;
        ResetTransForm(role.transform);
        role.transform.localRotation = Quaternion.Euler(0, 90, 0);
        role.transform.localScale = Vector3.one * 2;

        // Both prefabs are looked up by the skin and weapon names stored in PlayerOwn, so the
        // preview shows what the player has equipped.
        GameObject RolePrb = CrossScene.RoleList[RoleName].SkinList[CrossScene.PlayerOwn[RoleName].CurrentSkin];
        GameObject WeaponPrb = CrossScene.RoleList[RoleName].WeaponList[CrossScene.PlayerOwn[RoleName].CurrentWeapon];
        GameObject Rooo = Instantiate(RolePrb, role.transform);
        slect.WeaponPos = Rooo.transform.GetComponentInChildren<WeaponPos>().gameObject;
        GameObject w = Instantiate(WeaponPrb, slect.WeaponPos.transform);
        ResetTransForm(w.transform);
        slect.Nufuc = Rooo.AddComponent<NullFunc>();

        ResetTransForm(Rooo.transform);
        slect.Name = RoleName;
        slect.Dis = Dis;
        slect.Group = this;
        slect.SetStart();

        // The skin's BoxColliders are switched off by deactivating their whole GameObjects.
        foreach (var item in Rooo.GetComponentsInChildren<BoxCollider>())
        {
            item.gameObject.SetActive(false);
        }
        Define.Prop temp = new Define.Prop();
        temp.Obj = role;
        temp.Name = RoleName;
        SList.Add(temp);
    }
    public void CreareMultiRole(Dictionary<string, Define.Role> List)
    {
        foreach (var item in List.Keys)
        {
            CreateSingleRole(item);
        }
    }
    public override void SetStart(string RoleName)
    {
        CreareMultiRole(ShopMain.SM.RoleList);
        ConnectProp<SelectRole_S>(SList);
    }
    public override void SlidePos()
    {
        if (SlideTR!=null)
        {
            SlideTime += Time.fixedDeltaTime;
            // MagY moves linearly from SlideStart to the negated local y of SlideTR. Example:
            // SlideStart 0, target y -4, SlideTime at half of SlideTimeLimit gives MagY 0 + 4 *
            // 0.5 = 2.
            MagY = SlideStart + (-SlideTR.localPosition.y - SlideStart) * SlideTime / SlideTimeLimit;
            // Clearing SlideTR ends the slide, so later steps skip this block.
            if (SlideTime > SlideTimeLimit)
            {
                SlideTR = null;
                SlideTime = 0;
            }
        }
    }
}
