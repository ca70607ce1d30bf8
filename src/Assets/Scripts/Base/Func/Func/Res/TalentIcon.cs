/*
 * Drives one talent icon in the talent panel, used as a list entry, the selected-talent preview,
 * or an equip socket on the main or vice page. Clicks go through Click into either selection or a
 * two-step equip flow. The mode, the pending socket and the current selection for that flow are
 * kept on the shared TalentPanelManager.TPM. List entries and sockets point at each other through
 * MainEquip/ViceEquip and EquipTar, so both sides of a link must be set or cleared together.
 * Levels and learn timers are read from CrossScene.PlayerOwn for the current role, and Update
 * counts a running timer down until it expires.
 */
using System;
using Define;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class TalentIcon : MonoBehaviour
{
	public enum TalentPos
	{
		List,
		Selected,
		MainPage,
		VicePage
	}

	public enum TalentState
	{
		Empty,
		Idle,
		Timing,
		Lock,
		Equiping,
		Selected
	}

	
	/// <summary>
	/// Key into the player's TalentList and into translation and price IDs; null on locked,
	/// unlocked-empty and emptied sockets.
	/// </summary>
	public string Name;

	public Image Image;

	public Text EquipedText;

	public Text LevelText;

	public Text LeftTimeText;

	public GameObject Selected;

	public GameObject Equiping;

	public GameObject Equipable;

    public GameObject Locked;
	
	public GameObject Unequipable;

	/// <summary>
	/// Only meaningful on the Selected-location icon, where it points at the entry currently shown
	/// in the preview panel.
	/// </summary>
	public TalentIcon SelectedTar;

	public string Intro;

	/// <summary>
	/// Coin cost of the next level, read from the Talent table; -1 once Level reaches 5.
	/// </summary>
	public int Price;

	public Sprite NullSprite;
	public TalentState State = TalentState.Idle;
	
	/// <summary>
	/// Set on list entries: the main-page socket currently holding this talent, or null.
	/// </summary>
	public TalentIcon MainEquip;

	
	public TalentIcon ViceEquip;

	/// <summary>
	/// Set on sockets: the list entry whose talent this socket shows, used to clear the entry's
	/// back-link when the socket is emptied.
	/// </summary>
	public TalentIcon EquipTar;
	
	/// <summary>
	/// Last countdown string written, so the label is only reassigned when the text changes.
	/// </summary>
	public string TimeText;

    public bool Equiped_main;

    public bool Equiped_vice;

    /// <summary>
    /// True while a learn timer is shown; the Time getter sets it again on every read while
    /// LearnTime is nonzero.
    /// </summary>
    public bool isTiming;

    public float TimeDel;

    

    public TimeSpan Time
    {
        get
        {
            // LearnTime is a millisecond offset from a fixed base DateTime; zero means no upgrade
            // is in progress.
            var _timeRef = CrossScene.PlayerOwn[TalentPanelManager.TPM.CurrentRole].TalentList[Name].LearnTime;
            if (_timeRef != 0)
            {
                isTiming = true;
                TimeSpan _del = new DateTime(1970, 1, 1, 8, 0, 0).AddMilliseconds(_timeRef) - Define.XTime.Now;
                // Clamped so an expired timer reads exactly TimeSpan.Zero, which Update and
                // IdleIcon test for.
                return _del > TimeSpan.Zero ? _del : TimeSpan.Zero;
            }
            else
            {
                return TimeSpan.Zero;
            }
        }
    }

    /// <summary>
    /// Seconds until another automatic purchase request may be sent, counted down every frame.
    /// </summary>
    public float NetCD;

    public int Level_;

    public int Level
    {
        get
        {
            return Level_;
        }
        set
        {
            // Level 0 shows a blank label rather than "0", which is how empty sockets and
            // unlearned talents look.
            if (value == 0)
            {
                Level_ = value;
                LevelText.text = string.Empty;
            }
            else
            {
                Level_ = value;
                LevelText.text = Level_.ToString();
            }
        }
    }

    public TalentPos Location;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Decremented even when idle, so it can go well below zero; only the <= 0 test matters.
        NetCD -= UnityEngine.Time.deltaTime;

        if (isTiming)
        {
            // After isTiming is cleared, reading Time again below sets it back to true while
            // LearnTime is still nonzero. Each frame therefore retries until the player data
            // clears LearnTime, and NetCD limits the requests to one every 3 seconds.
            if (Time == TimeSpan.Zero)
            {
                isTiming = false;

                if (NetCD <= 0.0F)
                {
                    NetCD = 3.0F;
                    // Requests the level after the displayed one. Displayed Level is the stored
                    // level minus one while timing, so a stored level of 3 gives "Talent_Name_3".
                    StartCoroutine(UploadData.BuyTalent_Auto("Talent_" + Name + "_" + (Level + 1).ToString(), TalentPanelManager.TPM.CurrentRole));
                }
            }
            string Text = string.Empty;

            // Countdowns of a day or more show only whole days; shorter ones show HH:MM:SS.
            if (Time.Days != 0)
            {
                Text = Time.Days.ToString() + LanguageText.GetTranslation("UI_Day");
            }
            else
            {
                // The separators blink: above 500 ms they are colons, otherwise spaces. For
                // example, 1h 2m 3s 700ms gives "01:02:03" and 1h 2m 3s 300ms gives "01 02 03".
                Text = Time.Hours.ToString("00") + (Time.Milliseconds > 500 ? ":" : " ") + Time.Minutes.ToString("00") + (Time.Milliseconds > 500 ? ":" : " ") + Time.Seconds.ToString("00");
            }

            if (Text != TimeText)
            {
                TimeText = Text;
                LeftTimeText.text = TimeText;
            }
        }
        else
        {
            LeftTimeText.text = string.Empty;
        }
    }

    /// <summary>
    /// Clicks on the preview icon are ignored. In idle mode the icon's own state picks select,
    /// deselect or start-equip. In equip mode, an entry marked Equiping confirms the equip and any
    /// other click cancels it.
    /// </summary>
    public void Click()
    {
        if (Location != TalentPos.Selected)
        {
            if (TalentPanelManager.TPM.TalentSelectState == TalentPanelManager.TalentSelect.Idle)
            {
                if (State == TalentState.Idle)
                {
                    SelectEvent();
                }
                else if (State == TalentState.Selected)
                {
                    DisSelectEvent();
                }
                else if (State == TalentState.Empty)
                {
                    StartEquip();
                }
            }
            else
            {
                if (State == TalentState.Equiping)
                {
                    ConfirmEquip();
                }
                else
                {
                    CancelEquip();
                }
            }
        }
    }

    public void SelectEvent()
    {
        State = TalentState.Selected;

        Selected.SetActive(true);

        // Only one icon is highlighted at a time, so the previous target is unhighlighted and
        // reset to Idle first.
        if (TalentPanelManager.TPM.Selected.SelectedTar != null)
        {
            TalentPanelManager.TPM.Selected.SelectedTar.Selected.SetActive(false);
            TalentPanelManager.TPM.Selected.SelectedTar.State = TalentState.Idle;
        }

        TalentPanelManager.TPM.Selected.SelectedTar = this;

        TalentPanelManager.TPM.Selected.Name = Name;
        TalentPanelManager.TPM.Selected.Level = Level;
        TalentPanelManager.TPM.Selected.Image.sprite = Image.sprite;
        TalentPanelManager.TPM.Selected.Image.color = Color.white;

        TalentPanelManager.TPM.SelectedName.text = LanguageText.GetTranslation("TL_" + Name + "_Name");
        TalentPanelManager.TPM.SelectedIntro.text = LanguageText.GetTranslation("TL_" + Name + "_Intro");

        TalentPanelManager.TPM.SelectedPanel.SetActive(true);

        // Upgrading stops at level 5.
        TalentPanelManager.TPM.UpGradeBtn.SetActive(Level >= 5 ? false : true);

        TalentPanelManager.TPM.UpGradeText.text = Price.ToString();

        // Price is shown in red when the player can't afford it. At max level Price is -1, which
        // always counts as affordable.
        if (CrossScene.AllInfo.GoldCoin < Price)
        {
            TalentPanelManager.TPM.UpGradeText.color = Color.red;
        }
        else
        {
            TalentPanelManager.TPM.UpGradeText.color = Color.yellow;
        }
    }

    public void DisSelectEvent()
    {
        TalentPanelManager.TPM.SelectedPanel.SetActive(false);

        State = TalentState.Idle;
        // Reached only through Click on a Selected-state icon, which is the current SelectedTar,
        // so the target is non-null here.
        TalentPanelManager.TPM.Selected.SelectedTar.Selected.SetActive(false);
        TalentPanelManager.TPM.Selected.SelectedTar = null;
        Selected.SetActive(false);
    }

    /// <summary>
    /// Called on an empty socket. It records the socket as EquipingT, drops any selection, and
    /// marks which list entries may go into this socket's page.
    /// </summary>
    public void StartEquip()
    {
        TalentPanelManager.TPM.TalentSelectState = TalentPanelManager.TalentSelect.Equiping;

        TalentPanelManager.TPM.EquipingT = this;

        Image.color = Color.white;

        if (TalentPanelManager.TPM.Selected.SelectedTar != null)
        {
            TalentPanelManager.TPM.Selected.SelectedTar.Selected.SetActive(false);
            TalentPanelManager.TPM.Selected.SelectedTar.State = TalentState.Idle;
            TalentPanelManager.TPM.Selected.SelectedTar = null;
            TalentPanelManager.TPM.SelectedPanel.SetActive(false);
        }

        for (int i = 0; i < TalentPanelManager.TPM.TalentList.Count; i++)
        {
            // Sockets on any location other than MainPage are checked against the vice-page link.
            TalentIcon socket = Location == TalentPos.MainPage ? TalentPanelManager.TPM.TalentList[i].MainEquip : TalentPanelManager.TPM.TalentList[i].ViceEquip;


            // An entry qualifies only if it is learned (Level > 0) and not already in a socket on
            // this page. Every other entry gets the Unequipable overlay, so a talent can't be
            // placed twice on one page.
            if (TalentPanelManager.TPM.TalentList[i].Level > 0 && socket == null)
            {
                TalentPanelManager.TPM.TalentList[i].State = TalentState.Equiping;
                TalentPanelManager.TPM.TalentList[i].Equiping.SetActive(true);
            }
            else
            {
                TalentPanelManager.TPM.TalentList[i].Unequipable.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Called on a list entry in equip mode. It copies the talent into the pending socket and
    /// reports the socket index to the manager. It then rebinds both links and returns every entry
    /// and the panel mode to idle.
    /// </summary>
    public void ConfirmEquip()
    {
        if (TalentPanelManager.TPM.EquipingT != null)
        {
            TalentIcon tar = TalentPanelManager.TPM.EquipingT.Location == TalentPos.MainPage ? MainEquip : ViceEquip;


            TalentPanelManager.TPM.EquipingT.Name = Name;
            TalentPanelManager.TPM.EquipingT.Image.sprite = Image.sprite;
            TalentPanelManager.TPM.EquipingT.Image.color = Color.white;
            TalentPanelManager.TPM.EquipingT.Equipable.SetActive(false);
            TalentPanelManager.TPM.EquipingT.Level = Level;
            TalentPanelManager.TPM.EquipingT.Price = Price;
            TalentPanelManager.TPM.EquipingT.State = TalentIcon.TalentState.Idle;

            // The socket's GameObject name must be an integer slot index, or int.Parse throws
            // before any link is changed.
            TalentPanelManager.TPM.EquipTalent(int.Parse(TalentPanelManager.TPM.EquipingT.gameObject.name),Name);

            if (TalentPanelManager.TPM.EquipingT.Location == TalentPos.MainPage)
            {
                // An old socket is emptied before the new link is assigned. SocketEmpty clears
                // this entry's MainEquip through EquipTar, so doing it afterwards would drop the
                // new link.
                if (MainEquip != null)
                {
                    MainEquip.SocketEmpty();
                }

                MainEquip = TalentPanelManager.TPM.EquipingT;
                MainEquip.EquipTar = this;
            }
            else
            {
                if (ViceEquip != null)
                {
                    ViceEquip.SocketEmpty();
                }

                ViceEquip = TalentPanelManager.TPM.EquipingT;
                ViceEquip.EquipTar = this;
            }

            for (int i = 0; i < TalentPanelManager.TPM.TalentList.Count; i++)
            {
                TalentPanelManager.TPM.TalentList[i].State = TalentIcon.TalentState.Idle;
                TalentPanelManager.TPM.TalentSelectState = TalentPanelManager.TalentSelect.Idle;
                TalentPanelManager.TPM.TalentList[i].Equiping.SetActive(false);
                TalentPanelManager.TPM.TalentList[i].Unequipable.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Requires EquipingT to be set by StartEquip. The pending socket is re-emptied and every
    /// overlay set by StartEquip is cleared.
    /// </summary>
    public void CancelEquip()
    {
        TalentPanelManager.TPM.EquipingT.SocketEmpty();

        TalentPanelManager.TPM.EquipingT = null;

        for (int i = 0; i < TalentPanelManager.TPM.TalentList.Count; i++)
        {
            TalentPanelManager.TPM.TalentList[i].State = TalentIcon.TalentState.Idle;
            TalentPanelManager.TPM.TalentSelectState = TalentPanelManager.TalentSelect.Idle;
            TalentPanelManager.TPM.TalentList[i].Equiping.SetActive(false);
            TalentPanelManager.TPM.TalentList[i].Unequipable.SetActive(false);
        }
    }

   

    /// <summary>
    /// Locked sockets take no clicks, because Click handles no Lock state.
    /// </summary>
    public void LockIcon()
    {
        Name = null;
        Selected.SetActive(false);
        Equiping.SetActive(false);
        Equipable.SetActive(false);
        Locked.SetActive(true);
        State = TalentState.Lock;
    }

    /// <summary>
    /// The Empty state is what lets Click start the equip flow on this socket.
    /// </summary>
    public void UnLockIcon()
    {
        Name = null;
        Selected.SetActive(false);
        Equiping.SetActive(false);
        Equipable.SetActive(true);
        Locked.SetActive(false);
        State = TalentState.Empty;
    }

    /// <summary>
    /// Fills a socket from the saved loadout. It looks up the matching list entry to copy its
    /// sprite and price and to link both ways. The shown level is the stored level minus one while
    /// an upgrade is still timing.
    /// </summary>
    public void SocketIdle(string TalentName)
    {

        Name = TalentName;

        for (int i = 0; i < TalentPanelManager.TPM.TalentList.Count; i++)
        {
            if (TalentPanelManager.TPM.TalentList[i].Name == TalentName)
            {
                Image.sprite = TalentPanelManager.TPM.TalentList[i].Image.sprite;
                Image.color = Color.white;
                EquipTar = TalentPanelManager.TPM.TalentList[i];
                Price = EquipTar.Price;

                if (Location == TalentPos.MainPage)
                {
                    TalentPanelManager.TPM.TalentList[i].MainEquip = this;
                }
                else
                {
                    TalentPanelManager.TPM.TalentList[i].ViceEquip = this;
                }

                break;
            }
        }

        // The lookup uses Name rather than the matched entry, so it runs even when no list entry
        // has that name.
        TalentX tref = CrossScene.PlayerOwn[TalentPanelManager.TPM.CurrentRole].TalentList[Name];

        if (tref.LearnTime != 0)
        {
            Level = tref.Level - 1;
            isTiming = true;
        }
        else
        {
            Level = tref.Level;
        }

        Selected.SetActive(false);
        Equiping.SetActive(false);
        Equipable.SetActive(false);
        Locked.SetActive(false);

        State = TalentState.Idle;
    }

    /// <summary>
    /// Resets a socket to its empty look. It also closes the preview panel if this socket was
    /// selected and breaks the link from its list entry on this page.
    /// </summary>
    public void SocketEmpty()
    {
        Name = null;
        if (TalentPanelManager.TPM.Selected.SelectedTar == this)
        {
            TalentPanelManager.TPM.Selected.SelectedTar = null;
            TalentPanelManager.TPM.SelectedPanel.SetActive(false);
        }
        Selected.SetActive(false);
        Equiping.SetActive(false);
        Equipable.SetActive(true);
        Locked.SetActive(false);
        Image.sprite = NullSprite;
        Image.color = Color.gray;
        Level = 0;

        if (EquipTar != null)
        {
            if (Location == TalentPos.MainPage)
            {
                EquipTar.MainEquip = null;
            }
            else
            {
                EquipTar.ViceEquip = null;
            }

            EquipTar = null;
        }

        State = TalentState.Empty;

    }


    /// <summary>
    /// Sets up a list entry from player data. Unlearned talents (Level 0) are drawn half
    /// transparent.
    /// </summary>
    public void IdleIcon(string TalentName)
    {

        Name = TalentName;

        Image.sprite = TalentPanelManager.TPM.ImgDic[Name];

        TalentX tref = CrossScene.PlayerOwn[TalentPanelManager.TPM.CurrentRole].TalentList[Name];


        if (tref.LearnTime != 0)
        {
            Debug.Log("x.LearnTime != 0");
            // An upgrade that expired while the panel was closed is submitted at once. tref.Level
            // is the level being learned, which matches Update's Level + 1.
            if (Time == TimeSpan.Zero)
            {
                Debug.Log("IdleIcon");
                NetCD = 3.0F;
                StartCoroutine(UploadData.BuyTalent_Auto("Talent_" + Name + "_" + tref.Level.ToString(), TalentPanelManager.TPM.CurrentRole));
            }

            Level = tref.Level - 1;
            isTiming = true;
        }
        else
        {
            Level = tref.Level;
        }

        if (Level == 0)
        {
            Image.color = new Color(1, 1, 1, 0.5f);
        }
        else
        {
            Image.color = new Color(1, 1, 1, 1);
        }

        if (Level < 5)
        {
            // Price is the Coin column of the next level's row. For example, Level 2 reads row
            // "Talent_Name_3".
            Price = int.Parse(Json.GetValue("Talent", "ID", "Talent_" + Name + "_" + (Level + 1).ToString(), "Coin"));
        }
        else
        {
            Price = -1;
        }


        Selected.SetActive(false);
        Equiping.SetActive(false);
        Equipable.SetActive(false);
        Locked.SetActive(false);
        Unequipable.SetActive(false);

        EquipedText.text = string.Empty;

        State = TalentState.Idle;
    }



    /// <summary>
    /// Called after player data changes. It stops the countdown, takes the stored level as final,
    /// recomputes the price, and pushes the result to the preview icon and to both sockets.
    /// </summary>
    public void Refresh()
    {
        isTiming = false;

        TalentX tref = CrossScene.PlayerOwn[TalentPanelManager.TPM.CurrentRole].TalentList[Name];

        // No minus-one adjustment here, unlike IdleIcon and SocketIdle, because LearnTime is not
        // checked.
        Level = tref.Level;

        if (Level < 5)
        {
            Price = int.Parse(Json.GetValue("Talent", "ID", "Talent_" + Name + "_" + (Level + 1).ToString(), "Coin"));
        }
        else
        {
            if (TalentPanelManager.TPM.Selected.SelectedTar == this)
            {
                TalentPanelManager.TPM.UpGradeBtn.SetActive(false);
            }

            Price = -1;
        }

        Image.color = new Color(1, 1, 1, 1);

        EquipedText.text = string.Empty;

        if (TalentPanelManager.TPM.Selected.SelectedTar == this)
        {
            TalentPanelManager.TPM.Selected.BeRefresh(this);
            TalentPanelManager.TPM.Selected.Level = Level;
        }

        if (MainEquip != null)
        {
            MainEquip.BeRefresh(this);
        }

        if (ViceEquip != null)
        {
            ViceEquip.BeRefresh(this);
        }
    }

    /// <summary>
    /// Copies the price and level from the refreshed entry. The global upgrade button is hidden
    /// once the stored level is 5 with no learn in progress, whichever icon this is called on.
    /// </summary>
    public void BeRefresh(TalentIcon tar)
    {
        Price = tar.Price;
        Level = tar.Level;

        if (CrossScene.PlayerOwn[TalentPanelManager.TPM.CurrentRole].TalentList[tar.Name].Level == 5 && CrossScene.PlayerOwn[TalentPanelManager.TPM.CurrentRole].TalentList[tar.Name].LearnTime == 0)
        {
            TalentPanelManager.TPM.UpGradeBtn.SetActive(false);
        }
    }
}
