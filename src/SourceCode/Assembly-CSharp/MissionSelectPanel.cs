/*
 * Runs a PVE level-select panel. The player picks a chapter (index 0 is an endless mode, the
 * others are story chapters), a mission and a difficulty, and the panel shows the unlock
 * condition, energy cost and the first-clear and multi reward previews. On confirm it writes the
 * choice into HeroListInfo. Init caches UI references once in OnStart, and every OnPanelEnter
 * rebinds the buttons and resets the selection; Clickchapter and Changehard both funnel into
 * Clickmission, which ends in checkenable. Unlocks are read from
 * CrossScene.AllInfo.Statistic.Statistic["Summary"]["Add"] by scene-id keys of the form
 * (difficulty+1)*100000 + chapter*100 + mission number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionSelectPanel : PanelBase
{

    /// <summary>
    /// Chapter buttons in hierarchy order; index 0 is the endless mode and index 1 the first story
    /// chapter, which the unlock code always keeps open.
    /// </summary>
    private Button[] Chapters;
    /// <summary>
    /// Mission buttons; their index is choosenmission, and Missions.Length is used as the number of
    /// a chapter's last mission in scene ids.
    /// </summary>
    private Button[] Missions;
    private Text EnergyMax;
    private Text Reward;
    private Text EnergyCost;
    private Button Sure;
    private Button Back;
    /// <summary>
    /// Difficulty buttons; index i maps to scene-id prefix (i+1)*100000 and to the letters E, M and
    /// H in the unlock text.
    /// </summary>
    private Button[] Hard;
    private List<string> hardtext;

    #region reward
    /// <summary>
    /// Pooled weapon objects previewing the first-clear reward; setfirstweapon empties it before
    /// adding one, and OnPanelExit and the endless branch of Clickmission hide and clear it.
    /// </summary>
    private List<GameObject> golist;
    private GameObject weaponobject;
    private Text firstcoin;
    private Text firstrenown;
    private Text firsttitle;
    private GameObject firstground;

    /// <summary>
    /// Same role as golist for the multi reward preview, filled by setmultiweapon.
    /// </summary>
    private List<GameObject> golist2;
    private GameObject weaponobject2;
    /// <summary>
    /// Text under the multi background, shown by scaling to one only when the multi reward data has
    /// '?' instead of a hero index.
    /// </summary>
    private Text model;
    private GameObject multiground;


    /// <summary>
    /// Label shown in place of the mission list while chapter 0 is selected.
    /// </summary>
    private Image endlessmission;

    #endregion

    private GameObject Condition;
    private List<string> conditions;

    /// <summary>
    /// Reward holders whose message and magic lists are refilled by setreward; multi receives
    /// multimessage and multimagic from setmultireward.
    /// </summary>
    private MouseParent first;
    private MouseParent multi;

    private Image warnning;

    /// <summary>
    /// Selected chapter index, 0 being endless; choosenmission is a 0-based button index and
    /// choosenharder an index into Hard.
    /// </summary>
    public int choosenchapter;
    public int choosenmission;
    public int choosenharder;

    public override void OnPanelEnter()
    {
        // Brings the panel back from where OnPanelExit parks it, then rebuilds its content on
        // every entry.
        transform.localPosition = Vector3.zero;
        Setcontent();
    }

    public override void OnPanelExit()
    {
        // Hides the pooled weapon previews and empties both lists so the next preview lands at
        // index 0; the lists are created in Setcontent, so this expects the panel to have been
        // entered first.
        for (int i = 0; i < golist.Count; i++)
        {
            golist[i].SetActive(false);
        }
        golist.Clear();

        for (int i = 0; i < golist2.Count; i++)
        {
            golist2[i].SetActive(false);
        }
        golist2.Clear();
        // The panel is moved out of view rather than deactivated.
        transform.localPosition = new Vector3(0, 6500, 0);
    }

    public override void OnPanelPause()
    {
    }

    public override void OnPanelResume()
    {
    }

    public override void OnStart()
    {
        // Runs once; Setcontent depends on every reference cached here.
        Init();

    }

    private void Init()
    {

        // All lookups use fixed child paths; if an object in the hierarchy is renamed, Find
        // returns null and the following GetComponent call throws at start.
        Sure = transform.Find("Btn-Sure").GetComponent<Button>();
        Sure.onClick.AddListener(clicksure);

        Back = transform.Find("Btn-Back").GetComponent<Button>();
        Back.onClick.AddListener(clickback);

        EnergyMax = transform.Find("MainPanel/Reward/Condition/Barrtey/Max").GetComponent<Text>();
        // GetComponentsInChildren returns the buttons in hierarchy order, and that order defines
        // the difficulty, chapter and mission indices used throughout the panel.
        Hard = transform.Find("Harder").GetComponentsInChildren<Button>();
        EnergyCost = transform.Find("MainPanel/Reward/Condition/Barrtey/Cost").GetComponent<Text>();

        Chapters = transform.Find("MainPanel/Chapter").GetComponentsInChildren<Button>();

        Missions = transform.Find("MainPanel/Mission").GetComponentsInChildren<Button>();

        endlessmission = transform.Find("MainPanel/EndlessMax").GetComponent<Image>();

        weaponobject = transform.Find("MainPanel/Reward/GameObject/FirstReward/Background/Weapon").gameObject;
        firstground = transform.Find("MainPanel/Reward/GameObject/FirstReward/Background").gameObject;
        firstground.transform.parent.Find("First").GetComponent<Text>().text = Multilingual.GetLanguage("Mission_Firstreward");
        firstcoin = firstground.transform.parent.Find("Coin").GetComponent<Text>();
        firstrenown = firstground.transform.parent.Find("Renown").GetComponent<Text>();
        firsttitle = firstground.transform.parent.Find("Title").GetComponent<Text>();
        // Starts empty; setreward fills it only when the reward data carries a title.
        firsttitle.text = string.Empty;
        first = firstground.GetComponent<MouseParent>() as MouseParent;

        weaponobject2 = transform.Find("MainPanel/Reward/GameObject/MultiReward/Multiground/Weapon").gameObject;
        multiground = transform.Find("MainPanel/Reward/GameObject/MultiReward/Multiground").gameObject;
        multiground.transform.parent.Find("First").GetComponent<Text>().text = Multilingual.GetLanguage("Mission_Multireward");
        multi = multiground.GetComponent<MouseParent>() as MouseParent;
        model = multiground.transform.Find("Model").GetComponent<Text>();
        // Hidden until setmultireward finds '?' in place of a hero index.
        model.transform.localScale = Vector3.zero;

        hardtext = new List<string>();

        Condition = transform.Find("MainPanel/Reward/Condition").gameObject;
    }


    /// <summary>
    /// Localizes labels, rebinds every button handler and resets the selection to the defaults.
    /// </summary>
    private void Setcontent()
    {
        Sure.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Btn_Sure");
        Back.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Btn_Back");

        // Shows current over maximum energy from the shared PVE info, e.g. 12 and 30 give '12/30'.
        EnergyMax.text = CrossScene.AllInfo.Pve.Engery + "/" + CrossScene.AllInfo.Pve.Max_Engery;
        for (int i = 0; i < Chapters.Length; i++)
        {
            // Localization keys follow button position, so Mission_Chapter0 labels the endless
            // entry.
            Chapters[i].transform.Find("Text").GetComponent<Text>().text = Multilingual.GetLanguage("Mission_Chapter" + i);
            Chapters[i].transform.parent.Find("Show").GetComponent<Image>().transform.localScale = Vector3.zero;
            Chapters[i].transform.parent.Find("Show/Text").GetComponent<Text>().text = Multilingual.GetLanguage("Mission_Chapter" + i);

            // Copying i gives each lambda its own index; a for-loop variable is shared by all
            // closures, so capturing i directly would make every button report the final value.
            int temp = i;
            // Setcontent runs on each entry, so old handlers are removed first; otherwise each
            // visit would add another handler and one click would fire several times.
            Chapters[i].onClick.RemoveAllListeners();
            Chapters[i].onClick.AddListener(() => { Clickchapter(temp); });

        }

        for (int i = 0; i < Missions.Length; i++)
        {
            Missions[i].transform.Find("Missionword").GetComponent<Text>().text = Multilingual.GetLanguage("Mission_Word");
            Missions[i].transform.Find("Number").GetComponent<Text>().text = (i + 1).ToString();
            int temp = i;
            Missions[i].onClick.RemoveAllListeners();
            Missions[i].onClick.AddListener(() => { Clickmission(temp); });
            Missions[i].onClick.AddListener(() => { SoundManager.instance.Play("btn-change"); });
        }
        // The last mission has nothing after it, so its arrow is hidden.
        Missions[Missions.Length - 1].transform.parent.Find("Arrow").GetComponent<Image>().transform.localScale = Vector3.zero;

        for (int i = 0; i < Hard.Length; i++)
        {
            Hard[i].transform.Find("Text").GetComponent<Text>().text = Multilingual.GetLanguage("Mission_Hard" + i);

            int temp = i;
            Hard[i].onClick.RemoveAllListeners();
            Hard[i].onClick.AddListener(() => { Changehard(temp); });
        }
        // Hidden until Clickchapter selects chapter 0.
        endlessmission.transform.localScale = Vector3.zero;

        // Created lazily on first entry and then kept; later visits only empty them.
        if (golist == null)
        {
            golist = new List<GameObject>();
        }
        if (golist2 == null)
        {
            golist2 = new List<GameObject>();
        }

        // Defaults are the first story chapter, first mission and lowest difficulty. Changehard
        // and Clickchapter each call Clickmission(0) themselves, and the last call refreshes the
        // display once all three fields are set.
        choosenchapter = 1;
        choosenmission = 0;
        choosenharder = 0;

        Changehard(choosenharder);
        Clickchapter(choosenchapter);
        Clickmission(choosenmission);
    }
    #region 关卡选择 选择按钮
    /// <summary>
    /// Highlights chapter num and switches between the mission list and the endless label.
    /// </summary>
    private void Clickchapter(int num)
    {
        Debug.Log(num);
        for (int i = 0; i < Chapters.Length; i++)
        {
            Chapters[i].interactable = true;
            Chapters[i].transform.GetComponent<Image>().raycastTarget = true;
            Chapters[i].transform.parent.Find("Show").GetComponent<Image>().transform.localScale = Vector3.zero;
        }

        // Turning off the raycast on the chosen button keeps it from being clicked again while
        // selected.
        Chapters[num].transform.GetComponent<Image>().raycastTarget = false;

        Chapters[num].transform.parent.Find("Show").GetComponent<Image>().transform.localScale = Vector3.one;
        choosenchapter = num;

        // A chapter change always resets to the first mission; choosenchapter is already updated,
        // so Clickmission picks the endless or story costs and rewards correctly.
        Clickmission(0);

        // Endless mode hides the mission list and shows the endless label. It also blanks the
        // first-clear coin and renown, because Clickmission skips setreward for chapter 0 and the
        // old values would otherwise stay. Finally it stops pointer hits on both reward images.
        if (num == 0)
        {
            Missions[0].transform.parent.parent.gameObject.SetActive(false);
            endlessmission.gameObject.SetActive(true);
            endlessmission.transform.localScale = Vector3.one;
            firstcoin.text = string.Empty;
            firstrenown.text = string.Empty;
            first.transform.Find("Image").GetComponent<Image>().raycastTarget = false;
            multi.transform.Find("Image").GetComponent<Image>().raycastTarget = false;
        }
        else
        {
            Missions[0].transform.parent.parent.gameObject.SetActive(true);
            endlessmission.transform.localScale = Vector3.zero;
            first.transform.Find("Image").GetComponent<Image>().raycastTarget = true;
            multi.transform.Find("Image").GetComponent<Image>().raycastTarget = true;
        }
    }

    /// <summary>
    /// Selects mission num and rebuilds everything that depends on chapter, mission and difficulty:
    /// the unlock text, the energy cost, the reward previews, the difficulty marker and, through
    /// checkenable, the locks and the Sure button.
    /// </summary>
    private void Clickmission(int num)
    {
        for (int i = 0; i < Missions.Length; i++)
        {
            Missions[i].transform.GetComponent<Image>().raycastTarget = true;
            Missions[i].transform.Find("Mark").GetComponent<Image>().transform.localScale = Vector3.zero;
        }

        Missions[num].transform.GetComponent<Image>().raycastTarget = false;
        Missions[num].transform.Find("Mark").GetComponent<Image>().transform.localScale = Vector3.one;
        // The selection mark takes the colour of the chosen difficulty button's Image child.
        Missions[num].transform.Find("Mark").GetComponent<Image>().color = Hard[choosenharder].transform.Find("Image").GetComponent<Image>().color;
        choosenmission = num;

        string[] chap1 = Multilingual.GetLanguage("Mission_Condition0").Split('|');
        string[] chap2 = Multilingual.GetLanguage("Mission_Condition1").Split('|');
        string[] chap3 = Multilingual.GetLanguage("Mission_Condition2").Split('|');

        int rank = 0;
        int lv = 0;
        string desc = string.Empty;
        if (choosenharder == 0 && choosenchapter == 1)
        {
            rank = 0;
            lv = 3;
        }
        else if (choosenharder == 0 && choosenchapter != 1)
        {
            rank = 1000;
            lv = 5;
        }
        else
        {
            rank = 3200;
            lv = 10;
        }

        // Builds desc, the text naming the prerequisite. Endless mode asks for mission 7 of
        // chapter 3 at the chosen difficulty, e.g. 'M 3rd-7' at difficulty 1.
        if (choosenchapter == 0)
        {
            if (choosenharder == 0)
            {
                desc = "E 3rd-7";
            }
            else if (choosenharder == 1)
            {
                desc = "M 3rd-7";
            }
            else if (choosenharder == 2)
            {
                desc = "H 3rd-7";
            }
        }
        else
        {
            // For story chapters desc starts as the difficulty letter plus the chapter ordinal,
            // e.g. difficulty 0 and chapter 2 give 'E2nd'.
            switch (choosenharder)
            {
                case 0:
                    desc += "E";
                    break;
                case 1:
                    desc += "M";
                    break;
                case 2:
                    desc += "H";
                    break;

            }
            switch (choosenchapter)
            {
                case 1:
                    desc += "1st";
                    break;
                case 2:
                    desc += "2nd";
                    break;
                case 3:
                    desc += "3rd";
                    break;
            }
            // The 0-based index is appended unchanged, so it names the button shown just before
            // the selected one (buttons display i + 1). For example, index 3 in chapter 2 at
            // difficulty 0 gives 'E2nd-3'.
            if (choosenmission != 0)
            {
                desc = desc + "-" + choosenmission;
            }
            else
            {
                // A chapter's first mission instead requires mission 7 of the previous chapter,
                // e.g. 'H1st-7' for chapter 2 at difficulty 2; chapter 1 has no predecessor and
                // gets the literal text 'null'.
                desc = string.Empty;
                if (choosenharder == 0)
                {
                    desc += "E";
                    if (choosenchapter == 1)
                    {
                        desc = "null";
                    }
                    else if (choosenchapter == 2)
                    {
                        desc = desc + "1st-7";
                    }
                    else if (choosenchapter == 3)
                    {
                        desc = desc + "2nd-7";
                    }
                }
                else if (choosenharder == 1)
                {
                    desc += "M";
                    if (choosenchapter == 1)
                    {
                        desc = "null";
                    }
                    else if (choosenchapter == 2)
                    {
                        desc = desc + "1st-7";
                    }
                    else if (choosenchapter == 3)
                    {
                        desc = desc + "2nd-7";
                    }
                }
                else if (choosenharder == 2)
                {
                    desc += "H";
                    if (choosenchapter == 1)
                    {
                        desc = "null";
                    }
                    else if (choosenchapter == 2)
                    {
                        desc = desc + "1st-7";
                    }
                    else if (choosenchapter == 3)
                    {
                        desc = desc + "2nd-7";
                    }
                }
            }
        }

        // Mission_Condition2 must split into at least two parts on '|', or chap3[1] throws; desc
        // is inserted between those parts.
        Condition.transform.Find("Text0").GetComponent<Text>().text = chap3[0] + desc + chap3[1];
        Condition.transform.Find("Title").GetComponent<Text>().text = Multilingual.GetLanguage("Mission_Unlockcondition");

        // Story chapters show every mission button, cost 2, 4 or 6 energy by difficulty, and load
        // both reward previews.
        if (choosenchapter != 0)
        {
            for (int i = 1; i < Missions.Length; i++)
            {
                Missions[i].gameObject.SetActive(true);
            }
            firstground.transform.GetComponent<Image>().raycastTarget = true;
            multiground.transform.GetComponent<Image>().raycastTarget = true;
            if (choosenharder == 0)
            {
                EnergyCost.text = Multilingual.GetLanguage("Mission_EnergyCost") + 2;
            }
            else if (choosenharder == 1)
            {
                EnergyCost.text = Multilingual.GetLanguage("Mission_EnergyCost") + 4;
            }
            else if (choosenharder == 2)
            {
                EnergyCost.text = Multilingual.GetLanguage("Mission_EnergyCost") + 6;
            }
            // Passed the 0-based mission index; the reward methods add one when building their
            // keys.
            setreward(choosenharder, choosenchapter, choosenmission);
            setmultireward(choosenharder, choosenchapter, choosenmission);
        }
        else if (choosenchapter == 0)
        {
            for (int i = 1; i < Missions.Length; i++)
            {
                Missions[i].gameObject.SetActive(false);
            }
            firstground.transform.GetComponent<Image>().raycastTarget = false;
            multiground.transform.GetComponent<Image>().raycastTarget = false;
            if (choosenharder == 0)
            {
                EnergyCost.text = Multilingual.GetLanguage("Mission_EnergyCost") + 8;
            }
            else if (choosenharder == 1)
            {
                EnergyCost.text = Multilingual.GetLanguage("Mission_EnergyCost") + 8;
            }
            else if (choosenharder == 2)
            {
                EnergyCost.text = Multilingual.GetLanguage("Mission_EnergyCost") + 8;
            }
            if (golist == null)
            {

            }
            else
            {
                for (int i = 0; i < golist.Count; i++)
                {
                    golist[i].SetActive(false);
                }
                golist.Clear();
            }
            if (golist2 == null)
            {

            }
            else
            {
                for (int i = 0; i < golist2.Count; i++)
                {
                    golist2[i].SetActive(false);
                }
                golist2.Clear();
            }
        }

        // Only the selected difficulty's Image marker stays visible.
        for (int i = 0; i < Hard.Length; i++)
        {
            Hard[i].transform.Find("Image").GetComponent<Image>().transform.localScale = Vector3.zero;
        }

        Hard[choosenharder].transform.Find("Image").GetComponent<Image>().transform.localScale = Vector3.one;
        // Runs last so the unlock check sees the final selection before it locks or unlocks Sure.
        checkenable(choosenharder, choosenchapter, choosenmission);
    }

    /// <summary>
    /// Sets difficulty num and recolours the mission buttons and arrows to that difficulty button's
    /// colour. It also updates the endless label and resets to the first mission, whose
    /// Clickmission call redraws costs, rewards and the marker.
    /// </summary>
    private void Changehard(int num)
    {
        Debug.Log(num);
        choosenharder = num;
        for (int i = 0; i < Missions.Length; i++)
        {
            Missions[i].transform.GetComponent<Image>().color = Hard[num].GetComponent<Image>().color;
            Missions[i].transform.parent.Find("Arrow").GetComponent<Image>().color = Hard[num].GetComponent<Image>().color;
        }

        Text endlesstext = endlessmission.transform.Find("Text").GetComponent<Text>();
        endlesstext.text = Multilingual.GetLanguage("Mission_Endless" + num);
        Clickmission(0);
    }

    #endregion

    #region 左右按键
    /// <summary>
    /// Hands the selection to HeroListInfo and closes the panel. Chapter 0 becomes PveMode.Endless
    /// and any other chapter PveMode.Mission; the mission is stored 1-based (index 0 becomes 1),
    /// while harder stays the 0-based Hard index.
    /// </summary>
    private void clicksure()
    {
        if (choosenchapter == 0)
        {
            HeroListInfo.Instance.pveModelInfo.pveMode = PveMode.Endless;
            HeroListInfo.Instance.pveModelInfo.chapter = choosenchapter;
        }
        else
        {
            HeroListInfo.Instance.pveModelInfo.pveMode = PveMode.Mission;
            HeroListInfo.Instance.pveModelInfo.chapter = choosenchapter;
        }
        HeroListInfo.Instance.pveModelInfo.mission = choosenmission + 1;
        HeroListInfo.Instance.pveModelInfo.harder = choosenharder;

        // checkenable disables Sure for a locked selection, and a non-interactable Unity button
        // does not invoke onClick, so this path runs only for an unlocked choice.
        BoothManager.Instance.PanelPop();
        SoundManager.instance.Play("btn-sure");
    }

    private void clickback()
    {
        BoothManager.Instance.PanelPop();
        SoundManager.instance.Play("btn-sure");

    }
    #endregion

    #region firstreward
    /// <summary>
    /// Loads the first-clear reward from a localized string. The key uses two-digit, 1-based
    /// difficulty and mission and the chapter as given: hard 0, chapter 2, mission 0 gives
    /// 'Reward_01_02_01'.
    /// </summary>
    public void setreward(int hard, int chapter, int mission)//奖励显示
    {
        string name = "Reward_" + (hard + 1).ToString("D2") + "_" + chapter.ToString("D2") + "_" + (mission + 1).ToString("D2");


        string rewario = Multilingual.GetLanguage(name);

        // An empty string returns early and leaves the previous reward on screen.
        if (rewario.Length == 0)
        {
            return;
        }
        // Expected '|' fields: 0 coin, 1 renown, 2 title or 'null', 4 a '&' list; fewer than five
        // fields throws at coin[4].
        string[] coin = rewario.Split('|');

        Debug.Log(coin[0]);//金币

        // Inside field 4, items 0 to 2 become messages, item 3 is a '-' list of magic entries, and
        // the last item is the hero index.
        string[] magic = coin[4].Split('&');
        string[] magic1 = magic[3].Split('-');

        string hero = string.Empty;

        Debug.Log(magic[magic.Length - 1]);
        // Maps hero indices 0 to 9 to HeroType names; the name picks both the weapon prefab path
        // and the child of weaponobject it is placed under. int.Parse throws on non-numeric text.
        switch (int.Parse(magic[magic.Length - 1]))
        {
            case 0:
                hero = HeroType.Sniper.ToString();
                break;
            case 1:
                hero = HeroType.Revolver.ToString();
                break;
            case 2:
                hero = HeroType.Bazooka.ToString();
                break;
            case 3:
                hero = HeroType.Ninjia.ToString();
                break;
            case 4:
                hero = HeroType.Firemagic.ToString();
                break;
            case 5:
                hero = HeroType.Bowman.ToString();
                break;
            case 6:
                hero = HeroType.Police.ToString();
                break;
            case 7:
                hero = HeroType.Blackman.ToString();
                break;
            case 8:
                hero = HeroType.Clown.ToString();
                break;
            case 9:
                hero = HeroType.Qigong.ToString();
                break;
        }

        // The preview always uses the hero's 'Default' weapon.
        setfirstweapon(hero, "Default");//设置武器

        //设置技能
        first.message.Clear();
        // The lists were cleared just above, so a new selection replaces the previous reward's
        // entries instead of appending to them.
        first.message.Add(magic[0]);
        first.message.Add(magic[1]);
        first.message.Add(magic[2]);

        first.magic.Clear();
        for (int i = 0; i < magic1.Length; i++)
        {
            Debug.LogError(first.magic.Count);
            first.magic.Add(magic1[i]);
        }

        firstcoin.text = coin[0];
        firstrenown.text = coin[1];

        // The literal 'null' in the title field means the reward has no title.
        if (coin[2] != "null")
        {
            firsttitle.text = coin[2];
        }
        else
        {
            firsttitle.text = string.Empty;
        }
    }

    /// <summary>
    /// Replaces the first-reward preview with a pooled weapon. Earlier objects are hidden and the
    /// list emptied, so the new one is always golist[0]. It is parented to weaponobject's child
    /// named after the hero, with its local transform reset to that child's origin. If no such
    /// child exists, Find returns null and the parenting line throws.
    /// </summary>
    private void setfirstweapon(string hero, string weaponname)
    {
        if (golist.Count != 0)
        {
            for (int i = 0; i < golist.Count; i++)
            {
                golist[i].SetActive(false);
            }
            golist.Clear();
        }

        golist.Add(Pool.GetGameObject("Hero/" + hero + "/Weapon", weaponname, Vector3.one, Quaternion.identity));
        golist[0].transform.parent = weaponobject.transform.Find(hero).transform;
        golist[0].transform.localScale = Vector3.one;
        golist[0].transform.localPosition = new Vector3(0, 0, 0);
        golist[0].transform.localRotation = Quaternion.Euler(0, 0, 0);
    }
    #endregion

    #region multireward

    /// <summary>
    /// Loads the multi reward with a key built like setreward's, e.g. 'MultiReward_02_03_05' for
    /// hard 1, chapter 3, mission 4. The '&amp;' items are: 0 and 1 messages, 2 a '-' list of magic
    /// entries, 3 a hero index or '?'.
    /// </summary>
    private void setmultireward(int hard, int chapter, int mission)//设置奖励
    {
        string name = "MultiReward_" + (hard + 1).ToString("D2") + "_" + chapter.ToString("D2") + "_" + (mission + 1).ToString("D2");
        string rewario = Multilingual.GetLanguage(name);

        // No empty check here; fewer than three items throws at coin[2], fewer than four at
        // coin[3].
        string[] coin = rewario.Split('&');

        string[] magic = coin[2].Split('-');

        string hero = string.Empty;

        // The placeholder text is hidden by default and shown again only in the '?' branch.
        model.transform.localScale = Vector3.zero;//?和武器显示

        // A numeric item gets that hero's weapon preview through the same 0 to 9 mapping as
        // setreward; '?' removes the preview and shows the model text instead.
        if (coin[3] != "?")
        {
            switch (int.Parse(coin[3]))
            {
                case 0:
                    hero = HeroType.Sniper.ToString();
                    break;
                case 1:
                    hero = HeroType.Revolver.ToString();
                    break;
                case 2:
                    hero = HeroType.Bazooka.ToString();
                    break;
                case 3:
                    hero = HeroType.Ninjia.ToString();
                    break;
                case 4:
                    hero = HeroType.Firemagic.ToString();
                    break;
                case 5:
                    hero = HeroType.Bowman.ToString();
                    break;
                case 6:
                    hero = HeroType.Police.ToString();
                    break;
                case 7:
                    hero = HeroType.Blackman.ToString();
                    break;
                case 8:
                    hero = HeroType.Clown.ToString();
                    break;
                case 9:
                    hero = HeroType.Qigong.ToString();
                    break;
            }
            setmultiweapon(hero);
        }
        else
        {
            if (golist2.Count != 0)
            {
                for (int i = 0; i < golist2.Count; i++)
                {
                    golist2[i].SetActive(false);
                }
                golist2.Clear();
            }
            model.transform.localScale = Vector3.one;
        }


        //设置技能
        multi.multimessage.Clear();
        // The multimessage and multimagic lists are cleared first, so the new selection replaces
        // the previous entries.
        multi.multimessage.Add(coin[0]);
        multi.multimessage.Add(coin[1]);

        multi.multimagic.Clear();
        for (int i = 0; i < magic.Length; i++)
        {
            multi.multimagic.Add(magic[i]);
        }
    }

    /// <summary>
    /// Works like setfirstweapon but uses golist2 and weaponobject2, always with the 'Default'
    /// weapon; the list ends up empty before the add, so the new object is golist2[0].
    /// </summary>
    private void setmultiweapon(string hero)
    {
        if (golist2.Count != 0)
        {
            for (int i = 0; i < golist2.Count; i++)
            {
                golist2[i].SetActive(false);
                golist2.Clear();
            }
        }

        golist2.Add(Pool.GetGameObject("Hero/" + hero + "/Weapon", "Default", Vector3.one, Quaternion.identity));
        golist2[0].transform.parent = weaponobject2.transform.Find(hero).transform;
        golist2[0].transform.localScale = Vector3.one;
        golist2[0].transform.localPosition = new Vector3(0, 0, 0);
        golist2[0].transform.localRotation = Quaternion.Euler(0, 0, 0);
    }
    #endregion

    /// <summary>
    /// Checks the selection's prerequisite in the stats dictionary. When it is recorded, one pass
    /// sets the lock images and interactable state for missions, chapters and difficulties;
    /// otherwise it shows the locked toast.
    /// </summary>
    private void checkpassed(int harder, int chapter, int mission)
    {
        Debug.LogError(harder + "    " + chapter + "     " + mission);
        Dictionary<string, float> rightpassed = CrossScene.AllInfo.Statistic.Statistic["Summary"]["Add"];
        bool upperchapter = false;
        string sceneid = string.Empty;
        // A later chapter's first mission needs mission 6 of the previous chapter, e.g. difficulty
        // 0, chapter 3 gives '100206'. Otherwise the id is the selection itself, e.g. difficulty
        // 1, chapter 2, mission 3 gives '200203'.
        if (chapter > 1 && mission == 0)
        {
            upperchapter = true;
            sceneid = ((harder + 1) * 100000 + (chapter - 1) * 100 + 6).ToString();
        }
        else
        {
            sceneid = ((harder + 1) * 100000 + chapter * 100 + mission).ToString();
        }
        
        if (rightpassed.ContainsKey(sceneid))
        {
            for (int i = 0; i < Missions.Length; i++)
            {
                // Coming from the previous chapter, the first mission is opened without its own id
                // check.
                if (upperchapter && i == 0)
                {
                    Missions[i].interactable = true;
                    Missions[i].transform.Find("Image").GetComponent<Image>().transform.localScale = Vector3.zero;
                    continue;
                }
                // Each other mission i is locked unless id chapter*100 + i at this difficulty is
                // recorded.
                if ( rightpassed.ContainsKey((((harder + 1) * 100000 +chapter * 100 + i).ToString()))==false)
                {
                    Debug.Log((((harder + 1) * 0100000 + (chapter + 1) * 100 + i)));
                    Missions[i].transform.Find("Image").GetComponent<Image>().transform.localScale = Vector3.one;
                    Missions[i].interactable = false;
                }
                else
                {
                    Debug.Log((((harder + 1) * 0100000 + (chapter) * 100 + i)));
                    Missions[i].interactable = true;
                    Missions[i].transform.Find("Image").GetComponent<Image>().transform.localScale = Vector3.zero;


                }
            }

            // Endless unlocks from the id built from Chapters.Length and Missions.Length. Chapter
            // 1 is always open, and chapter i+1 needs chapter i's mission number Missions.Length.
            if (rightpassed.ContainsKey(((harder + 1) * 100000 + Chapters.Length * 100 + Missions.Length).ToString()))
            {
                Chapters[0].interactable = true;
                Chapters[0].transform.Find("Lock").GetComponent<Image>().transform.localScale = Vector3.zero;
            }
            else
            {
                Chapters[0].interactable = false;
                Chapters[0].transform.Find("Lock").GetComponent<Image>().transform.localScale = Vector3.one;

            }

            Chapters[1].interactable = true;
            Chapters[1].transform.Find("Lock").GetComponent<Image>().transform.localScale = Vector3.zero;


            for (int i = 1; i < Chapters.Length - 1; i++)
            {
                if (rightpassed.ContainsKey(((harder + 1) * 100000 + i * 100 + Missions.Length).ToString()))
                {
                    Chapters[i + 1].interactable = true;
                    Chapters[i + 1].transform.Find("Lock").GetComponent<Image>().transform.localScale = Vector3.zero;
                }
                else
                {
                    Chapters[i + 1].interactable = false;
                    Chapters[i + 1].transform.Find("Lock").GetComponent<Image>().transform.localScale = Vector3.one;

                }
            }

            //hard
            if (mission != 0)
            {
                // For a chosen mission, Hard[i+1] needs the same chapter and mission at difficulty
                // i+1, i.e. prefix (i+2)*100000; locked difficulties are greyed out.
                for (int i = 0; i < Hard.Length - 1; i++)
                {
                    if (rightpassed.ContainsKey(((i + 2) * 100000 + chapter * 100 + mission).ToString()))
                    {
                        Hard[i + 1].interactable = true;
                    }
                    else
                    {
                        Hard[i + 1].interactable = false;
                        Hard[i + 1].image.color = Color.gray;
                    }
                }
            }
            else
            {
                for (int i = 0; i < Hard.Length - 1; i++)
                {
                    // For a chapter's first mission, Hard[i+1] instead needs the chapter's last
                    // mission at difficulty i.
                    if (rightpassed.ContainsKey(((i + 1) * 100000 + chapter * 100 + Missions.Length).ToString()))
                    {
                        Hard[i + 1].interactable = true;
                    }
                    else
                    {
                        Hard[i + 1].interactable = false;
                        Hard[i + 1].image.color = Color.gray;
                    }
                }
            }

        }
        else
        {
            Debug.LogError("选择了未解锁的关卡");
            Toust.Pull(Language.GetText("Toust_Level_Cant_Use"));

        }
    }

    /// <summary>
    /// Decides whether the current selection is playable by looking up its prerequisite scene id,
    /// then refreshes the locks and the Sure button.
    /// </summary>
    private void checkenable(int harder, int chapter, int mission)
    {
        // '100100' is the id checked for chapter 1, mission 0 at every difficulty. With 7 mission
        // buttons: difficulty 0, chapter 2, mission 0 checks chapter 1's last mission, '100107'.
        // Difficulty 1, chapter 2, mission 3 checks '200203', the mission numbered 3 just before
        // it. Chapter 0 checks chapter 3's last mission, '100307' at difficulty 0.
        string sceneid = "100100";
        if (chapter > 1 && mission == 0)
        {
            sceneid = ((harder + 1) * 100000 + (chapter - 1) * 100 + Missions.Length).ToString();
        }
        else if (chapter > 1 && mission > 0)
        {
            sceneid = ((harder + 1) * 100000 + chapter * 100 + mission).ToString();
        }
        else if (chapter == 0)
        {
            sceneid = ((harder + 1) * 100000 + 300 + Missions.Length).ToString();
        }
        else if (chapter == 1 && mission > 0)
        {
            sceneid = ((harder + 1) * 100000 + chapter * 100 + mission).ToString();
        }

        Dictionary<string, float> rightpassed = CrossScene.AllInfo.Statistic.Statistic["Summary"]["Add"];
        // Only key presence is read. On success the three refresh methods rebuild overlays from
        // the choosen* fields rather than from the parameters, and Sure is enabled.
        if (rightpassed.ContainsKey(sceneid))
        {
            //设置关卡解锁
            setmissionsenable();
            //设置难度
            setharderenable();
            //设置章节
            setchaptersenable();

            if (!Sure.interactable)
            {
                Sure.interactable = true;
            }
        }
        else
        {
            // A locked selection shows a toast and disables Sure so clicksure cannot run. Every
            // mission button stays clickable so the player can move to another mission.
            Debug.Log("当前选择关卡未解锁" + sceneid);
            Toust.Pull(Language.GetText("Toust_Level_Cant_Use"));
            if (Sure.interactable)
            {
                Sure.interactable = false;
            }
            for (int i = 0; i < Missions.Length; i++)
            {
                Missions[i].interactable = true;
            }


        }
    }
    /// <summary>
    /// Mission i (from 1) shows its lock image and a grey arrow unless id chapter*100 + i is
    /// recorded at the current difficulty, i.e. the button numbered i before it was passed. For
    /// example, difficulty 0, chapter 2, i 4 checks '100204'. Buttons stay clickable; only the
    /// overlay changes.
    /// </summary>
    private void setmissionsenable()
    {
        string sceneid = string.Empty;
        for (int i = 1; i < Missions.Length; i++)
        {
            sceneid = ((choosenharder + 1) * 100000 + choosenchapter * 100 + i).ToString();
            Missions[i].interactable = true;
            if (CrossScene.AllInfo.Statistic.Statistic["Summary"]["Add"].ContainsKey(sceneid))
            {
                Missions[i].transform.Find("Image").GetComponent<Image>().transform.localScale = Vector3.zero;
                Missions[i].transform.parent.Find("Arrow").GetComponent<Image>().color = Hard[choosenharder].GetComponent<Image>().color;
            }
            else
            {
                Missions[i].transform.Find("Image").GetComponent<Image>().transform.localScale = Vector3.one;
                Missions[i].transform.parent.Find("Arrow").GetComponent<Image>().color = Color.gray;
            }
        }

        // The first mission never shows a lock, and the selected one is made non-interactable so
        // it cannot be picked again.
        Missions[0].interactable = true;
        Missions[0].transform.Find("Image").GetComponent<Image>().transform.localScale = Vector3.zero;

        Missions[choosenmission].interactable = false;
        Debug.Log(choosenmission);
    }
    /// <summary>
    /// Difficulty i (from 1) shows its Background overlay unless the current chapter's last mission
    /// at difficulty i-1 is recorded, because prefix i*100000 belongs to difficulty i-1. Hard[1] in
    /// chapter 2 with 7 missions checks '100207'. The buttons stay interactable either way, and
    /// Hard[0] never has an overlay.
    /// </summary>
    private void setharderenable()
    {
        string sceneid = string.Empty;
        for (int i = 1; i < Hard.Length; i++)
        {
            sceneid = (i * 100000 + choosenchapter * 100 + Missions.Length).ToString();
            if (CrossScene.AllInfo.Statistic.Statistic["Summary"]["Add"].ContainsKey(sceneid))
            {
                Hard[i].interactable = true;
                Hard[i].transform.Find("Background").GetComponent<Image>().transform.localScale = Vector3.zero;

            }
            else
            {
                Hard[i].interactable = true;
                Hard[i].transform.Find("Background").GetComponent<Image>().transform.localScale = Vector3.one;

            }
        }

        Hard[0].interactable = true;
        Hard[0].transform.Find("Background").GetComponent<Image>().transform.localScale = Vector3.zero;
    }
    /// <summary>
    /// Chapter i (from 2) unlocks when chapter i-1's last mission at the current difficulty is
    /// recorded; chapter 3 at difficulty 1 with 7 missions checks '200207'. Unlike missions and
    /// difficulties, locked chapters are made non-interactable.
    /// </summary>
    private void setchaptersenable()
    {
        string sceneid = string.Empty;
        for (int i = 2; i < Chapters.Length; i++)
        {
            sceneid = ((choosenharder + 1) * 100000 + (i - 1) * 100 + Missions.Length).ToString();
            if (CrossScene.AllInfo.Statistic.Statistic["Summary"]["Add"].ContainsKey(sceneid))
            {
                Chapters[i].interactable = true;
                Chapters[i].transform.Find("Lock").GetComponent<Image>().transform.localScale = Vector3.zero;
            }
            else
            {
                Chapters[i].interactable = false;
                Chapters[i].transform.Find("Lock").GetComponent<Image>().transform.localScale = Vector3.one;
            }
        }

        // Chapter 1 is always open.
        Chapters[1].interactable = true;
        Chapters[1].transform.Find("Lock").GetComponent<Image>().transform.localScale = Vector3.zero;

        // Endless unlocks from chapter 3's last mission, the same id checkenable uses for chapter
        // 0.
        if (CrossScene.AllInfo.Statistic.Statistic["Summary"]["Add"].ContainsKey(((choosenharder + 1) * 100000 + 300 + Missions.Length).ToString()))
        {
            Chapters[0].interactable = true;
            Chapters[0].transform.Find("Lock").GetComponent<Image>().transform.localScale = Vector3.zero;
        }
        else
        {
            Chapters[0].interactable = false;
            Chapters[0].transform.Find("Lock").GetComponent<Image>().transform.localScale = Vector3.one;
        }
    }
}
