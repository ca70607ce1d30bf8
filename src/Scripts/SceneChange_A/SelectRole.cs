/*
 * Drives one role entry in a vertical selection list. Each physics step it passes its combined
 * offset from the group to the inherited ResetPos and ChangeScale. Its overrides scale the model,
 * show the intro text and hide or show the skin and weapon buttons. When it becomes the centred
 * entry, it records itself as the group's CurrentRole and writes its choices into CrossScene.Left
 * or CrossScene.Right according to Group.isLeft. Skin and weapon sub-lists are built lazily on the
 * first click and rebuild the displayed model and weapon when a choice changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
public class SelectRole:SelectProp
{
    [HideInInspector]
    public RoleGroup Group;

    public List<Define.Prop> SkinList = new List<Define.Prop>();
    public List<Define.Prop> SkinList_Load = new List<Define.Prop>();
    public List<Define.Prop> WeaponList = new List<Define.Prop>();
    public List<Define.Prop> WeaponList_Load = new List<Define.Prop>();
    public Define.Role Role;
    public GameObject CurrentSkin;
    public GameObject CurrentWeapon;
    public GameObject WeaponPos;

    public GameObject SkinGroup;
    public GameObject WeaponGroup;
    public SkinGroup SkinG;
    public WeaponGroup WeaponG;
    public MPVPBtn Mpvpbtn;

    /// <summary>
    /// Sum of this entry's local Y and the group's local Y, so it is zero when the group's offset
    /// exactly cancels the entry's own.
    /// </summary>
    public float SelectDis { get { return transform.localPosition.y + Group.transform.localPosition.y; } }

    void Start()
    {
        GetIntro();
    }
    void FixedUpdate()
    {
        ResetPos(SelectDis, Group.UpLine);
        ChangeScale(SelectDis, 1f);
    }
    public override void GetIn1_2Pos(float SDis, float a)
    {
        // With Dis 2, the scale is 1.5*a at the centre and a when SDis is 1. The model's X offset
        // is Dis-|SDis|, which shrinks to 0 at distance Dis, with Y dropping 0.13 per unit of it.
        // Box.center follows the model. The animation stays paused in this band.
        transform.localScale = new Vector3(1f, 1f, 1f) * (1.5f - Math.Abs(SDis / Dis)) * a;
        transform.GetChild(0).localPosition = new Vector3(Dis - Math.Abs(SDis), ((Dis - Math.Abs(SDis)) * -0.13f), 0f);
        Box.center = new Vector3(0, 0.8f - ((Dis - Math.Abs(SDis)) * 0.13f), 0);
        if (GetComponentInChildren<Animator>().speed > 0)
        {
            GetComponentInChildren<Animator>().speed = 0f;
        }
    }
    public override void GetIn1_3Pos()
    {
        // The factor (Dis-3|SelectDis|)/Dis is 1 at the centre and 0 at a third of Dis; with Dis 3
        // and SelectDis 0.5 it is 0.5. It scales both buttons and the animation speed together.
        Group.Skinbtn.transform.localScale = Vector3.one * ((Dis - 3f * Math.Abs(SelectDis)) / Dis);
        Group.Weaponbtn.transform.localScale = Vector3.one * ((Dis - 3f * Math.Abs(SelectDis)) / Dis);
        GetComponentInChildren<Animator>().speed = 1f * ((Dis - 3f * Math.Abs(SelectDis)) / Dis);
        if (Group.IntroText.text != Intro)
        {
            Group.IntroText.text = Intro;
        }
        // The sign flips by which side of world X zero the group sits on. With an intro width of
        // 100, factor 1 gives 130-80 = 50 and factor 0 gives -80.
        Group.IntroRT.anchoredPosition = new Vector3(((Group).transform.position.x > 0 ? -1 : 1) * (Group.IntroRT.sizeDelta.x * 1.3f * ((Dis - 3f * Math.Abs(SelectDis)) / Dis) - Group.IntroRT.sizeDelta.x * 0.8f), 0, 0);
        if (Group.Skinbtn.activeInHierarchy)
        {
            Group.Skinbtn.SetActive(false);
            Group.Weaponbtn.SetActive(false);
        }
    }
    public override void GetIn1_35Pos()
    {
        if (!Group.Skinbtn.activeInHierarchy)
        {   
            Group.Skinbtn.SetActive(true);
            Group.Weaponbtn.SetActive(true);
        }
        // Runs only when the current role changes. It first closes the previous role's skin and
        // weapon groups, if they exist, then takes over and writes the cross-scene info.
        if (Group.CurrentRole!= this)
        {
            if (Group.CurrentRole!=null)
            {
                if (Group.CurrentRole.SkinG != null)
                {
                    Group.CurrentRole.SkinG.BGOut();
                }
                if (Group.CurrentRole.WeaponG!=null)
                {
                    Group.CurrentRole.WeaponG.BGOut();
                }
            }
            SoundManager.instance.Play("pickHero");
            Group.CurrentRole = this;
            SetInfo();
        }
    }
    /// <summary>
    /// Builds one Prop per dictionary key, in the dictionary's enumeration order, each referring to
    /// the stored GameObject.
    /// </summary>
    public List<Define.Prop> GetList(Dictionary<string,GameObject> dic)
    {
        List<Define.Prop> List = new List<Define.Prop>();
        Define.Prop tr;
        foreach (var key in dic.Keys)
        {
            tr = new Define.Prop();
            tr.Name = key;
            tr.Obj = dic[key];
            List.Add(tr);
        }
        return List;
    }
    public void LoadList()
    {
        SkinList_Load = GetList(Role.SkinList);
        WeaponList_Load = GetList(Role.WeaponList);
    }
    public void SwitchWeapon()  
    {
        SoundManager.instance.Play("weaponChange");
        // Requires WeaponPos to have at least one child. Destroy takes effect at the end of the
        // frame, so the old weapon still exists until then.
        Destroy(WeaponPos.transform.GetChild(0).gameObject);
        // The weapon prefab is looked up by the name stored in Role.CurrentWeapon.
        GameObject Obj = Instantiate(Role.WeaponList[Role.CurrentWeapon],WeaponPos.transform);
        ResetTransForm(Obj.transform);
    }
    public void SwitchSkinWeapon()
    {
        // Puts the current weapon on every skin preview in SkinList, first removing that preview's
        // existing weapon if it has one.
        for (int i = 0; i < SkinList.Count; i++)
        {
            if (SkinList[i].Obj.GetComponent<SelectSkin>().WeaponPos.transform.childCount >0)
            {
                  Destroy(SkinList[i].Obj.GetComponent<SelectSkin>().WeaponPos.transform.GetChild(0).gameObject);
            }       
               var Obj=Instantiate(Role.WeaponList[Role.CurrentWeapon], SkinList[i].Obj.GetComponent<SelectSkin>().WeaponPos.transform);
               ResetTransForm(Obj.transform);         
        }
    }
    public void CreateSkinGroup()
    {
        // The clone is parented under Group.SkinPos and reset to the parent's origin. The group's
        // Role back-reference is assigned before SetStart is called.
        SkinGroup = Instantiate(new GameObject(Role.Name), Group.SkinPos.transform);
        ResetTransForm(SkinGroup.transform);
        SkinG = SkinGroup.AddComponent<SkinGroup>();
        SkinG.Role = this;
        SkinG.SetStart();
    }
    public void CreateWeaponGroup()
    {
        WeaponGroup = Instantiate(new GameObject(Role.Name), Group.WeaponPos.transform);
        ResetTransForm(WeaponGroup.transform);
        WeaponG = WeaponGroup.AddComponent<WeaponGroup>();
        WeaponG.Role = this;
        WeaponG.SetStart();
    }
    public void SwitchSkin()
    {
        SoundManager.instance.Play("skinChange");
        // Replaces child 0 with the prefab for Role.CurrentSkin, so the role's skin name must
        // already be updated. WeaponPos is then re-pointed to the new model, and the current
        // weapon is attached there.
        Destroy(transform.GetChild(0).gameObject);
        GameObject Obj= Instantiate(Role.SkinList[Role.CurrentSkin],this.transform);
        // Every object in the new model that carries an active BoxCollider is deactivated.
        foreach (var item in Obj.GetComponentsInChildren<BoxCollider>())
        {
            item.gameObject.SetActive(false);
        }
        ResetTransForm(Obj.transform);
        Obj.transform.localPosition=new Vector3(((Group).transform.position.x > 0?-1:1) * (Group.IntroRT.sizeDelta.x* 1.3f * ((Dis - 3f * Math.Abs(SelectDis)) / Dis) - Group.IntroRT.sizeDelta.x * 0.8f),0,0) ;
        Obj.AddComponent<NullFunc>();
        this.WeaponPos = Obj.transform.GetComponentInChildren<WeaponPos>().gameObject;
        GameObject tr = Instantiate(Role.WeaponList[Role.CurrentWeapon], Vector3.zero, Quaternion.identity, WeaponPos.transform);
        ResetTransForm(tr.transform); 

    }
    public void GetIntro()
    {
        Intro = ProcessIntro(Role.Name);
    }
    public override string ProcessIntro (string Role)
    {
        // Builds rich text from translation keys derived from the role name: a role "X" reads
        // "RI_X_Name", "RI_X_BackGround" and so on, plus the first skill's "SI_X_001_*" keys, in
        // three coloured blocks.
        string text = "<size=50><color=#FFD700>"+LanguageText.GetTranslation("RI_" + Role + "_Name")
            + "</color></size>\n\n" + "<color=#FFFFFF>" + LanguageText.GetTranslation("RI_" + Role + "_BackGround")
            + "\n" + LanguageText.GetTranslation("RI_Weapon") + "：" + LanguageText.GetTranslation("RI_" + Role + "_Weapon")
            + "\n" + LanguageText.GetTranslation("RI_Feature") + "：" + LanguageText.GetTranslation("RI_" + Role + "_Feature")
            +"</color>\n\n<color=#40E0D0>" 
            + LanguageText.GetTranslation("SI_Skill") + "：" + LanguageText.GetTranslation("SI_" + Role + "_001_Name")
            + "\n" + LanguageText.GetTranslation("SI_SkillCost") + "：" + LanguageText.GetTranslation("SI_" + Role + "_001_Cost")
            + "\n" + LanguageText.GetTranslation("SI_" + Role + "_001_Describe") 
            + "</color>\n";
        return text;
    }
    public void ClickSkin()
    {
        if (SkinG!=null)
        {
            if (SkinG.isIn)
            {
                SkinG.BGOut();
            }
            else
            {
                SkinG.BGIn();
            }
        }
        else
        {
            // On the first click the group is created, then BGOut and BGIn are called in that
            // order.
            CreateSkinGroup();
            SkinG.BGOut();
            SkinG.BGIn();
        }
    }
    public void ClickWeapon()
    {
        if (WeaponG != null)
        {
            if (WeaponG.isIn)
            {
                WeaponG.BGOut();
            }
            else
            {
                WeaponG.BGIn();
            }
        }
        else
        {
            CreateWeaponGroup();
            WeaponG.BGOut();
            WeaponG.BGIn();
        }
    }
    public void SetInfo()
    { 
        // CrossScene holds separate Left and Right selections, and this group's isLeft picks which
        // one to write.
        if (Group.isLeft)
        {
            CrossScene.Left.Role = Role.Name;
            CrossScene.Left.Skin = Role.CurrentSkin;
            CrossScene.Left.Weapon = Role.CurrentWeapon;
        }
        else
        {
            CrossScene.Right.Role = Role.Name;
            CrossScene.Right.Skin = Role.CurrentSkin;
            CrossScene.Right.Weapon = Role.CurrentWeapon;
        }
    }
}
