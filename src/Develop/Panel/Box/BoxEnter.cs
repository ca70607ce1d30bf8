/*
 * Drives the detail view for a single treasure box, with four states: empty slot (0), locked but
 * unlockable (1), counting down (2) and ready to open (3). The parent BoxOpenPanel calls
 * setcontent to load a box, which picks the visible widgets for that state and seeds the
 * countdown, and FixedUpdate then ticks the timer and the warning popup. Unlocking starts a
 * 15-minute local countdown and posts the start to the server, whose reply replaces the stored
 * StartTime. Skipping costs gold, which opens the box at once, or an ad, whose SDK events reach
 * AdFinished and open the box through BoxOpenPanel. CrossScene.AllInfo.unlockbox is shared state
 * holding the box being unlocked, or a negative value for none.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Must sit directly under an object carrying BoxOpenPanel, and its children must match the paths
/// looked up in init, or the GetComponent calls there fail.
/// </summary>
public class BoxEnter : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance; skipall sets it and AdFinished clears it, so only
    /// the first ad event after a skip opens a box.
    /// </summary>
    public static bool flag = false;
    /// <summary>
    /// 挂载脚本后一系列按钮的赋值动作
    /// </summary>
    private BoxOpenPanel boxopen;
    /// <summary>
    /// Token passed to BoxOpenPanel for an ad opening: the MD5 of "ADStart" plus the millisecond
    /// value, then "#" and that same millisecond value.
    /// </summary>
    private string AdString;
    private string AdFinishTime;
    /// <summary>
    /// 普通宝箱的icon显示
    /// </summary>
    private Image Normalbox;
    /// <summary>
    /// Overlay on the box icon, shown only for EXCELLENT quality boxes.
    /// </summary>
    private Image Level2;

    /// <summary>
    /// 宝箱名显示
    /// </summary>
    private Text Normalboxname;
    /// <summary>
    /// 倒计时
    /// </summary>
    private Image Normalboxtime;
    /// <summary>
    /// 时间数值
    /// </summary>
    private Text Timetext;
    /// <summary>
    /// 获取
    /// </summary>
    private Text Normalboxget;

    /// <summary>
    /// Each button is hidden or shown by setting its localScale to zero or one, not by deactivating
    /// it.
    /// </summary>
    private Button btnclose;
    private Button btnSkipall;
    private Button btnSkipcoin;
    private Button btnUnlock;
    private Button btnopen;
    private Button btnopen2;

    /// <summary>
    /// Shown when the box is tapped while still counting down; warningtime controls how long it
    /// stays.
    /// </summary>
    private Image Warning;
    /// <summary>
    /// 错误警告时间
    /// </summary>
    private float warningtime;

    /// <summary>
    /// 宝箱状态，用于区分锁且不唯一被选择不唯一不可跳过
    /// </summary>
    private int boxstate;
    /// <summary>
    /// 倒计时计时
    /// </summary>
    private float timesecond;
    /// <summary>
    /// 分别为按照->时分秒表示的数字
    /// </summary>
    private string hour, minute, second;
    /// <summary>
    /// 宝箱的编号
    /// </summary>
    public int boxnumber;

    /// <summary>
    /// Runs init in Awake, so all references and listeners exist before the parent calls
    /// setcontent.
    /// </summary>
    private void Awake()
    {
        init();
    }
    /// <summary>
    /// 主要进行倒计时计算
    /// </summary>
    private void FixedUpdate()
    {
        // Only state 2 counts down; in every other state timesecond stays frozen.
        if (boxstate == 2)
        {
            // Uses the fixed step, so the countdown follows game time as measured by the physics
            // loop.
            timesecond = timesecond - Time.fixedDeltaTime;
            if (timesecond > 0)
            {
                // Each part is truncated to whole seconds and zero-padded to two digits; e.g.
                // 3725.4 gives 3725 → hour 1 "01", 125/60 = 2 "02", 125%60 = 5 "05", shown as
                // "01:02:05".
                if ((int)timesecond / 3600 <= 9)
                {
                    hour = "0" + ((int)timesecond / 3600).ToString();
                }
                else
                {
                    hour = ((int)timesecond / 3600).ToString();
                }
                if ((int)timesecond % 3600 / 60 <= 9)
                {
                    minute = "0" + ((int)timesecond % 3600 / 60).ToString();
                }
                else
                {
                    minute = ((int)timesecond % 3600 / 60).ToString();
                }
                if ((int)timesecond % 3600 % 60 <= 9)
                {
                    second = "0" + ((int)timesecond % 3600 % 60).ToString();
                }
                else
                {
                    second = ((int)timesecond % 3600 % 60).ToString();
                }
                Timetext.text = hour + ":" + minute + ":" + second;
            }
            else if (timesecond <= 0)
            {
                // When the timer runs out, the box moves to state 3, so a later tap on it opens
                // the box through clickopen.
                boxstate = 3;
                Timetext.text = "00:00:00";
            }
        }
        // Inside FixedUpdate Unity's Time.deltaTime returns the fixed step, so the warning shrinks
        // at the same rate as the countdown.
        if (warningtime > 0)
        {
            warningtime = warningtime - Time.deltaTime;
            // The warning stays at full size until its last half second, then scales down
            // linearly; e.g. 0.25 s left gives scale 0.5.
            if (warningtime < 0.5)
            {
                Warning.transform.localScale = Vector3.one * (warningtime / 0.5f);
            }
        }
        // Clamps a negative remainder to zero and keeps the warning hidden while it is not
        // running.
        if (warningtime <= 0)
        {
            warningtime = 0;
            Warning.transform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// 初始化宝箱界面
    /// </summary>
    private void init()
    {
        // The parent BoxOpenPanel is the only target for open requests, both for timed and ad
        // openings.
        boxopen = this.transform.parent.GetComponent<BoxOpenPanel>();

        Normalbox = this.transform.Find("BoxGround/Box").GetComponent<Image>();
        Level2 = this.transform.Find("BoxGround/Box/Image").GetComponent<Image>();

        Normalboxget = this.transform.Find("BoxGround/Text").GetComponent<Text>();
        Normalboxget.text = Multilingual.GetLanguage("Box_Get");
        Normalboxname = this.transform.Find("Name").GetComponent<Text>();
        Normalboxtime = this.transform.Find("Time").GetComponent<Image>();
        Timetext = this.transform.Find("Time/Time").GetComponent<Text>();

        btnclose = this.transform.Find("Close").GetComponent<Button>();
        btnclose.onClick.AddListener(clickclose);
        btnopen2 = this.transform.Find("Open").GetComponent<Button>();
        btnopen2.transform.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Box_Unlock");
        // The "Open" button and the box icon both call clickopen with TIMEOPEN; what happens
        // depends on boxstate when tapped.
        btnopen2.onClick.AddListener(() => clickopen(Define.BoxControlState.TIMEOPEN));
        btnopen = this.transform.Find("BoxGround/Box").GetComponent<Button>();
        btnopen.onClick.AddListener(() => clickopen(Define.BoxControlState.TIMEOPEN));

        btnSkipall = this.transform.Find("SkipAll").GetComponent<Button>();
        btnSkipall.transform.Find("Text").GetComponent<Text>().text = Multilingual.GetLanguage("Box_Skipall");
        btnSkipall.onClick.AddListener(skipall);
        btnSkipall.onClick.AddListener(() => { SoundManager.instance.Play("btn-sure"); });

        btnSkipcoin = this.transform.Find("SkipCoin").GetComponent<Button>();
        btnSkipcoin.transform.Find("Text").GetComponent<Text>().text = Multilingual.GetLanguage("Box_Skipcoin");
        btnSkipcoin.onClick.AddListener(skipcoin);
        btnSkipcoin.onClick.AddListener(() => { SoundManager.instance.Play("btn-sure"); });

        btnUnlock = this.transform.Find("Unlock").GetComponent<Button>();
        btnUnlock.transform.Find("Text").GetComponent<Text>().text = Multilingual.GetLanguage("Box_Unlock");
        btnUnlock.onClick.AddListener(unlock);
        btnUnlock.onClick.AddListener(() => { SoundManager.instance.Play("btn-sure"); });

        Warning = this.transform.Find("Warning").GetComponent<Image>();
        Warning.transform.localScale = Vector3.zero;
        StringBuilder warningstring = new StringBuilder(40);
        warningstring.Append(Multilingual.GetLanguage("Box_EnterWarning"));
        Warning.transform.Find("Text").GetComponent<Text>().text = warningstring.ToString();
        // The ad SDK events are static, so these handlers must be removed in OnDestroy; any of
        // these four events can complete an ad skip.
        IronSourceEvents.onRewardedVideoAdClosedEvent += IronSourceEvents_onRewardedVideoAdClose;
        IronSourceEvents.onRewardedVideoAdClosedDemandOnlyEvent += Close;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += IronSourceEvents_onInterstitialAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += onRewardedVideoAdEndedEvent;
    }

    private void OnDestroy()
    {
        // Removes the same four handlers added in init, so a destroyed panel no longer receives ad
        // events.
        IronSourceEvents.onRewardedVideoAdClosedEvent -= IronSourceEvents_onRewardedVideoAdClose;
        IronSourceEvents.onRewardedVideoAdClosedDemandOnlyEvent -= Close;
        IronSourceEvents.onInterstitialAdShowSucceededEvent -= IronSourceEvents_onInterstitialAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent -= onRewardedVideoAdEndedEvent;
    }

    /// <summary>
    /// Demand-only rewarded close; like the other ad handlers it just forwards to AdFinished, which
    /// ignores the call unless a skip is pending.
    /// </summary>
    private void Close(string obj)
    {
        Debug.LogError("Close");
        AdFinished("??");
    }

    private void IronSourceEvents_onRewardedVideoAdClose()
    {
        Debug.LogError("IronSourceEvents_onRewardedVideoAdClose");
        AdFinished("??");
    }

    private void onRewardedVideoAdEndedEvent()
    {
        Debug.LogError("onRewardedVideoAdEndedEvent");
        AdFinished("??");
    }

    private void IronSourceEvents_onInterstitialAdRewardedEvent()
    {
        Debug.LogError("IronSourceEvents_onInterstitialAdRewardedEvent");
        AdFinished("??");
    }

    private void IronSourceEvents_onRewardedVideoAdRewardedEvent(IronSourcePlacement obj)
    {
        Debug.LogError("IronSourceEvents_onRewardedVideoAdRewardedEvent");
        AdFinished("??");
    }

    private void AdFinished(string s)
    {
        // Several ad events can fire for one ad; the first clears flag and the rest return here,
        // so one skip opens at most one box.
        if (!flag)
        {
            return;
        }
        flag = false;
        AdString = "ADStart";
        // DateTime.Millisecond is the millisecond part of the current time (0–999), not a full
        // timestamp; e.g. 42 builds "ADStart42".
        AdFinishTime = DateTime.Now.Millisecond + string.Empty;
        AdString += AdFinishTime.Trim();
        Debug.LogError("AdFinished:" + AdString);
        // The MD5 hex of the string is followed by "#" and the raw millisecond value, giving
        // "<hex>#42", so the receiver gets both hash and input.
        AdString = Md5Encoding(AdString.Trim());
        AdString = AdString + "#" + AdFinishTime;
        Debug.LogError("AdFinished:" + AdString);
        try
        {
            // Any exception from opening the box is logged and not rethrown, so the token is still
            // cleared and flag stays false afterward.
            waitshow();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        // The token is cleared once it has been handed to showboxopen, so each ad finish builds a
        // new one.
        AdString = string.Empty;
        flag = false;
    }

    /// <summary>
    /// md5加密
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private string Md5Encoding(string value)
    {
        string pwd = string.Empty;
        MD5 md5 = MD5.Create();//实例化一个md5对像
                               // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
        byte[] s = md5.ComputeHash(Encoding.UTF8.GetBytes(value));
        for (int i = 0; i < s.Length; i++)
        {
            // 将得到的字节使用十六进制格式，大写（X）则格式后的字符是大写字符
            pwd = pwd + s[i].ToString("X");
        }
        return pwd;
    }

    /// <summary>
    /// 适配加速时的打开，现在的设计为直接打开宝箱
    /// </summary>
    private void waitshow()
    {
        Debug.LogError(AdString + "  =======");
        // Sends this box with ADOPEN and the token built in AdFinished.
        boxopen.showboxopen(boxnumber, Define.BoxControlState.ADOPEN, AdString);
    }

    /// <summary>
    /// 将宝箱数据传入宝箱界面设置
    /// </summary>
    public void setcontent(int number, int state, float second)
    {
        boxnumber = number;

        this.transform.localScale = Vector3.one;
        boxstate = state;

        // blist must have an entry at boxnumber; a null entry skips the cost label and quality
        // display, but a bad index throws.
        if (CrossScene.AllInfo.box.blist[boxnumber] != null)
        {
            btnSkipcoin.transform.Find("number").GetComponent<Text>().text = CrossScene.AllInfo.box.blist[boxnumber].Cost.ToString();
        }
        if (CrossScene.AllInfo.box.blist[boxnumber] != null)
        {
            // Only ORDINARY and EXCELLENT set a name and overlay; other qualities are only logged
            // and leave the previous text.
            if (CrossScene.AllInfo.box.blist[boxnumber].quality == Define.BoxQuality.ORDINARY)
            {
                Level2.transform.localScale = Vector3.zero;
                Normalboxname.text = Multilingual.GetLanguage("Box_Name");
            }
            else if (CrossScene.AllInfo.box.blist[boxnumber].quality == Define.BoxQuality.EXCELLENT)
            {
                Level2.transform.localScale = Vector3.one;
                Normalboxname.text = Multilingual.GetLanguage("Box_Name2");
            }
            else
            {
                Debug.LogError(CrossScene.AllInfo.box.blist[boxnumber].quality);
            }
        }

        // Everything is hidden first so that each state below only has to show its own widgets;
        // state 0 also clears the name.
        Normalbox.transform.localScale = Vector3.zero;
        Normalboxget.transform.localScale = Vector3.zero;
        Normalboxtime.transform.localScale = Vector3.zero;
        btnSkipall.transform.localScale = Vector3.zero;
        btnSkipcoin.transform.localScale = Vector3.zero;
        btnUnlock.transform.localScale = Vector3.zero;
        btnopen2.transform.localScale = Vector3.zero;

        if (state == 0)
        {
            Normalboxname.text = string.Empty;

            Normalbox.transform.localScale = Vector3.zero;
            Normalboxget.transform.localScale = Vector3.one;
            Normalboxtime.transform.localScale = Vector3.zero;
            btnSkipall.transform.localScale = Vector3.zero;
            btnSkipcoin.transform.localScale = Vector3.zero;
            btnUnlock.transform.localScale = Vector3.zero;
        }
        //宝箱存在且可以解锁
        if (state == 1)
        {
            Normalbox.transform.localScale = Vector3.one;
            Normalboxget.transform.localScale = Vector3.zero;
            Normalboxtime.transform.localScale = Vector3.zero;
            btnSkipall.transform.localScale = Vector3.zero;
            btnSkipcoin.transform.localScale = Vector3.zero;
            btnUnlock.transform.localScale = Vector3.one;
        }
        //宝箱存在且解锁中
        if (state == 2)
        {
            Normalbox.transform.localScale = Vector3.one;
            Normalboxget.transform.localScale = Vector3.zero;
            Normalboxtime.transform.localScale = Vector3.one;
            // Only state 2 takes the remaining seconds from the caller; other states keep the old
            // timesecond, which FixedUpdate ignores.
            timesecond = second;
            btnSkipall.transform.localScale = Vector3.one;
            btnSkipcoin.transform.localScale = Vector3.one;
            btnUnlock.transform.localScale = Vector3.zero;
        }
        //宝箱解锁完成
        if (state == 3)
        {
            Normalbox.transform.localScale = Vector3.one;
            Normalboxget.transform.localScale = Vector3.zero;
            Normalboxtime.transform.localScale = Vector3.one;
            Timetext.text = "00:00:00";
            btnSkipall.transform.localScale = Vector3.zero;
            btnSkipcoin.transform.localScale = Vector3.zero;
            btnUnlock.transform.localScale = Vector3.zero;
            btnopen2.transform.localScale = Vector3.one;
        }
        //判定宝箱状态
        if (CrossScene.AllInfo.unlockbox != boxnumber)
        {
            // If a different box is unlocking, unlock is disabled; if none is (negative), it is
            // enabled; if this box is the one unlocking, interactable keeps its current value.
            btnUnlock.interactable = false;
            if (CrossScene.AllInfo.unlockbox < 0)
            {
                btnUnlock.interactable = true;
            }
        }
    }
    /// <summary>
    /// 点击返回按钮
    /// </summary>
    private void clickclose()
    {
        // Closing pops the top panel from BoothManager and leaves this box's state unchanged.
        BoothManager.Instance.PanelPop();

        Debug.Log("BoxEnter----out");
    }
    /// <summary>
    /// 需要解锁宝箱的前提时调用处理方法
    /// </summary>
    /// <param name="style"></param>
    private void clickopen(Define.BoxControlState style)
    {
        // State 3 passes null as the ad token, since only ad openings carry one, then hides this
        // panel by scaling it to zero.
        if (boxstate == 3)
        {
            boxopen.showboxopen(boxnumber, style, null);


            this.transform.localScale = Vector3.zero;
            Debug.Log("clickopen");
        }
        else if (boxstate == 2)
        {
            // Tapping during a countdown shows the warning for 1.5 s, which FixedUpdate shrinks
            // and hides.
            Warning.transform.localScale = Vector3.one;
            warningtime = 1.5f;
            SoundManager.instance.Play("btn-change");
        }
        else if (boxstate == 1)
        {
            SoundManager.instance.Play("btn-change");
        }
    }

    /// <summary>
    /// 看广告快速完成
    /// </summary>
    private void skipall()
    {
        // The transition overlay appears before the ad on every platform; ads only run when
        // CrossScene.IsPhone.
        DontDestroyCanvas.Instance.ShowTransforming();
        if (CrossScene.IsPhone)
        {
            // Falls back to an interstitial when no rewarded video is ready, which is why the
            // interstitial show event is also wired to AdFinished.
            if (IronSource.Agent.isRewardedVideoAvailable())
            {
                IronSource.Agent.showRewardedVideo();
            }
            else
            {
                IronSource.Agent.showInterstitial();
            }

        }
        // Marks an ad skip as pending; the box opens only when one of the subscribed ad events
        // reaches AdFinished.
        flag = true;
        boxstate = 2;
        Timetext.text = "00:00:00";
        // Writes a fixed StartTime into the shared box data locally, without a server request.
        CrossScene.AllInfo.box.blist[boxnumber].StartTime = 140000000;
        btnSkipall.transform.localScale = Vector3.zero;
        btnSkipcoin.transform.localScale = Vector3.zero;
        // Releases the single unlock slot so setcontent enables unlock on other boxes again.
        CrossScene.AllInfo.unlockbox = -1;
    }
    /// <summary>
    /// 花金币快速完成
    /// </summary>
    private void skipcoin()
    {
        // The skip succeeds when the cost is at most the gold held; e.g. cost 50 with 80 gold
        // deducts 50, and cost 50 with 50 gold also succeeds.
        int cost = CrossScene.AllInfo.box.blist[boxnumber].Cost;
        if (cost <= CrossScene.AllInfo.GoldCoin)
        {
            DontDestroyCanvas.Instance.ShowTransforming();
            Timetext.text = "00:00:00";
            CrossScene.CoinChange(-1 * cost);
            btnSkipall.transform.localScale = Vector3.zero;
            btnSkipcoin.transform.localScale = Vector3.zero;
            // boxstate must become 3 before clickopen, which only opens from state 3; here it
            // opens with GOLDOPEN and hides the panel.
            boxstate = 3;
            clickopen(Define.BoxControlState.GOLDOPEN);
            if (CrossScene.IsPhone)
            {
                // On phones the spend is also reported to the analytics SDK with the amount paid.
                ReYunGame.Instance.Game_SetEconomy("BOX", 1, cost);
            }
            CrossScene.AllInfo.unlockbox = -1;
        }
        else
        {
            Debug.Log("金币不足");
        }
    }

    /// <summary>
    /// 开始解锁
    /// </summary>
    private void unlock()
    {
        btnUnlock.transform.localScale = Vector3.zero;
        Normalboxtime.transform.localScale = Vector3.one;
        boxstate = 2;
        // Unlock always starts a 15-minute countdown (900 s), so the first display is "00:15:00".
        timesecond = 15 * 60;
        Debug.Log(Timetext.text + hour + "-------");
        btnSkipall.transform.localScale = Vector3.one;
        btnSkipcoin.transform.localScale = Vector3.one;
        // A placeholder StartTime holds until StartCountTime stores the server's value for this
        // box.
        CrossScene.AllInfo.box.blist[boxnumber].StartTime = 555555;
        // Claims the single unlock slot, which makes other boxes' unlock buttons non-interactive
        // in setcontent.
        CrossScene.AllInfo.unlockbox = boxnumber;
        // The request runs as a coroutine, so the countdown runs while it waits for the server.
        StartCoroutine(StartCountTime(boxnumber));
    }
    /// <summary>
    /// 发送开始解锁的时间
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartCountTime(int num)
    {
        // The box number, account code, device ID and START state are serialized with DataZip,
        // sent as JSON in the BOXSYSTEM form field, and the reply is read back in the same format.
        WWWForm form = new WWWForm();
        Define.BoxControl control = new Define.BoxControl();
        control.box = num;
        control.OnlyCode = CrossScene.AllInfo.OnlyCode;
        control.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        control.state = Define.BoxControlState.START;
        byte[] protobuf = Define.DataZip.Serialize<Define.BoxControl>(control);
        Define.Request request = new Define.Request();
        request.bys = protobuf;
        string requestJson = JsonUtility.ToJson(request);
        form.AddField("BOXSYSTEM", requestJson);
        WWW w = new WWW(UploadData.Server, form);
        // Resumes only when the request finishes; the coroutine stops if this object is destroyed
        // first.
        yield return w;
        Debug.Log(w.text);
        Define.Response response = Define.DataZip.DeSerialize<Define.Response>(w.bytes);
        // The reply body is UTF-8 text of a long; if it does not parse, long.Parse throws, the
        // coroutine ends, and the placeholder StartTime stays.
        long StartTime = long.Parse(Encoding.UTF8.GetString(response.bys));
        Debug.Log(StartTime);
        // Writes to the index captured when unlock ran, not the current boxnumber, so reloading
        // the panel with another box meanwhile does not change which entry is updated.
        CrossScene.AllInfo.box.blist[num].StartTime = StartTime;
    }
}
