/*
 * The scrolling row of selectable roles, a GroupProp_E holding one Define.Prop per role. SetStart
 * is called from PVEMainScreen.SetStart and creates one object per RoleList entry from the
 * player's current skin and weapon. Each role goes into the row, or straight onto a base when its
 * name is already in a PVESocket slot, and is registered in List and in the screen's RoleDic
 * before ConnectProp links them. ResetPos pushes the row 5 units on z and relays the visible
 * roles, and FixedUpdate snaps z back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class RoleGroup_E : GroupProp_E
{
    public GameObject Intro;
    public RectTransform IntroRT;
    public SkinGroup_E SkinG;
    public WeaponGroup_E WeaponG;
    public Text IntroText;

    public float BackTime;
    /// <summary>
    /// Counts only visible roles. With 4 visible and Dis 2 the result is 4 × 2 / 2 + 0.1 = 4.1.
    /// </summary>
    public override float UpLine
    {
        get
        {
            int Num = 0;
            for (int i = 0; i < List.Count; i++)
            {
                if (!List[i].Obj.GetComponent<SelectRole_E>().isHiden)
                {
                    Num++;
                }
            }

            return ((Num) * Dis) / 2 + 0.1f;
        }
    }

    /// <summary>
    /// Any z offset returns to 0 once 0.04 s of fixed steps have accumulated.
    /// </summary>
    public override void FixedUpdate()
    {
        if (transform.localPosition.z != 0)
        {
            BackTime += Time.fixedDeltaTime;
            if (BackTime >= 0.04f)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
                BackTime = 0f;
            }
        }


    }

    /// <summary>
    /// A role named in a socket slot is parented under that base, given the base pose and its
    /// animator, and marked hidden. Every object inside the skin carrying a BoxCollider is
    /// deactivated, so only the wrapper's collider is hit. RoleDic.Add throws on a duplicate name.
    /// </summary>
    public void CreateSingleRole(string RoleName)
    {
        Transform parent = transform;
        for (int i = 0; i < 3; i++)
        {
            if (CrossScene.AllInfo.PVESocket[i] == RoleName)
            {
                parent = PVEMainScreen.EMSM.BC.BaseList[i].transform;
                break;
            }
        }

        GameObject temp = Instantiate(new GameObject(RoleName), parent);


        BoxCollider bc = temp.AddComponent<BoxCollider>();
        bc.size = new Vector3(1f, 1.5f, 1f);
        bc.center = new Vector3(0f, 0.8f, 0f);
        temp.layer = 11;
        SelectRole_E temptemp = temp.AddComponent<SelectRole_E>();
        ResetTransForm(temp.transform);


        GameObject skin = CrossScene.RoleList[RoleName].SkinList[CrossScene.PlayerOwn[RoleName].CurrentSkin];
        GameObject weapon = CrossScene.RoleList[RoleName].WeaponList[CrossScene.PlayerOwn[RoleName].CurrentWeapon];
        GameObject temp1 = Instantiate(skin, temp.transform);
        temp1.AddComponent<NullFunc>();


        BoxCollider[] BCS = temp1.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < BCS.Length; i++)
        {
            BCS[i].gameObject.SetActive(false);
        }

        temptemp.WeaponPos = temp1.GetComponentInChildren<WeaponPos>().gameObject;
        GameObject temp2 = Instantiate(weapon, temptemp.WeaponPos.transform);

        ResetTransForm(temp2.transform);
        ResetTransForm(temp1.transform);
        if (parent != transform)
        {
            PVEMainScreen.EMSM.BasePose(temp);
            parent.parent.GetComponent<LookAtCam>().anima = temp1.GetComponentInChildren<Animator>();
            temptemp.isHiden = true;
        }


        temp1.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);


        temptemp.Dis = Dis;
        temptemp.Group = this;
        temptemp.Name = RoleName;
        Define.Prop temppTemp = new Define.Prop();
        temppTemp.Obj = temp;
        temppTemp.Name = RoleName;
        List.Add(temppTemp);

        if (CrossScene.AllInfo.PVESocket[0] == RoleName)
        {
            temptemp.ActiveAll();
        }
        PVEMainScreen.EMSM.RoleDic.Add(RoleName, temptemp);
    }

    public void CreareMultiRole(Dictionary<string, Define.Role> List)
    {
        foreach (var item in List.Keys)
        {
            CreateSingleRole(item);
        }
    }
    /// <summary>
    /// ConnectProp runs only after every role is in List.
    /// </summary>
    public override void SetStart()
    {
        CreareMultiRole(PVEMainScreen.EMSM.RoleList);
        ConnectProp<SelectRole_E>();
    }

    /// <summary>
    /// Hidden roles, whether held or seated, keep their place, while each visible role is placed
    /// next to its visible Up neighbour.
    /// </summary>
    public void ResetPos()
    {
        transform.localPosition = new Vector3(0f, 0f, 5f);
        for (int i = 0; i < List.Count; i++)
        {
            SelectRole_E temp = List[i].Obj.GetComponent<SelectRole_E>();
            if (!temp.isHiden)
            {
                List[i].Obj.GetComponent<SelectRole_E>().SetPos();
            }
        }
    }

}
