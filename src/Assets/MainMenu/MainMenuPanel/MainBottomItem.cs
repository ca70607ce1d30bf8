/*
 * Drives the bottom strip of the main menu. It shows the player's name, rank badge and honor
 * progress bar, title text, and a red dot once a reward timer has passed. It also swaps between a
 * PvP start button and a PvE start button. Init (called by the owning panel) and Unity's Start
 * each look up their own child widgets, so methods that touch those widgets work only after the
 * matching setup has run. A PvP start begins matchmaking and waits in a coroutine for an AI match
 * signal before loading the loading scene. A PvE start posts a level-entry request, and a success
 * stores the returned technology bonuses before the Pve scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Define;
using System;

public class MainBottomItem : MainMenuItem
{
    Button gameStart;
    Text btnText;
    Button PveStart;
    Text PveText;
    Button pvemode;
    Button pvpmode;
    Button RankAndRenownBtn;
    Text playerName;
    Text playerrenown;
    Button TitleBtn;
    Text titlecontent;

    Image rankIcon;
    Image honorSlider;
    Text rankLevel, rankTitle;

    Image GameStartimg;
    Text GameStarttext;
    /// <summary>
    /// Seconds elapsed since the first box's StartTime, recomputed every frame by Update.
    /// </summary>
    long renowntime;

    Image Redpoint;

    /// <summary>
    /// Forces the first SetHonor call to refresh the rank icon and labels even when the rank
    /// manager reports no change.
    /// </summary>
    bool isFirest = true;
    Color Gamestartcolor;
    /// <summary>
    /// Guards EnterPve against sending a second request while one is in flight. SendPVEMessage
    /// clears it when the request fails or finishes.
    /// </summary>
    bool isEnterPve;

    public override void Init(MainMenuPanel panel, Transform parent, bool isZero)
    {
        // Every lookup here uses a fixed child path. Transform.Find returns null for a missing
        // path, and the GetComponent call then throws.
        base.Init(panel, parent, isZero);

        TitleBtn = transform.Find("Btn-Title/Title/Button").GetComponent<Button>();
        TitleBtn.onClick.AddListener(
            () =>
            {
                SoundManager.instance.Play("btn-change");
                BoothManager.Instance.PanelPush("Title", transform.root);
            }
            );

        titlecontent = transform.Find("Btn-Title/Title").GetComponent<Text>();

        RankAndRenownBtn = transform.Find("Btn-RankAndRenown").GetComponent<Button>();
        // The panel wires this button's navigation itself. The listener added below only plays the
        // click sound.
        panel.RegisterButtonEvent(RankAndRenownBtn, parent.parent);
        RankAndRenownBtn.onClick.AddListener(
            () =>
            {
                SoundManager.instance.Play("btn-change");
            });

        // honorSlider is assigned only here, so SetHonor's null check is what makes it return
        // early before Init has run.
        honorSlider = transform.Find("Bottom/Icon/Line/Line").GetComponent<Image>();
        rankIcon = transform.Find("Bottom/Icon").GetComponent<Image>();
        rankLevel = transform.Find("Bottom/Icon/LableIcon/Level").GetComponent<Text>();
        rankTitle = transform.Find("Bottom/Icon/LableIcon/Title").GetComponent<Text>();

        playerrenown = transform.Find("Bottom/Icon/Renown/Text").GetComponent<Text>();
    }

    void Start()
    {
        gameStart = transform.Find("GameStartButton").GetComponent<Button>();
        GameStartimg = gameStart.GetComponent<Image>();
        // Stores the button's original colour before OnGameStartClick can turn it gray.
        Gamestartcolor = GameStartimg.color;
        GameStarttext = gameStart.transform.GetChild(0).gameObject.GetComponent<Text>();

        playerName = transform.Find("Bottom/Icon/PlayerName").GetComponent<Text>();
        btnText = gameStart.transform.Find("Text").GetComponent<Text>();
        // The name is written both before and after the multilingual registration. The later write
        // is the value left showing.
        playerName.text = CrossScene.AllInfo.Name;
        SetText();
        // Registering SetText means the start button's label is rewritten whenever the language
        // changes, not just once here.
        Multilingual.RegisterMultilingual(SetText);
        gameStart.onClick.AddListener(OnGameStartClick);
        playerName.text = CrossScene.AllInfo.Name;

        Redpoint = transform.Find("Bottom/RedPoint").GetComponent<Image>();
        // Hidden by scale rather than deactivation. Update both restores the scale and toggles the
        // active state when the timer expires.
        Redpoint.transform.localScale = Vector3.zero;

        PveStart = transform.Find("PveStartButton").GetComponent<Button>();
        // PvE controls start hidden at zero scale. changgetopve and changetopvp swap visibility by
        // scale, so the buttons stay active and keep their listeners.
        PveStart.transform.localScale = Vector3.zero;
        PveText = PveStart.transform.Find("Text").GetComponent<Text>();
        PveText.text = Multilingual.GetLanguage("Btn_GameStart");
        // Two separate listeners fire in the order they were added: first the entry request, then
        // the sound.
        PveStart.onClick.AddListener(
            () =>
            {
                EnterPve();
            });
        PveStart.onClick.AddListener(
            () =>
            {
                SoundManager.instance.Play("btn-change");
            }
            );

        pvemode = transform.Find("PveMode").GetComponent<Button>();
        pvemode.transform.localScale = Vector3.zero;
        pvemode.onClick.AddListener(
            () =>
            {
                BoothManager.Instance.PanelPush("MissionSelect", transform.root);
            });

        pvpmode = transform.Find("PvpMode").GetComponent<Button>();
        pvpmode.onClick.AddListener(
            () =>
            {
                BoothManager.Instance.PanelPush("GameMode", transform.root);
            });
    }

    void Update()
    {
        // Runs every frame and reads blist[0], so the box list must hold at least one entry.
        // StartTime equal to 666666 skips the timer and hides the dot.
        if (CrossScene.AllInfo.box.blist[0].StartTime != 666666)
        {
            // StartTime is multiplied by 10000 to turn milliseconds into TimeSpan ticks. It is
            // then added to the fixed base DateTime and subtracted from XTime.Now to get whole
            // elapsed seconds.
            renowntime = (long)(XTime.Now - (new DateTime(1970, 1, 1, 8, 0, 0) + new TimeSpan(CrossScene.AllInfo.box.blist[0].StartTime * 10000))).TotalSeconds;
            // The dot appears once at least 1800 seconds (30 minutes) have passed. For example,
            // 1799 elapsed seconds leaves it hidden and 1800 shows it.
            if (1800 - renowntime <= 0)
            {
                Redpoint.transform.localScale = Vector3.one;
                Redpoint.gameObject.SetActive(true);
            }
            else
            {
                Redpoint.gameObject.SetActive(false);
            }
        }
        else
        {
            Redpoint.gameObject.SetActive(false);
        }

    }

    void SetText()
    {
        btnText.text = Multilingual.GetLanguage("Btn_GameStart");
    }

    void OnGameStartClick()
    {
        // When matching is not allowed, the button is grayed out, its label is replaced with a
        // fixed disabled text, and the server's message is shown as a toast for 3 seconds.
        if (CrossScene.Matchable)
        {
            HeroListInfo.Instance.ConfirmCurrentSelectHero();
            // Keeps any scene load from activating while matchmaking runs. AiEnter turns
            // activation back on only after an AI match arrives.
            Loading.allowSceneActivation = false;
            SoundManager.instance.Play("gameStart");
            // The server address is chosen from the currently selected fight mode before
            // matchmaking starts.
            Client.SetServerip(HeroListInfo.Instance.currentFightMode);
            Debug.Log(HeroListInfo.Instance.currentFightMode.ToString());
            MatchManager.Instance.StartMatch();
            // Registers this item with the match manager only the first time, so a later start
            // keeps the existing reference.
            if (MatchManager.Instance.mainBottomItem == null)
            {
                MatchManager.Instance.mainBottomItem = this;
            }
            // Started by name on purpose: StopCoroutine(string) in StopMatchingAI can stop only
            // coroutines that were started by name.
            StartCoroutine("AiEnter");
        }
        else
        {

            GameStartimg.color = Color.gray;
            GameStarttext.text = "已禁用";
            Toust.Pull(CrossScene.ForbidMatchMsg, 3f, 0.5f);
        }
    }



    IEnumerator AiEnter()
    {
        // Polls once per frame until the network layer raises the AI-match flag. There is no
        // timeout; StopMatchingAI is the way to end the wait.
        while (!Net_in.isMatchAi)
        {
            yield return null;
        }
        // Clears the flag first, so the next match attempt waits for a new signal instead of
        // passing straight through.
        Net_in.isMatchAi = false;
        MatchManager.Instance.CancelMatch();
        // The Loading scene reads Loading.scene to decide where to go next. Here that is
        // "networking", with activation now allowed.
        Loading.scene = "networking";
        Loading.allowSceneActivation = true;
        AiMatching.Instance.Matching(HeroListInfo.Instance.currentFightMode);
        SceneManager.LoadScene("Loading");
    }

    public void StopMatchingAI()
    {
        StopCoroutine("AiEnter");
    }

    /// <summary>
    /// 设置荣耀UI
    /// </summary>
    /// <param name="pp">升级UI池</param>
    public void SetHonor(PromotionPanel pp)
    {
        // Returns when Init has not run yet. Without this check, every widget lookup below would
        // throw on null.
        if (honorSlider == null)
        {
            return;
        }
        // A rank-level promotion plays the promotion panel over this menu, passing the menu's
        // canvas group. When pp is null, the animation is skipped but the UI below still updates.
        if (RankFameManager.Instance.CheckRankLevel() && pp != null)
        {
            pp.Play(transform.root, true, mainMenuPanel.canvasGroup);
        }

        // The icon and labels are rebuilt only on a rank change or on the first call. The renown
        // text and the fill bar below update on every call.
        if (RankFameManager.Instance.CheckChangeRank() || isFirest)
        {
            if (isFirest)
            {
                isFirest = false;
            }
            PanelBase panelBase = BoothManager.Instance.GetPanel("RankAndRenown");
            if (panelBase != null)
            {
                ((RankAndRenownPanel)panelBase).SetHonorInfo();
            }
            // Ranks are 1-based and the sprite array is 0-based. Rank 1 uses sprite 0, and a rank
            // of 0 or above the array length throws.
            rankIcon.sprite = RankFameManager.Instance.RankIconSprites[RankFameManager.Instance.CurrentRank - 1];

            // The localized "Rank_N" entry must hold at least one '_' to split into level text and
            // title text. Without one, tempInfo[1] throws.
            string[] tempInfo = Multilingual.GetLanguage("Rank_" + RankFameManager.Instance.CurrentRank).Split('_');
            rankLevel.text = tempInfo[0];
            rankTitle.text = tempInfo[1];
        }
        playerrenown.text = CrossScene.AllInfo.Honor.ToString();
        // The fill is the share of honor earned within the current rank band. For example, Honor
        // 150 with LastMax 100 and Max 200 gives 50 / 100 = 0.5.
        float temp = (float)CrossScene.AllInfo.Honor - (float)RankFameManager.Instance.LastMaxRankFame;
        float temp1 = RankFameManager.Instance.MaxRankFame - RankFameManager.Instance.LastMaxRankFame;
        float temp2 = (float)(temp / temp1);
        honorSlider.fillAmount = temp2;
    }


    public void settitle()
    {
        // Every title string is concatenated with no separator, so the label shows them run
        // together.
        StringBuilder sb = new StringBuilder(25);
        if (CrossScene.AllInfo.title == null)
        {
            return;
        }
        if (CrossScene.AllInfo.title.title.Count > 0)
        {
            for (int i = 0; i < CrossScene.AllInfo.title.title.Count; i++)
            {

                sb.Append(CrossScene.AllInfo.title.title[i]);
            }
        }
        titlecontent.text = sb.ToString();
        // The label width grows with the text: 45 units per character plus 20 of padding, at a
        // fixed height of 60. Three characters give 155 x 60, and empty text gives 20 x 60 with
        // the colour left unchanged.
        if (sb.ToString().Length == 0)
        {
            titlecontent.GetComponent<RectTransform>().sizeDelta = new Vector2(20, 60);
        }
        else
        {
            titlecontent.GetComponent<RectTransform>().sizeDelta = new Vector2(45 * (sb.ToString().Length) + 20, 60);
            // isRandom equal to 0 paints the title in a fixed blue (54, 163, 255), and any other
            // value paints it yellow.
            if (CrossScene.AllInfo.title.isRandom == 0)
            {
                titlecontent.color = new Color32(54, 163, 255, 255);
            }
            else
            {
                titlecontent.color = Color.yellow;
            }
        }
    }

    /// <summary>
    /// 设置Pve按钮内容
    /// </summary>
    public void setpvecontent()
    {
        Debug.Log("设置Pve按钮内容");
        // Reads difficulty, chapter and mission from the shared PvE selection. mission is lowered
        // by one here and raised by one again when printed, so the shown number equals the stored
        // one.
        int harder = HeroListInfo.Instance.pveModelInfo.harder;            //难度
        int chapter = HeroListInfo.Instance.pveModelInfo.chapter;            //关卡
        int mission = HeroListInfo.Instance.pveModelInfo.mission - 1;
        string tempstr0 = string.Empty;
        string tempstr1 = string.Empty;
        Text btnText = pvemode.transform.Find("Text").GetComponent<Text>();
        int temenergycost = 0;
        // Only difficulties 0 to 2 set a label and a cost of 2, 4 or 6. Any other value leaves an
        // empty prefix and a cost of 0.
        if (harder == 0)
        {
            tempstr0 = Multilingual.GetLanguage("Mission_NHard0");
            temenergycost = 2;
        }
        else if (harder == 1)
        {
            tempstr0 = Multilingual.GetLanguage("Mission_NHard1");
            temenergycost = 4;
        }
        else if (harder == 2)
        {
            tempstr0 = Multilingual.GetLanguage("Mission_NHard2");
            temenergycost = 6;
        }
        // Chapter 0 shows only the difficulty and chapter names with no mission number. Chapters 1
        // to 3 add " <chapter>-<mission>", so difficulty 1, chapter 2, mission 3 reads "<Hard1>
        // <Chapter2>-3". Other chapters leave the text unchanged.
        switch (chapter)
        {
            case 0:
                tempstr1 = Multilingual.GetLanguage("Mission_Chapter0");
                btnText.text = tempstr0 + tempstr1;
                break;
            case 1:
                tempstr1 = Multilingual.GetLanguage("Mission_Chapter1");
                btnText.text = tempstr0 + " " + tempstr1 + "-" + (mission + 1);
                break;
            case 2:
                tempstr1 = Multilingual.GetLanguage("Mission_Chapter2");
                btnText.text = tempstr0 + " " + tempstr1 + "-" + (mission + 1);
                break;
            case 3:
                tempstr1 = Multilingual.GetLanguage("Mission_Chapter3");
                btnText.text = tempstr0 + " " + tempstr1 + "-" + (mission + 1);
                break;
        }
        // The energy cost is written to the sibling "Text1" under the same parent as the label.
        btnText.transform.parent.Find("Text1").GetComponent<Text>().text = Multilingual.GetLanguage("Mission_EnergyCost") + temenergycost;
    }

    //转到pvp模式
    public void changetopvp()
    {
        // Uses the buttons found in Start, so calling this before Start runs throws on null
        // fields.
        PveStart.transform.localScale = Vector3.zero;
        pvemode.transform.localScale = Vector3.zero;
        gameStart.transform.localScale = Vector3.one;
        pvpmode.transform.localScale = Vector3.one;
    }

    //转到pve模式
    public void changgetopve()
    {
        // Mirror of changetopvp: the PvP buttons shrink to zero and the PvE buttons return to full
        // scale.
        gameStart.transform.localScale = Vector3.zero;
        pvpmode.transform.localScale = Vector3.zero;
        PveStart.transform.localScale = Vector3.one;
        pvemode.transform.localScale = Vector3.one;
    }

    #region Pve信息获取
    private string GetMissionID()
    {
        // Builds a six-digit-range id from difficulty (100000 per step, starting at 100000),
        // chapter x 100, and mission. Difficulty 1, chapter 2, mission 5 gives 200000 + 200 + 5 =
        // 200205. An unmatched difficulty contributes 0.
        int tempid = 0;
        switch (HeroListInfo.Instance.pveModelInfo.harder)
        {
            case 0:
                tempid = tempid + 100000;
                break;
            case 1:
                tempid = tempid + 200000;
                break;
            case 2:
                tempid = tempid + 300000;
                break;
            case 3:
                tempid = tempid + 400000;
                break;
        }
        tempid = tempid + HeroListInfo.Instance.pveModelInfo.chapter * 100;
        // mission is added without the minus-one adjustment that setpvecontent applies.
        tempid = tempid + HeroListInfo.Instance.pveModelInfo.mission;
        return tempid.ToString();
    }

    private string GetEndlessID()
    {
        // Endless mode has one id per difficulty. Any other difficulty logs an error and falls
        // back to the difficulty-0 id.
        switch (HeroListInfo.Instance.pveModelInfo.harder)
        {
            case 0:
                return "100000";
            case 1:
                return "200000";
            case 2:
                return "300000";
        }
        Debug.LogError(HeroListInfo.Instance.pveModelInfo.harder + "   难度信息错误");
        return "100000";
    }

    private int GetMissionEnergycost()
    {
        int tempenergycost = 0;
        // Cost per mission grows by 2 per difficulty step, from 2 up to 8. An unmatched difficulty
        // costs 0.
        switch (HeroListInfo.Instance.pveModelInfo.harder)
        {
            case 0:
                tempenergycost = tempenergycost + 2;
                break;
            case 1:
                tempenergycost = tempenergycost + 4;
                break;
            case 2:
                tempenergycost = tempenergycost + 6;
                break;
            case 3:
                tempenergycost = tempenergycost + 8;
                break;
        }
        return tempenergycost;
    }

    private int GetEndlessEnergycost()
    {
        int tempenergycost = 0;
        // Endless mode costs 8 for difficulties 0 to 2 and 0 for anything else.
        switch (HeroListInfo.Instance.pveModelInfo.harder)
        {
            case 0:
                tempenergycost = tempenergycost + 8;
                break;
            case 1:
                tempenergycost = tempenergycost + 8;
                break;
            case 2:
                tempenergycost = tempenergycost + 8;
                break;
        }
        return tempenergycost;
    }


    private string GetId()
    {
        // Dispatches on the selected PvE mode. The empty string for any other mode makes int.Parse
        // in EnterPve throw a FormatException.
        switch (HeroListInfo.Instance.pveModelInfo.pveMode)
        {
            case PveMode.Mission:
                return GetMissionID();
            case PveMode.Endless:
                return GetEndlessID();
            default:
                return string.Empty;
        }
    }

    private int GetEnergycost()
    {
        // Returns 0 for modes other than Mission and Endless, so SendPVEMessage then deducts
        // nothing.
        switch (HeroListInfo.Instance.pveModelInfo.pveMode)
        {
            case PveMode.Mission:
                return GetMissionEnergycost();
            case PveMode.Endless:
                return GetEndlessEnergycost();
            default:
                return 0;
        }
    }
    #endregion

    private void EnterPve()
    {
        if (!isEnterPve)
        {
            isEnterPve = true;
            // The id is parsed to int here before the request is built. The flag is set first so
            // repeated clicks during the request do nothing.
            StartCoroutine(SendPVEMessage(CrossScene.AllInfo.OnlyCode, int.Parse(GetId()), LevelState.ENTER_LEVEL, string.Empty));
        }
    }

    public IEnumerator SendPVEMessage(string OnlyCode, int LevelID, LevelState State, string Value)
    {
        // The LevelControl is serialized with DataZip into Request.bys, and the Request is then
        // sent as JSON in the "PVE" form field.
        WWWForm form = new WWWForm();
        LevelControl Control = new LevelControl();
        Control.ID = LevelID;
        Control.State = State;
        Control.OnlyCode = OnlyCode;
        Control.Value = Value;
        Request request = new Request();
        request.bys = DataZip.Serialize(Control);
        form.AddField("PVE", JsonUtility.ToJson(request));

        WWW w = new WWW(UploadData.Server, form);
        // Waits for the POST to finish. A transport error logs, clears the in-flight flag and ends
        // the coroutine without reading a response.
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.LogError(w.error);
            isEnterPve = false;
            yield break;
        }
        // The response body is DataZip-serialized, not JSON. Its Code selects how the client
        // reacts.
        Response response = DataZip.DeSerialize<Response>(w.bytes);
        switch (response.Code)
        {
            case ResponseCode.PVE_SUCCESS_ENTER://关卡服务器成功验证队伍，并将信息发送过来
                PVEInfo info = DataZip.DeSerialize<PVEInfo>(response.bys);

                foreach (var weapons in info.weapons)
                {
                    // The indexer stores each weapon under its hero, so a later entry for the same
                    // hero replaces an earlier one.
                    HeroListInfo.Instance.graduate.weaponInfo[weapons.Hero] = weapons;

                }
                // Each countStudio ID maps one technology bonus onto the matching graduate field.
                // IDs 21 and 31 are truncated to int for integer fields.
                HeroListInfo.Instance.graduate.hpIncrease = countStudio(0, info);
                HeroListInfo.Instance.graduate.atkIncrease = countStudio(1, info);

                HeroListInfo.Instance.graduate.callFireSkillIncrease.damage = countStudio(20, info);
                HeroListInfo.Instance.graduate.callFireSkillIncrease.number = (int)countStudio(21, info);
                HeroListInfo.Instance.graduate.callFireSkillIncrease.cd = countStudio(22, info);

                HeroListInfo.Instance.graduate.timeStillnessIncrease.time = countStudio(30, info);
                HeroListInfo.Instance.graduate.timeStillnessIncrease.damage = (int)countStudio(31, info);
                HeroListInfo.Instance.graduate.timeStillnessIncrease.cd = countStudio(32, info);

                HeroListInfo.Instance.graduate.wallIncrease = countStudio(4, info);

                HeroListInfo.Instance.graduate.enemyBombIncrease.damage = countStudio(50, info);
                HeroListInfo.Instance.graduate.enemyBombIncrease.slow = countStudio(51, info);
                HeroListInfo.Instance.graduate.enemyBombIncrease.time = countStudio(52, info);
                // LoadScene in single mode swaps scenes on the next frame, so the energy deduction
                // and flag reset below still run in this frame.
                SceneManager.LoadScene("Pve");
                CrossScene.AllInfo.Pve.Engery -= GetEnergycost();
                Debug.Log(GetEnergycost());
                break;
            case ResponseCode.PVE_LEVEL_CANT_ACTIVE:
                Toust.Pull(Language.GetText("Toust_Level_Cant_Use"), 1f, 1f);
                break;
            case ResponseCode.PVE_LEVEL_NOT_ACTIVE://关卡状态属于未开启
                // For a level that is not open, the server sends its own message as UTF-8 bytes in
                // the body, which is shown directly.
                Toust.Pull(Encoding.UTF8.GetString(response.bys), 1f, 1f);
                break;
            case ResponseCode.PVE_SETTLEMENT_DATA_EXCEPTION:
                break;
            case ResponseCode.PVE_SETTLEMENT_SUCCESS:
                break;
            case ResponseCode.PVE_LEVEL_NOT_ENOUGH_ENERGY:
                Toust.Pull(Language.GetText("Toust_Level_Energy_Not_Enough"), 1f, 1f);
                break;
        }
        // Reached after every handled or unhandled response code, so another entry attempt is
        // allowed afterwards.
        isEnterPve = false;
    }

    /// <summary>
    /// Every branch scales a technology level by its localized maximum level and maximum parameter.
    /// For example, Level 5 with max level "10" and param "20" gives 5 / 10 x 20 / 100 = 0.1.
    /// float.Parse throws if those localized entries are not numbers.
    /// </summary>
    private static float countStudio(int ID, PVEInfo info)
    {
        float temp = 0;
        // A missing dictionary is replaced with an empty one on info itself, so every ContainsKey
        // below is treated as absent.
        if (info.message.Technologys == null)
        {
            info.message.Technologys = new Dictionary<int, Technology>();
        }
        // An ID that matches no case returns 0. A missing technology puts 0 in the numerator,
        // leaving each case's base value: 0, 3, 1, 3.5 or 100.
        switch (ID)
        {
            case 0:
                if (info.message.Technologys.ContainsKey(10000))
                {
                    temp = (((float)info.message.Technologys[10000].Level / float.Parse(Multilingual.GetLanguage("Project_MaxLevel0"))) * float.Parse(Multilingual.GetLanguage("Project_MaxParam0"))) / 100;
                }
                else
                {
                    temp = (((0) / float.Parse(Multilingual.GetLanguage("Project_MaxLevel0"))) * float.Parse(Multilingual.GetLanguage("Project_MaxParam0"))) / 100;
                }
                break;
            case 1:
                if (info.message.Technologys.ContainsKey(10001))
                {
                    temp = ((float)info.message.Technologys[10001].Level / float.Parse(Multilingual.GetLanguage("Project_MaxLevel1")) * float.Parse(Multilingual.GetLanguage("Project_MaxParam1"))) / 100;
                }
                else
                {
                    temp = ((0) / float.Parse(Multilingual.GetLanguage("Project_MaxLevel1")) * float.Parse(Multilingual.GetLanguage("Project_MaxParam1"))) / 100;
                }
                break;
            case 20:
                if (info.message.Technologys.ContainsKey(10002))
                {
                    // Parameter lists separated by '|' hold one value per sub-stat. Index 0 feeds
                    // damage here, index 2 feeds the count in case 21, and index 1 feeds cooldown
                    // in case 22.
                    temp = ((float)info.message.Technologys[10002].Level / float.Parse(Multilingual.GetLanguage("Project_MaxLevel2")) * float.Parse(Multilingual.GetLanguage("Project_MaxParam2").Split('|')[0])) / 100;
                }
                else
                {
                    temp = ((0) / float.Parse(Multilingual.GetLanguage("Project_MaxLevel2")) * 150) / 100;
                }
                break;
            case 21:
                int temp21 = 0;
                if (info.message.Technologys.ContainsKey(10002))
                {
                    // The fraction is divided by 0.5 and truncated, then added to a base count of
                    // 3. For example, 0.3 gives 0.6, which truncates to 0, for a total of 3; 0.5
                    // gives 1, for a total of 4.
                    temp21 = (int)(((float)info.message.Technologys[10002].Level / float.Parse(Multilingual.GetLanguage("Project_MaxLevel2")) * float.Parse(Multilingual.GetLanguage("Project_MaxParam2").Split('|')[2])) / 100 / 0.5f);
                }
                else
                {
                    temp21 = (int)(((0) / float.Parse(Multilingual.GetLanguage("Project_MaxLevel2")) * 150) / 100 / 0.5f);
                }
                temp = 3 + temp21;
                break;
            case 22:
                float temp22 = 0;
                if (info.message.Technologys.ContainsKey(10002))
                {
                    temp22 = ((float)info.message.Technologys[10002].Level / float.Parse(Multilingual.GetLanguage("Project_MaxLevel2")) * float.Parse(Multilingual.GetLanguage("Project_MaxParam2").Split('|')[1])) / 100;
                }
                else
                {
                    temp22 = ((0) / float.Parse(Multilingual.GetLanguage("Project_MaxLevel2")) * 150) / 100;
                }
                // Cooldown multiplier falls from 1 by half the fraction. A fraction of 0.2 gives
                // 0.9.
                temp = 1 - temp22 * 0.5f;
                break;
            case 30:
                float temp30 = 0;
                if (info.message.Technologys.ContainsKey(10003))
                {
                    temp30 = (float)info.message.Technologys[10003].Level / float.Parse(Multilingual.GetLanguage("Project_MaxLevel3")) * float.Parse(Multilingual.GetLanguage("Project_MaxParam3").Split('|')[0]) / 100;
                }
                else
                {
                    temp30 = (0 / float.Parse(Multilingual.GetLanguage("Project_MaxLevel3")) * 150) / 100;
                }
                // Stillness time scales a base of 3.5 seconds. A fraction of 0.2 gives 3.5 x 1.2 =
                // 4.2.
                temp = 3.5f * (1 + temp30);
                break;
            case 31:
                float temp31 = 0;
                if (info.message.Technologys.ContainsKey(10003))
                {
                    temp31 = (float)info.message.Technologys[10003].Level / float.Parse(Multilingual.GetLanguage("Project_MaxLevel3")) * float.Parse(Multilingual.GetLanguage("Project_MaxParam3").Split('|')[2]) / 100;
                }
                else
                {
                    temp31 = (0 / float.Parse(Multilingual.GetLanguage("Project_MaxLevel3")) * 150) / 100;
                }
                // Stillness damage is 5 times the fraction, which the caller truncates to int. A
                // fraction of 0.3 gives 1.5, stored as 1.
                temp = 5 * temp31;
                break;
            case 32:
                float temp32 = 0;
                if (info.message.Technologys.ContainsKey(10003))
                {
                    temp32 = (float)info.message.Technologys[10003].Level / float.Parse(Multilingual.GetLanguage("Project_MaxLevel3")) * float.Parse(Multilingual.GetLanguage("Project_MaxParam3").Split('|')[1]) / 100;
                }
                else
                {
                    temp32 = (0 / float.Parse(Multilingual.GetLanguage("Project_MaxLevel3")) * 150) / 100;
                }
                temp = 1 - temp32 * 0.5f;
                break;
            case 4:
                float temp4 = 0;
                if (info.message.Technologys.ContainsKey(10004))
                {
                    temp4 = (float)info.message.Technologys[10004].Level / float.Parse(Multilingual.GetLanguage("Project_MaxLevel4")) * float.Parse(Multilingual.GetLanguage("Project_MaxParam4")) / 100;
                }
                else
                {
                    temp4 = (0 / float.Parse(Multilingual.GetLanguage("Project_MaxLevel4")) * float.Parse(Multilingual.GetLanguage("Project_MaxParam4"))) / 100;
                }
                // Wall value scales a base of 100. A fraction of 0.25 gives 125.
                temp = 100 * (1 + temp4);
                break;
            case 50:
                float temp50 = 0;
                if (info.message.Technologys.ContainsKey(10005))
                {
                    temp50 = (float)info.message.Technologys[10005].Level / float.Parse(Multilingual.GetLanguage("Project_MaxLevel5")) * float.Parse(Multilingual.GetLanguage("Project_MaxParam5").Split('|')[0]) / 100;
                }
                else
                {
                    temp50 = (0 / float.Parse(Multilingual.GetLanguage("Project_MaxLevel5")) * 150) / 100;
                }
                // Enemy-bomb damage, slow and time (IDs 50 to 52) each keep 60% of their fraction.
                // A fraction of 0.5 gives 0.3.
                temp = temp50 * 0.6f;
                break;
            case 51:
                float temp51 = 0;
                if (info.message.Technologys.ContainsKey(10005))
                {
                    temp51 = (float)info.message.Technologys[10005].Level / float.Parse(Multilingual.GetLanguage("Project_MaxLevel5")) * float.Parse(Multilingual.GetLanguage("Project_MaxParam5").Split('|')[1]) / 100;
                }
                else
                {
                    temp51 = (0 / float.Parse(Multilingual.GetLanguage("Project_MaxLevel5")) * 150) / 100;
                }
                temp = temp51 * 0.6f;
                break;
            case 52:
                float temp52 = 0;
                if (info.message.Technologys.ContainsKey(10005))
                {
                    // This branch uses a fixed parameter of 2 instead of a localized one. Level 5
                    // out of 10 gives 5 / 10 x 2 / 100 = 0.01.
                    temp52 = (float)info.message.Technologys[10005].Level / float.Parse(Multilingual.GetLanguage("Project_MaxLevel5")) * 2 / 100;
                }
                else
                {
                    temp52 = (0 / float.Parse(Multilingual.GetLanguage("Project_MaxLevel5")) * 150) / 100;
                }
                temp = temp52 * 0.6f;
                break;
        }
        return temp;
    }


}
