/*
 * Drives one chest slot on the main menu. setcontent reads this slot's entry in
 * CrossScene.AllInfo.box.blist, chooses a state from its Cost and StartTime, and shows or hides
 * child objects by scaling them between zero and one. FixedUpdate counts timesecond down only
 * while the state is 2, writes it as HH:MM:SS, and moves to state 3 when it runs out. Clicking the
 * blank or the box pushes the "BoxOpen" panel through BoothManager and hands it the slot number, a
 * state and the remaining seconds. init runs in Awake and must find every named child before
 * setcontent or either click handler uses them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// 宝箱SHOW
/// </summary>
public class BoxShow : MonoBehaviour
{
    /// <summary>
    /// BoxPanel
    /// </summary>
    private BoxPanel boxpanel;

    /// <summary>
    /// 空白
    /// </summary>
    private Button blank;
    /// <summary>
    /// 空白的text
    /// </summary>
    private Text blanktext;
    /// <summary>
    /// 宝箱
    /// </summary>
    private Button box;
    /// <summary>
    /// 宝箱2级背景图
    /// </summary>
    private Image level2;
    /// <summary>
    /// 消除冷却时间所以不需要update
    /// </summary>
    private float showtime = 0;
    /// <summary>
    /// 1动画结束,2领取后
    /// </summary>
    private bool ifshow;
    /// <summary>
    /// 倒计时图标
    /// </summary>
    private Image watch;
    /// <summary>
    /// 锁
    /// </summary>
    private Image locked;
    private Image newget;
    /// <summary>
    /// 倒计时
    /// </summary>
    private Text time;
    /// <summary>
    /// 总共可以消除的时间
    /// </summary>
    public int remainingtime = 0;
    /// <summary>
    /// 图框
    /// </summary>
    private Image timeimage;
    /// <summary>
    /// 宝箱标号,根据部位标号
    /// </summary>
    public int boxnumber;
    /// <summary>
    /// 宝箱处于的状态
    /// </summary>
    private int state;

    /// <summary>
    /// Remaining unlock seconds. setcontent and clickbox recompute it from StartTime, and
    /// FixedUpdate lowers it only in state 2. It can come out negative when more than 900 seconds
    /// have passed.
    /// </summary>
    private float timesecond;
    string hour;
    string minute;
    string second;
    private BoxEnter BE;
    private BoxOpenPanel boxopenpanel;
    void Awake()
    {
        init();
    }
    private void FixedUpdate()
    {
        // States 0, 1 and 3 leave both the countdown and its text frozen.
        if (state == 2)
        {
            // Fixed-step time is used because this runs in FixedUpdate, not Update.
            timesecond -= Time.fixedDeltaTime;

            if (timesecond > 0)
            {
                if (timesecond > 0)
                {
                    // Each part is zero-padded to two digits. For example, 3725.4 truncates to
                    // 3725, giving 3725/3600=1 → "01", 125/60=2 → "02" and 125%60=5 → "05", so the
                    // text reads "01:02:05".
                    if ((int)(timesecond) / 3600 <= 9)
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
                    time.text = hour + ":" + minute + ":" + second;
                }
            }
            // Expiry switches to state 3 without calling setcontent again, so only the text is
            // updated here.
            if (timesecond <= 0)
            {
                state = 3;
                time.text = "00:00:00";
            }
        }
    }

    private void init()
    {
        // The slot must sit exactly two levels below the object that holds BoxPanel.
        boxpanel = transform.parent.parent.GetComponent<BoxPanel>();
        blank = transform.Find("Blank").GetComponent<Button>();
        newget = transform.Find("New").GetComponent<Image>();
        // The "New" badge stays hidden until setcontent finds that this slot is the newly gained
        // box.
        newget.transform.localScale = Vector3.zero;
        blank.onClick.AddListener(clickblank);
        blanktext = transform.Find("Blank/Text").GetComponent<Text>();
        blanktext.text = string.Empty;

        box = transform.Find("Box").GetComponent<Button>();
        box.onClick.AddListener(clickbox);
        // The open sound is a separate listener, so it plays on every box click whatever the
        // state.
        box.onClick.AddListener(
            () =>
            {
                SoundManager.instance.Play("boxOpen_itemGet");
            }
            );
        level2 = transform.Find("Box/Image").GetComponent<Image>();
        watch = transform.Find("Box/Time/Watch").GetComponent<Image>();
        locked = transform.Find("Box/Time/Lock").GetComponent<Image>();
        time = transform.Find("Box/Time/Time").GetComponent<Text>();
        time.text = hour + ":" + minute + ":" + second;

        timeimage = transform.Find("Box/Time").GetComponent<Image>();

    }

    //点击空白的时候传进去空白的状态
    private void clickblank()
    {
        // An empty slot always opens the panel with state 0 and whatever timesecond last held.
        BoothManager.Instance.PanelPush("BoxOpen", transform.root);
        if (boxopenpanel == null)
        {
            boxopenpanel = (BoxOpenPanel)BoothManager.Instance.GetPanel("BoxOpen");
        }
        boxopenpanel.setentercontent(boxnumber, 0, timesecond);
    }

    //点击宝箱时候发送
    private void clickbox()
    {
        // Opening any box clears the badge here and sets the global newbox marker to 0.
        newget.transform.localScale = Vector3.zero;
        CrossScene.AllInfo.newbox = 0;
        BoothManager.Instance.PanelPush("BoxOpen", transform.root);
        if (boxopenpanel == null)
        {
            boxopenpanel = (BoxOpenPanel)BoothManager.Instance.GetPanel("BoxOpen");
        }
        // The remaining time is recomputed at click time, so the panel gets a fresh value and not
        // one that drifted in FixedUpdate. StartTime values of 0 and 555555 both give the full 900
        // seconds.
        if (CrossScene.AllInfo.box.blist[boxnumber].StartTime == 0 || CrossScene.AllInfo.box.blist[boxnumber].StartTime == 555555)
        {
            timesecond = 900f;
        }
        else
        {
            // StartTime is read as milliseconds after a fixed base DateTime, and the long cast
            // drops fractional seconds. For example, a start 300 s ago gives temp 300 and
            // timesecond 600.
            float temp = (long)(Define.XTime.Now - (new System.DateTime(1970, 01, 01, 8, 0, 0) + new System.TimeSpan(CrossScene.AllInfo.box.blist[boxnumber].StartTime * System.TimeSpan.TicksPerMillisecond))).TotalSeconds;
            timesecond = 900f - temp;
        }
        boxopenpanel.setentercontent(boxnumber, state, timesecond);
    }

    /// <summary>
    /// 设置成什么样的宝箱
    /// </summary>
    /// <param name="i">state</param>
    public void setcontent(int i)
    {
        // With no box data, the method returns before any child visibility or state is changed.
        if(CrossScene.AllInfo.box.blist.Count==0)
        {
            return;
        }
        //设置宝箱的标签
        if (CrossScene.AllInfo.box.blist[boxnumber].Cost != -1)
        {
            // The new-box highlight shows the badge, plays a pooled effect for 1.5 s, pushes the
            // box 20 units back on z and starts a scale animation.
            if (boxnumber == CrossScene.AllInfo.newbox)
            {
                newget.transform.localScale = Vector3.one;
                Effect effect = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "box_get", Vector3.zero, Quaternion.identity);
                effect.Play(transform, 1.5f);
                effect.transform.localScale = Vector3.one;
                effect.transform.localPosition = new Vector3(0, 0, 0);
                ifshow = true;
                box.transform.localScale = Vector3.one;
                box.transform.localPosition += new Vector3(0, 0, -20);
                box.GetComponent<animate>().startanimate(animatekind.scale, 3, 01.6f, new float[3] { 0.24f, 0.12f, 0.1f });
                // newbox is set to -1 so a later setcontent call does not replay the highlight.
                CrossScene.AllInfo.newbox = -1;
            }
            // NORMAL hides the second-level background and EXCELLENT shows it; any other quality
            // is only logged.
            if (CrossScene.AllInfo.box.blist[boxnumber].quality == Define.BoxQuality.NORMAL && CrossScene.AllInfo.box.blist[boxnumber].Cost != -1)
            {
                level2.transform.localScale = Vector3.zero;
            }
            else if (CrossScene.AllInfo.box.blist[boxnumber].quality == Define.BoxQuality.EXCELLENT && CrossScene.AllInfo.box.blist[boxnumber].Cost != -1)
            {
                level2.transform.localScale = Vector3.one;
            }
            else
            {
                Debug.LogError(CrossScene.AllInfo.box.blist[boxnumber].quality);
            }

            // A StartTime of 0 means unlocking has not started (state 1). Any other value starts
            // or continues a countdown.
            if (CrossScene.AllInfo.box.blist[boxnumber].StartTime != 0)
            {
                if (CrossScene.AllInfo.box.blist[boxnumber].StartTime == 555555)
                {
                    Debug.Log(CrossScene.AllInfo.newbox);
                    timesecond = 900;
                }
                else
                {
                    float temp = (long)(Define.XTime.Now - (new System.DateTime(1970, 01, 01, 8, 0, 0) + new System.TimeSpan(CrossScene.AllInfo.box.blist[boxnumber].StartTime * System.TimeSpan.TicksPerMillisecond))).TotalSeconds;
                    timesecond = 900f - temp;
                }
                // For example, a start 1000 s ago gives timesecond -100, so the slot goes straight
                // to state 3.
                if (timesecond <= 0)
                {
                    state = 3;

                }
                else
                {
                    state = 2;
                }

            }
            else
            {
                state = 1;
            }
        }
        else
        {
            state = 0;
        }
        if (state < 0 || state > 3)
        {
            Debug.LogError("BoxShow的state超出范围");
            return;
        }
        //宝箱状态
        //0-空白 不需要Boxtype
        //1-有宝箱待点击
        //2-有宝箱并且没解锁
        //3-有宝箱并且是空白箱，不是空白
        i = state;
        // Only the state computed above chooses the layout.
        if (i == 0)
        {
            blank.transform.localScale = Vector3.one;
            box.transform.localScale = Vector3.zero;
        }
        else if (i == 1)
        {
            blank.transform.localScale = Vector3.zero;
            box.transform.localScale = Vector3.one;
            locked.transform.localScale = Vector3.one;
            watch.transform.localScale = Vector3.zero;
            // State 1 shows the full 900-second duration because no countdown is running.
            time.text = "00:15:00";
        }
        else if (i == 2)
        {
            blank.transform.localScale = Vector3.zero;
            box.transform.localScale = Vector3.one;
            locked.transform.localScale = Vector3.zero;
            watch.transform.localScale = Vector3.one;
            // The slot that is counting down is recorded globally in unlockbox.
            CrossScene.AllInfo.unlockbox = boxnumber;
        }
        else if (i == 3)
        {
            blank.transform.localScale = Vector3.zero;
            box.transform.localScale = Vector3.one;
            locked.transform.localScale = Vector3.zero;
            watch.transform.localScale = Vector3.one;
            // State 3 uses the same layout as state 2, with the timer fixed at zero.
            time.text = "00:00:00";
        }
    }
}
