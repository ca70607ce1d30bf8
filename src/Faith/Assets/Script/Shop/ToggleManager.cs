/*
 * Drives a panel that switches between a rank view and a renown view with two toggles, and runs a
 * timed reward box. Awake resolves every child reference through Init before anything uses them.
 * OnEnable refreshes the reward text, rank icon and player info, and derives the remaining
 * countdown from the stored box start time. FixedUpdate ticks that countdown, and openrenownbox
 * restarts it when the box is claimed. The ifrenown flag, set by the toggle handlers, decides
 * which statistic and which panel the player entry uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleManager : MonoBehaviour
{
    // 各类型toggle选中，颜色显示变化
    private Toggle rank;
    private Toggle renown;
    private Image rankimage;
    private Image renownimage;
    private Image renownlevel;
    private Button box;
    private Text coinnumber;
    private Text rewardtime;
    private Text rewardtimenext;
    private Text rewardnext;
    private string hour;
    private string minute;
    private string second;
    /// <summary>
    /// Seconds left before the reward box can be opened; at or below zero the box is shown and
    /// clicking it opens it.
    /// </summary>
    private float time;

    //判断是否是选中勋章模式
    private bool ifrenown;
    #region 多语言

    private Text _reward;
    private Text _rewardtime;
    private Text _rewardget;
    private Text _rank;
    private Text _renown;
    private Text _togglerank;
    private Text _togglerenown;
    #endregion
    //玩家信息展示
    private Button playerself;
    private Text playername;
    public Text playerrank;
    public Text playerrenown;
    private Image playerIcon;
    private Image playerIcon2;

    private RankPanel rankpanel;
    private RenownPanel renownpanel;
    private Image rewardpanel;

    private int rankmode;
    private int renownmode;
    #region Mono
    void FixedUpdate()
    {
        // The countdown drops by the fixed time step on each FixedUpdate call; no ticks happen
        // while the object is disabled, and OnEnable recomputes it from the stored start time.
        time -= Time.fixedDeltaTime;
        if (time > 0)
        {
            box.transform.localScale = Vector3.zero;
            if (time > 0)
            {
                // Whole seconds are split into zero-padded HH:MM:SS; for example 3725.4 truncates
                // to 3725, giving hour 1, minute 125/60 = 2 and second 5, shown as 01:02:05.
                if ((int)time / 3600 <= 9)
                {
                    hour = "0" + ((int)time / 3600).ToString();
                }
                else
                {
                    hour = ((int)time / 3600).ToString();
                }
                if ((int)time % 3600 / 60 <= 9)
                {
                    minute = "0" + ((int)time % 3600 / 60).ToString();
                }
                else
                {
                    minute = ((int)time % 3600 / 60).ToString();
                }
                if ((int)time % 3600 % 60 <= 9)
                {
                    second = "0" + ((int)time % 3600 % 60).ToString();
                }
                else
                {
                    second = ((int)time % 3600 % 60).ToString();
                }
                rewardtime.text = hour + ":" + minute + ":" + second;
            }
        }
        else if (time <= 0)
        {
            // Once expired, the countdown text is hidden and the claim box is shown; this repeats
            // every tick until openrenownbox resets time.
            rewardtime.text = "00:00:00";
            rewardtime.transform.localScale = Vector3.zero;
            box.transform.localScale = Vector3.one;
        }
    }
    void Awake()
    {

        // Init must run first because every later step, including SetRankInfo and SetText, uses
        // the references it finds.
        Init();
        SetRankInfo(RankFameManager.Instance.CurrentRank);
        rank.onValueChanged.AddListener(rankchange);
        renown.onValueChanged.AddListener(renownchange);
        SetText();
        Multilingual.RegisterMultilingual(SetText);
    }

    void OnEnable()
    {
        Setconcent();
    }

    #endregion
    public void SetRankInfo(int currentRank)
    {
        // Ranks are 1-based: rank 1 uses sprite index 0, so a rank of 0 or one above the sprite
        // count would throw.
        renownlevel.sprite = RankFameManager.Instance.RankIconSprites[currentRank - 1];
    }
    #region Command
    private void SetText()
    {
        _togglerank.text = Multilingual.GetLanguage("Toggle_Rank");
        _togglerenown.text = Multilingual.GetLanguage("Toggle_Renown");

        _rank.text = Multilingual.GetLanguage("Toggle_Rank");
        _renown.text = Multilingual.GetLanguage("Toggle_Renown");

        _reward.text = Multilingual.GetLanguage("Toggle_Rword");
        _rewardtime.text = Multilingual.GetLanguage("Toggle_RwordTime");
        _rewardget.text = Multilingual.GetLanguage("Toggle_RwordGet");
     
    }
    private void Init()
    {
        rank = transform.Find("ToggleRank").GetComponent<Toggle>();
        renown = transform.Find("ToggleRenown").GetComponent<Toggle>();

        rankimage = transform.Find("ToggleRank/Background").GetComponent<Image>();
        _togglerank = transform.Find("ToggleRank/Background/Label").GetComponent<Text>();
        renownimage = transform.Find("ToggleRenown/Background").GetComponent<Image>();
        _togglerenown = transform.Find("ToggleRenown/Background/Label").GetComponent<Text>();

        _rank = transform.Find("Image/Rank").GetComponent<Text>();
        _renown = transform.Find("Image/Renown").GetComponent<Text>();

        box = transform.Find("RewardPanel/Box").GetComponent<Button>();
        _rewardget = box.transform.Find("Text").GetComponent<Text>();
        Debug.Log(box);
        box.onClick.AddListener(openrenownbox);
        coinnumber = transform.Find("RewardPanel/Coinnumber").GetComponent<Text>();

        renownlevel = transform.Find("RenownPanel/RenownLevel").GetComponent<Image>();
        rewardtime = transform.Find("RewardPanel/RewardTime").GetComponent<Text>();
        rewardtimenext = transform.Find("RewardPanel/RewardTimeText").GetComponent<Text>();
        rewardnext = transform.Find("RewardPanel/RewardNext").GetComponent<Text>();
        _reward = transform.Find("RewardPanel/Reward").GetComponent<Text>();

        // _rewardtime and rewardtimenext find the same Text, so both SetText and Setconcent write
        // its text, and whichever runs last decides it.
        _rewardtime = transform.Find("RewardPanel/RewardTimeText").GetComponent<Text>();

        playername = transform.Find("Player/Name").GetComponent<Text>();
        playerrank = transform.Find("Player/Rank").GetComponent<Text>();
        playerrenown = transform.Find("Player/number").GetComponent<Text>();
        playerIcon = transform.Find("Player/Icon").GetComponent<Image>();
        playerIcon2 = transform.Find("Player/Icon2").GetComponent<Image>();
        playerself = transform.Find("Player/Self").GetComponent<Button>();
        playerself.onClick.AddListener(clickplayer);
        rankpanel = transform.Find("RankPanel").GetComponent<RankPanel>();
        renownpanel = transform.Find("RenownPanel").GetComponent<RenownPanel>();

        rewardpanel = transform.Find("RewardPanel").GetComponent<Image>();
        // The renown view is the starting mode, so the player entry shows honor until the rank
        // toggle is checked.
        ifrenown = true;
    }
    public void Setconcent()
    {
        // Reward text keys are built from the rank; for example, rank 4 reads Toggle_coin4 for the
        // current reward and Toggle_coin5 for the next one.
        coinnumber.text = Multilingual.GetLanguage("Toggle_coin" + RankFameManager.Instance.CurrentRank);
        if (RankFameManager.Instance.CurrentRank <= 9)
        {
            rewardnext.text = Multilingual.GetLanguage("Toggle_coin" + (RankFameManager.Instance.CurrentRank + 1));
            rewardtimenext.text = Multilingual.GetLanguage("Toggle_RwordTime");
        }
        else if (RankFameManager.Instance.CurrentRank == 10)
        {
            // Rank 10 has no next reward, so the next line is cleared and a max-rank message is
            // shown; ranks above 10 leave both texts unchanged.
            rewardnext.text = string.Empty;
            rewardtimenext.text = Multilingual.GetLanguage("Toggle_RwordMax");
        }
        SetRankInfo(RankFameManager.Instance.CurrentRank);

        playername.text = CrossScene.AllInfo.Name;
        if (ifrenown)
        {
            playerrenown.text = CrossScene.AllInfo.Honor.ToString();
        }
        else
        {
            playerrenown.text = CrossScene.AllInfo.Statistic.GetValue("Summary.Max.MaxWin") + string.Empty;
        }
        playerIcon2.gameObject.SetActive(false);
        // StartTime holds milliseconds since 1970-01-01 08:00, the same base that openrenownbox
        // writes; 10000 ticks make one millisecond, and the cast to long drops fractional seconds.
        float elapsed = (long)(Define.XTime.Now - (new System.DateTime(1970, 1, 1, 8, 0, 0) + new System.TimeSpan(CrossScene.AllInfo.box.blist[0].StartTime * 10000))).TotalSeconds;
        // Remaining time is 1800 seconds minus the elapsed time, so a box started 600 s ago leaves
        // 1200; a box started over 1800 s ago gives a negative value, and FixedUpdate then shows
        // the box.
        time = 1800f - elapsed;
        if (time > 0)
        {
            box.transform.localScale = Vector3.zero;
        }
    }
    private void rankchange(bool check)
    {
        Debug.Log("rankchange");
        var SE_change = "btn-change";
        SoundManager.instance.Play(SE_change);
        rankpanel.gameObject.SetActive(check);
        playerIcon2.gameObject.SetActive(check);
        playerIcon.gameObject.SetActive(!check);
        rewardpanel.gameObject.SetActive(!check);
        renownimage.gameObject.SetActive(!check);
        renownpanel.gameObject.SetActive(!check);
        // Before leaving the renown view, its panel position is saved in renownmode; renownchange
        // does the same for the rank panel in rankmode.
        renownmode = renownpanel.positionmode;
        rankpanel.setplayercontent();
        // ifrenown becomes false while the rank toggle is on, and clickplayer and Setconcent use
        // it to pick the rank panel and the win statistic.
        ifrenown = !check;
    }
    private void renownchange(bool check)
    {
        Debug.Log("renownchange");
        rankimage.gameObject.SetActive(!check);
        rankpanel.gameObject.SetActive(!check);
        rankmode = rankpanel.positionmode;
        playerIcon2.gameObject.SetActive(!check);
        playerIcon.gameObject.SetActive(check);
        rewardpanel.gameObject.SetActive(check);
        renownimage.gameObject.SetActive(check);
        renownpanel.gameObject.SetActive(check);
        ifrenown = check;
        renownpanel.setplayercontent();
    }
    private void openrenownbox()
    {
        // Claiming is refused while the countdown is running, so the box opens at most once per
        // 1800-second countdown.
        if (time > 0)
        {
            return;
        }
        time = 1800;
        box.transform.localScale = Vector3.zero;
        rewardtime.transform.localScale = Vector3.one;
        Debug.Log("openrenownbox");
        BoothManager.Instance.PanelPush("BoxOpen", this.transform.root);
        BoxOpenPanel boc = (BoxOpenPanel)BoothManager.Instance.GetPanel("BoxOpen");
        // The opened-box panel is pushed onto the panel stack and then called with 0, the TIMEOPEN
        // state and a null argument.
        boc.showboxopen(0, Define.BoxControlState.TIMEOPEN, null);

        //开始计时
        System.DateTime startTime = new System.DateTime(1970, 1, 1, 8, 0, 0);
        // The new start time is stored as milliseconds since 1970-01-01 08:00 (ticks divided by
        // 10000), matching how Setconcent reads it back.
        System.TimeSpan ts = Define.XTime.Now - startTime;
        long timeStamp = ts.Ticks;
        CrossScene.AllInfo.box.blist[0].StartTime = timeStamp / 10000; 

    }
    private void clickplayer()
    {
        Debug.Log("ShowSelf");
        if (ifrenown)
        {
            renownpanel.Showself();
        }
        else
        {
            rankpanel.Showself();
        }
    }
    private void setplayer(string name)
    {
        if (name == string.Empty)
        {
            return;
        }
    }
    #endregion
}
