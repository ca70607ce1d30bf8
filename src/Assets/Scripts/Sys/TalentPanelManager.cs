/*
 * Drives a talent shop panel for the role selected in ShopMain.SM. Start publishes the instance in
 * TPM and indexes the ImgList sprites by name into ImgDic. Active refills the list icons, the main
 * and vice socket icons and the page buttons from CrossScene.PlayerOwn. The upgrade, reset and
 * vice-page unlock clicks go ahead only when GoldCoin covers the price; they then fill
 * ShopMain.SM.PW with a purchase ID and role and open it. Page switches and equips are sent
 * through UploadData coroutines, and MainSelect's active state tells which page is shown.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TalentPanelManager : MonoBehaviour {

    [HideInInspector]
    public static TalentPanelManager TPM;

    [HideInInspector]
    public GameObject Panel;

    [HideInInspector]
    public List<TalentIcon> TalentList;

    [HideInInspector]
    public GameObject SelectedPanel;

    [HideInInspector]
    public TalentIcon Selected;

    [HideInInspector]
    public Text SelectedName;

    [HideInInspector]
    public Text SelectedIntro;

    [HideInInspector]
    public GameObject UpGradeBtn;

    [HideInInspector]
    public Text UpGradeText;

    [HideInInspector]
    public List<TalentIcon> MainTalent;

    [HideInInspector]
    public List<TalentIcon> ViceTalent;

    [HideInInspector]
    public GameObject MainPageBtn;

    [HideInInspector]
    public GameObject VicePageBtn;

    [HideInInspector]
    public GameObject MainSelect;

    [HideInInspector]
    public GameObject ViceSelect;

    [HideInInspector]
    public GameObject MainReset;

    [HideInInspector]
    public GameObject ViceReset;

    [HideInInspector]
    public GameObject VicePageLock;

    

    /// <summary>
    /// Holds the role name captured by Active.
    /// </summary>
    public string CurrentRole_;

    [HideInInspector]
    public TalentIcon EquipingT;

    public TalentSelect TalentSelectState;

    /// <summary>
    /// Reads the live role from ShopMain.SM each time, so it can differ from CurrentRole_ if the
    /// shop selection changes after Active.
    /// </summary>
    public string CurrentRole
    {
        get
        {
            return ShopMain.SM.CurrentRole.Name;
        }
    }

    public enum TalentSelect
    {
        Idle,
        Equiping
    }

    [HideInInspector]
    public List<Sprite> ImgList;

    public Dictionary<string, Sprite> ImgDic = new Dictionary<string, Sprite>();
    // Use this for initialization
    void Start () {
        TPM = this;

        for (int i = 0; i < ImgList.Count; i++)
        {
            // Dictionary.Add throws if two sprites share a name.
            ImgDic.Add(ImgList[i].name, ImgList[i]);
        }
    }
	
	void FixedUpdate () {
		
	}

    public void Active()
    {
        CurrentRole_ = CurrentRole;
        TalentSelectState = TalentSelect.Idle;

        // Key order pairs with TalentList by index, so the role needs at least as many talent keys
        // as there are icons or indexing throws.
        List<string> TalentNameRef = new List<string> (CrossScene.PlayerOwn[CurrentRole].TalentList.Keys);

        for (int i = 0; i < TalentList.Count; i++)
        {
            TalentList[i].IdleIcon(TalentNameRef[i]);
        }

        SelectedPanel.SetActive(false);

        // Restores the page last shown for this role; PageActive also writes isActive back to both
        // pages.
        PageActive(CrossScene.PlayerOwn[CurrentRole].MainTPage.isActive);



        VicePageLock.SetActive(CrossScene.PlayerOwn[CurrentRole].ViceTPage.isLock);


        for (int i = 0; i < MainTalent.Count; i++)
        {
            // A null socket ID marks an empty slot.
            if (CrossScene.PlayerOwn[CurrentRole].MainTPage.Sockets[i].ID != null)
            {
                MainTalent[i].SocketIdle(CrossScene.PlayerOwn[CurrentRole].MainTPage.Sockets[i].ID);
            }
            else 
            {
                MainTalent[i].SocketEmpty();
            }            
        }

        for (int i = 0; i < ViceTalent.Count; i++)
        {
            if(CrossScene.PlayerOwn[CurrentRole].ViceTPage.Sockets[i].ID != null)
            {
                ViceTalent[i].SocketIdle(CrossScene.PlayerOwn[CurrentRole].ViceTPage.Sockets[i].ID);
            }
            else
            {
                ViceTalent[i].SocketEmpty();
            }                    
        }
    }



    


    /// <summary>
    /// Selected acts as the shared detail holder. Passing null clears it and hides the previous
    /// target's highlight, which needs SelectedTar to be set.
    /// </summary>
    public void ChangeSelect(TalentIcon Role)
    {
        if (Role == null)
        {
            SelectedPanel.SetActive(false);
            Selected.Name = null;
            Selected.SelectedTar.Selected.SetActive(false);
            Selected.SelectedTar = null;
        }
        else
        {
            Selected.Name = Role.Name;
            Selected.SelectedTar = Role;
            SelectedPanel.SetActive(true);
            Role.Selected.SetActive(true);
        }

    }

    public void PageActive(bool isMain)
    {
        Define.TalentSocket[] MainRef = CrossScene.PlayerOwn[ShopMain.SM.CurrentRole.Name].MainTPage.Sockets;

        Define.TalentSocket[] ViceRef = CrossScene.PlayerOwn[ShopMain.SM.CurrentRole.Name].ViceTPage.Sockets;

        MainPageBtn.SetActive(!isMain);
        MainSelect.SetActive(isMain);
        // The reset button appears only on the shown page and only when at least one of its first
        // three sockets holds an ID; if all three are null it is hidden.
        MainReset.SetActive(isMain && !(MainRef[0].ID == null && MainRef[1].ID == null && MainRef[2].ID == null));

        VicePageBtn.SetActive(isMain);
        ViceSelect.SetActive(!isMain);
        ViceReset.SetActive(!isMain && !(ViceRef[0].ID == null && ViceRef[1].ID == null && ViceRef[2].ID == null));

        CrossScene.PlayerOwn[ShopMain.SM.CurrentRole.Name].MainTPage.isActive = isMain;
        CrossScene.PlayerOwn[ShopMain.SM.CurrentRole.Name].ViceTPage.isActive = !isMain;
    }

    public void ClickUpGrade()
    {
        if (Selected.Price <= CrossScene.AllInfo.GoldCoin)
        {
            // The quick-upgrade flag comes from the selected icon itself when it sits in the list,
            // otherwise from its EquipTar.
            ShopMain.SM.PW.isQuickUp = Selected.SelectedTar.Location == TalentIcon.TalentPos.List ? Selected.SelectedTar.isTiming : Selected.SelectedTar.EquipTar.isTiming;
            // The ID targets the next level; for example, name A at Level 2 gives "Talent_A_3".
            ShopMain.SM.PW.GID = "Talent_" + Selected.Name + "_" + (Selected.Level + 1).ToString();
            ShopMain.SM.PW.GRole = CurrentRole;
            ShopMain.SM.PW.gameObject.SetActive(true);
            ShopMain.SM.PW.Idle();
        }
    }

    public void ResetTalentPage()
    {
        // The price is the Coin value of the ResetTalentPage row in the Shop table, parsed as an
        // int, so a non-numeric value throws.
        if (int.Parse(Define.Json.GetValue("Shop", "ID", "ResetTalentPage", "Coin")) <= CrossScene.AllInfo.GoldCoin)
        {
            // The bool prints as True or False, giving for example "ResetTalentPage_True" while
            // the main page is shown.
            ShopMain.SM.PW.GID = "ResetTalentPage_" + MainSelect.activeInHierarchy;
            ShopMain.SM.PW.GRole = CurrentRole;
            ShopMain.SM.PW.gameObject.SetActive(true);
            ShopMain.SM.PW.Idle();
        }
    }

    public void ChoosePage(bool isMain)
    {
        PageActive(isMain);
    }

    public void SwitchPage()
    {
        // MainSelect being active means the main page is the one shown.
        StartCoroutine(UploadData.SwitchTPage(MainSelect.activeInHierarchy, ShopMain.SM.CurrentRole.Name));
    }

    public void EquipTalent(int Socket,string Talent)
    {
        // The socket index is sent one-based, so index 0 is uploaded as 1.
        StartCoroutine(UploadData.EquipTalent(MainSelect.activeInHierarchy, Socket + 1, ShopMain.SM.CurrentRole.Name, Talent));
    }

    public void ClickUnLockVicePage()
    {
        if (int.Parse(Define.Json.GetValue("Shop", "ID", "UnLockVicePage", "Coin")) <= CrossScene.AllInfo.GoldCoin)
        {
            ShopMain.SM.PW.GID = "TalentPage";
            ShopMain.SM.PW.GRole = CurrentRole;
            ShopMain.SM.PW.gameObject.SetActive(true);
            ShopMain.SM.PW.Idle();
        }
    }

}
