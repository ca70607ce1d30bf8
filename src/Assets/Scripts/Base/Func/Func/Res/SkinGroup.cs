/*
 * Builds and shows a ring of selectable skin models for the role in Role, and switches that skin
 * view on and off. The skin list is Role's own SkinList, so skins made here are stored on the
 * role. BGIn calls ActiveSkin, which creates the skins from Role.SkinList_Load the first time and
 * only re-enables them after that. ConnectProp then links each skin to its neighbours. FixedUpdate
 * runs MagPos and SlidePos every physics step.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinGroup : GroupProp
{
    public List<Define.Prop> SkinList
    {
        get
        {
            return Role.SkinList;
        }
    }

    public float UpLine
    {
        get
        {
            // Half the stacked height of the skins plus a small margin, e.g. 4 skins with Dis 1.5
            // gives 4 * 1.5 / 2 + 0.1 = 3.1.
            return SkinList.Count * Dis / 2.0F + 0.1F;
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
    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        MagPos();
        SlidePos();
    }



    public void CreateSkin(List<Define.Prop> List)
    {
        for (int i = 0; i < List.Count; i++)
        {
            // Each skin gets a container object under this group; the model, collider and
            // SelectSkin all hang off it.
            GameObject X = Instantiate(new GameObject(List[i].Name), this.transform);
            ResetTransForm(X.transform);

            GameObject RoleModel = Instantiate(List[i].Obj, X.transform);

            SelectSkin SkinBTS = X.AddComponent<SelectSkin>();
            SkinBTS.Box = X.AddComponent<BoxCollider>();
            SkinBTS.Box.size = new Vector3(1.0F, 1.25F, 1.0F);
            SkinBTS.Box.center = new Vector3(0.0F, 0.8F, 0.0F);
            X.layer = 11;

            RoleModel.AddComponent<NullFunc>();

            // GetComponentInChildren searches the model just placed under X, so each skin prefab
            // must contain a WeaponPos or this line throws.
            SkinBTS.WeaponPos = SkinBTS.GetComponentInChildren<WeaponPos>().gameObject;

            // The skin preview carries the weapon the role currently has selected, placed at the
            // model's WeaponPos.
            GameObject SkinWeapon = Instantiate(Role.Role.WeaponList[Role.Role.CurrentWeapon], SkinBTS.WeaponPos.transform);
            ResetTransForm(SkinWeapon.transform);

            ResetTransForm(RoleModel.transform);

            BoxCollider[] Boxs = RoleModel.GetComponentsInChildren<BoxCollider>();

            // Turns off every model child that has its own BoxCollider, so clicks land only on the
            // container's collider.
            for (int q = 0; q < Boxs.Length; q++)
            {
                Boxs[q].gameObject.SetActive(false);
            }


            SkinBTS.Name = List[i].Name;

            SkinBTS.Dis = Dis;
            SkinBTS.Group = this;

            Define.Prop PR = new Define.Prop();

            // The stored entry points at the new container, not at the source prefab from the
            // input list.
            PR.Obj = X;
            PR.Name = List[i].Name;
            SkinList.Add(PR);
        }
    }

    public void ConnectProp()
    {
        for (int i = 0; i < SkinList.Count; i++)
        {

            // Neighbours wrap around into a ring: with 3 skins, skin 0 gets Down = 1 and Up = 2,
            // and skin 2 gets Down = 0 and Up = 1; a single skin points at itself both ways.
            SkinList[i].Obj.GetComponent<SelectSkin>().DownTar = SkinList[i == SkinList.Count - 1 ? 0 : i + 1].Obj;
            SkinList[i].Obj.GetComponent<SelectSkin>().UpTar = SkinList[i == 0 ? SkinList.Count - 1 : i - 1].Obj;

            // The first skin keeps its place; every later one is positioned by SetPos.
            if (i != 0)
            {
                SkinList[i].Obj.GetComponent<SelectSkin>().SetPos();
            }
        }

        SetInit(SkinList);
    }

    public void ActiveSkin()
    {
        // An empty list means the skins were never built, so build them now and link them.
        if (SkinList.Count == 0)
        {
            CreateSkin(Role.SkinList_Load);
            ConnectProp();
        }
        else
        {
            for (int i = 0; i < SkinList.Count; i++)
            {
                SkinList[i].Obj.SetActive(true);
            }
        }
    }

    public void DisactiveSkin()
    {
        for (int i = 0; i < SkinList.Count; i++)
        {
            SkinList[i].Obj.SetActive(false);
        }
    }

    public void SetStart()
    {
        ConnectProp();
    }

    public void BGIn()
    {
        isIn = true;

        // The weapon view is closed before the skin view opens.
        if (Role.WeaponG != null)
        {
            Role.WeaponG.BGOut();
        }

        Role.Group.BackGround.SetActive(true);

        ActiveSkin();

        Rolegroup.Intro.SetActive(false);

        Role.Group.SkinBox.enabled = true;

        Role.Group.SkinBTS.Tar = gameObject;
    }

    public void BGOut()
    {
        isIn = false;

        Role.Group.BackGround.SetActive(false);

        DisactiveSkin();

        Rolegroup.Intro.SetActive(true);

        Role.Group.SkinBox.enabled = false;
    }
}
