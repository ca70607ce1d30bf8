/*
 * Role entry in the PVE selection list. Role data is read from CrossScene.RoleList and the
 * player's chosen skin and weapon from CrossScene.PlayerOwn, both keyed by Name. ActiveAll builds
 * the skin and weapon groups under PVEMainScreen.EMSM on first use and only toggles them
 * afterwards, while DisactiveAll hides them and clears the shared screen fields. When a
 * SelectSkin_E or SelectWeapon_E becomes selected, it updates PlayerOwn and calls the Switch
 * methods here, which rebuild the displayed models from those choices.
 */
using Define;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectRole_E : SelectProp_E
{
    /// <summary>
    /// Each access builds a fresh list from the role's dictionary, so adding or removing items in
    /// the result leaves CrossScene unchanged.
    /// </summary>
    public List<Prop> SkinList_Load
    {
        get
        {
            return GetList(CrossScene.RoleList[Name].SkinList);
        }
    }
    public List<Prop> WeaponList_Load
    {
        get
        {
            return GetList(CrossScene.RoleList[Name].WeaponList);
        }
    }
    public GameObject CurrentSkin;
    public GameObject CurrentWeapon;
    public GameObject SkinGroup,WeaponGroup;
    public SkinGroup_E SkinG;
    public WeaponGroup_E WeaponG;
    public GameObject WeaponPos;
    private void FixedUpdate()
    {
        // Wrapping is skipped while the entry is hidden.
        if (!isHiden)
            ResetPos(Group.UpLine);
    }
    public List<Prop> GetList(Dictionary<string,GameObject> dic)
    {
        var re = new List<Prop>();
        var prop = new Prop();
        // One Prop is made per key, in the dictionary's enumeration order.
        foreach (var i in dic.Keys)
        {
            prop = new Prop();
            prop.Name = i;
            prop.Obj = dic[i];
            re.Add(prop);
        }
        return re;
    }
    //切换武器
    public void SwitchWeapon()
    {
        // GetChild(0) throws if WeaponPos has no child, so a weapon must already be attached;
        // Destroy takes effect at the end of the frame.
        Destroy(WeaponPos.transform.GetChild(0).gameObject);
        var temp = Instantiate(CrossScene.RoleList[Name].WeaponList[CrossScene.PlayerOwn[Name].CurrentWeapon], WeaponPos.transform);
        ResetTransForm(temp.transform);
    }
    //切换带动画的武器
    public void SwitchSkinWeapon()
    {
        // Re-equips every skin preview in SkinG with the player's current weapon. The childCount
        // check lets an empty holder be filled without a destroy. SkinG must already exist.
        for (int i = 0; i < SkinG.List.Count; i++)
        {
            if (SkinG.List[i].Obj.GetComponent<SelectSkin_E>().WeaponPos.transform.childCount > 0)
                Destroy(SkinG.List[i].Obj.GetComponent<SelectSkin_E>().WeaponPos.transform.GetChild(0).gameObject);
            var temp = Instantiate(CrossScene.RoleList[Name].WeaponList[CrossScene.PlayerOwn[Name].CurrentWeapon], SkinG.List[i].Obj.GetComponent<SelectSkin_E>().WeaponPos.transform);
            ResetTransForm(temp.transform);
        }
    }
    //切换皮肤
    public void SwitchSkin()
    {
        // Replaces child 0, the displayed skin, with the player's current skin. Colliders inside
        // it are disabled, and its Animator is handed to the LookAtCam on the parent of
        // EMSM.CurrentBase.
        Destroy(transform.GetChild(0).gameObject);
        var temp = Instantiate(CrossScene.RoleList[Name].SkinList[CrossScene.PlayerOwn[Name].CurrentSkin], transform);
        BoxCollider[] Box_S = temp.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < Box_S.Length; i++)
        {
            Box_S[i].gameObject.SetActive(false);
        }
        PVEMainScreen.EMSM.CurrentBase.transform.parent.GetComponent<LookAtCam>().anima = temp.transform.GetComponentInChildren<Animator>();
        ResetTransForm(temp.transform);
        temp.transform.localPosition = new Vector3(0, 0.35f, -0.5f);
        temp.transform.localScale = Vector3.one * 3f;
        temp.transform.localRotation = Quaternion.Euler(0, 90, 0);
        temp.AddComponent<NullFunc>();
        // WeaponPos is looked up again because the old one was under the destroyed skin, and
        // SwitchWeapon later relies on it.
        WeaponPos = temp.transform.GetComponentInChildren<WeaponPos>().gameObject;
        var temp2 = Instantiate(CrossScene.RoleList[Name].WeaponList[CrossScene.PlayerOwn[Name].CurrentWeapon], WeaponPos.transform);
        ResetTransForm(temp2.transform);
    }
    //重置transform
    public void ResetTransForm(Transform tr)
    {
        tr.transform.localPosition = Vector3.zero;
        tr.transform.localRotation = Quaternion.identity;
        tr.transform.localScale = Vector3.one;
    }
    //创建皮肤组
    public void CreateSkinGroup()
    {
        SkinGroup = Instantiate(new GameObject(Name), PVEMainScreen.EMSM.SkinPos.transform);
        ResetTransForm(SkinGroup.transform);
        SkinG = SkinGroup.AddComponent<SkinGroup_E>();
        SkinG.Dis = 1.3f;
        // Role must be set because SelectSkin_E reads Group.Role.Name on every FixedUpdate.
        SkinG.Role = this;
        SkinG.SetStart(Name);
    }
    //创建武器组
    public void CreateWeaponGroup()
    {
        WeaponGroup = Instantiate(new GameObject(Name), PVEMainScreen.EMSM.WeaponPos.transform);
        ResetTransForm(WeaponGroup.transform);
        WeaponG = WeaponGroup.AddComponent<WeaponGroup_E>();
        WeaponG.Dis = 1.3f;
        WeaponG.Role = this;
        WeaponG.SetStart(Name);
    }
    //开启所有资源
    public void ActiveAll()
    {
        // First activation builds both groups and the intro text; later calls only reactivate the
        // groups created then.
        if (SkinGroup!=null)
        {
            SkinGroup.SetActive(true);
            WeaponGroup.SetActive(true);
        }
        else
        {
            CreateSkinGroup();
            CreateWeaponGroup();
            GetIntro();
        }
        // The EMSM selection boxes are pointed at this role's groups, and DisactiveAll sets them
        // back to null.
        PVEMainScreen.EMSM.Skinbox.Tar = SkinGroup;
        PVEMainScreen.EMSM.WeaponBox.Tar = WeaponGroup;
        PVEMainScreen.EMSM.Intro.text = Intro;
        PVEMainScreen.EMSM.IntroObj.SetActive(true);
    }
    //关闭所有资源
    public void DisactiveAll()
    {
        if (SkinGroup!=null)
        {
            SkinGroup.SetActive(false);
            WeaponGroup.SetActive(false);
        }
        PVEMainScreen.EMSM.Intro.text = string.Empty;
        PVEMainScreen.EMSM.IntroObj.SetActive(false);
        PVEMainScreen.EMSM.Skinbox.Tar = null;
        PVEMainScreen.EMSM.WeaponBox.Tar = null;
    }
    //测试
    public void LogRole()
    {
        Debug.Log("角色：" + Name + "皮肤：" + CrossScene.PlayerOwn[Name].CurrentSkin + "武器：" + CrossScene.PlayerOwn[Name].CurrentWeapon);
    }
    public void GetIntro()
    {
        Intro = ProcessIntro(Name);
    }
    /// <summary>
    /// Every line comes from translation keys built from the role name, such as RI_ plus the role
    /// plus _Name. The skill entries use the role name followed by 001. The three colour blocks
    /// follow the same layout as SelectProp.ProcessIntro.
    /// </summary>
    public string ProcessIntro(string Role)
    {
        string thisstring = "<color=#FFD700>" + LanguageText.GetTranslation("RI_" + Role + "_Name") + "</color>" + "\n\n" +
        "<color=#FFFFFF>" + LanguageText.GetTranslation("RI_" + Role + "_BackGround") + "\n" +
        LanguageText.GetTranslation("RI_Weapon") + "：" + LanguageText.GetTranslation("RI_" + Role + "_Weapon") + "\n" +
        LanguageText.GetTranslation("RI_Feature") + "：" + LanguageText.GetTranslation("RI_" + Role + "_Feature") + "</color>" + "\n\n" +
        "<color=#40E0D0>" + LanguageText.GetTranslation("SI_Skill") + "：" + LanguageText.GetTranslation("SI_" + Role + "001_Name") + "\n" +
        LanguageText.GetTranslation("SI_SkillCost") + "：" + LanguageText.GetTranslation("SI_" + Role + "001_Cost") + "\n" +
        LanguageText.GetTranslation("SI_" + Role + "001_Describe") + "</color>" + "\n";
        return thisstring;
    }
}
