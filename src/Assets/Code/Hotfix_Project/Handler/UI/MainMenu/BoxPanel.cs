/*
 * Runs the main-menu box panel and its free box with a 900-second cooldown. Awake finds the child
 * widgets once. Start works out how much of the cooldown is left from the stored start time in
 * CrossScene.AllInfo.box.blist[1]. FixedUpdate counts that value down, shows it as HH:MM:SS and
 * switches to the claim state at zero. Claiming pushes the BoxOpen panel, restarts the countdown
 * and stores the current time as the new start; the four BoxShow children are numbered 3 to 6 and
 * redrawn through Setnormalbox and clickboxout.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class BoxPanel : MonoBehaviour
{
    #region 组件
    private Image Freeboxpanel;
    private Image Freebox;
    private Text Freeboxtime;
    private Button Freeboxreceive;
    /// <summary>
    /// Seconds left on the free box cooldown; Setfreebox and ReceiveFree set it, FixedUpdate
    /// decreases it, and it keeps going below zero once the cooldown ends.
    /// </summary>
    float time;
    string hour;
    string minute;
    string second;
    private Image Normalboxpanel;
    private BoxOpenPanel boxopenpanel;
    private HeroBoxpanel heroboxpanel;
    private Image Normalboxshow;
    public BoxShow[] BoxShowArray;
    private Button GetBox;
    #endregion

    /// <summary>
    /// 免费宝箱是否可领取
    /// </summary>
    bool isfreeget = true;

    void Awake()
    {
        Boxinit();
    }

    void Start()
    {
        Setfreebox();
    }

    private void FixedUpdate()
    {
        time -= Time.fixedDeltaTime;

        if (time > 0)
        {
            if (time > 0)
            {
                // Each part is truncated to whole seconds and zero-padded to two digits; e.g. time
                // 3725.4 gives 3725, so hour 1 is "01", minute 3725 % 3600 / 60 = 2 is "02" and
                // second 5 is "05", shown as "01:02:05".
                if ((int)(time) / 3600 <= 9)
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
                Freeboxtime.text = hour + ":" + minute + ":" + second;
            }
        }
        // After the countdown ends, the claim button is shown and the text becomes the localized
        // claim label; checking the text first means the label change and hiding the Watch icon
        // happen once, not on every step.
        if (time <= 0)
        {
            if (!Freeboxreceive.gameObject.activeSelf)
            {
                Freeboxreceive.gameObject.SetActive(true);
            }
            if (Freeboxtime.gameObject.activeSelf)
            {
                Freeboxtime.gameObject.SetActive(true);
            }
            if (Freeboxtime.text != Multilingual.GetLanguage("Toggle_RwordGet"))
            {
                Freeboxtime.text = Multilingual.GetLanguage("Toggle_RwordGet");
                (Freeboxtime.transform.Find("Watch").GetComponent<Image>()).transform.localScale = Vector3.zero;
            }

        }
    }

    private void Boxinit()
    {

        // Paths are fixed child names under this panel; Transform.Find returns null for a missing
        // child, so the GetComponent call would throw NullReferenceException.
        Freeboxpanel = transform.Find("FreeBoxPanel").GetComponent<Image>();
        Freebox = transform.Find("FreeBoxPanel/Image-Freebox").GetComponent<Image>();
        Freeboxtime = transform.Find("FreeBoxPanel/TextTime").GetComponent<Text>();
        Freeboxreceive = transform.Find("FreeBoxPanel/Btn-Receive").GetComponent<Button>();
        Freeboxreceive.onClick.AddListener(ReceiveFree);

        Normalboxshow = transform.Find("NormalBoxShow").GetComponent<Image>();
        // Needs at least four BoxShow components among the children; they get numbers 3 to 6, the
        // blist indices that BoxResult.clicksure treats as regular boxes (boxnumber >= 3).
        BoxShowArray = GetComponentsInChildren<BoxShow>();
        for (int i = 0; i < 4; i++)
            BoxShowArray[i].boxnumber = i + 3;
        heroboxpanel = transform.Find("HeroBoxPanel").GetComponent<HeroBoxpanel>();
    }

    /// <summary>
    /// 免费宝箱ui
    /// </summary>
    public void Setfreebox()
    {
        Freeboxpanel.gameObject.SetActive(true);

        // StartTime is read as milliseconds after the fixed 1970-01-01 08:00 reference and
        // subtracted from Define.XTime.Now, and the cast to long drops fractional seconds; e.g. a
        // start 300.7 s ago gives temp 300 and time 600, so the countdown starts from 00:10:00.
        float temp = (long)(Define.XTime.Now - (new System.DateTime(1970, 01, 01, 8, 0, 0) + new System.TimeSpan(CrossScene.AllInfo.box.blist[1].StartTime * System.TimeSpan.TicksPerMillisecond))).TotalSeconds;
        time = 900f - temp;

        if (time <= 0)
        {
            Freeboxreceive.gameObject.SetActive(true);
            Freeboxtime.text = "点击领取";
        }
        else
        {
            Freeboxreceive.gameObject.SetActive(false);
        }
        heroboxpanel.setcontent();
    }

    /// <summary>
    /// 设置宝箱
    /// </summary>
    public void Setnormalbox()
    {
        Normalboxshow.gameObject.SetActive(true);
        // Sets CrossScene.AllInfo.unlockbox to -1 and redraws all four shows with argument 0,
        // whereas clickboxout passes each show its own index.
        CrossScene.AllInfo.unlockbox = -1;
        for (int i = 0; i < 4; i++)
        {
            BoxShowArray[i].setcontent(0);
        }
    }

    /// <summary>
    /// 领取免费宝箱
    /// </summary>
    private void ReceiveFree()
    {
        float temp = (long)(Define.XTime.Now - (new System.DateTime(1970, 01, 01, 8, 0, 0) + new System.TimeSpan(CrossScene.AllInfo.box.blist[1].StartTime * System.TimeSpan.TicksPerMillisecond))).TotalSeconds;
        if (temp < 900)
        {
            time = 900f - temp;
        }
        // The claim button is hidden and the timer text shown again so the restarted countdown is
        // visible.
        Freeboxreceive.gameObject.SetActive(false);
        Freeboxtime.gameObject.SetActive(true);
        DontDestroyCanvas.Instance.ShowTransforming();
        BoothManager.Instance.PanelPush("BoxOpen", transform.root);
        // The BoxOpen panel is looked up after the first push and kept in boxopenpanel for later
        // claims.
        if (boxopenpanel == null)
        {
            boxopenpanel = (BoxOpenPanel)BoothManager.Instance.GetPanel("BoxOpen");
        }
        Debug.LogError("boxopenpanel" + boxopenpanel);

        // The countdown restarts at the full 900 seconds, and the Watch icon that FixedUpdate hid
        // at zero is scaled back up.
        time = 900;
        (Freeboxtime.transform.Find("Watch").GetComponent<Image>()).transform.localScale = Vector3.one;
        boxopenpanel.showboxopen(1, Define.BoxControlState.TIMEOPEN, null);
        if (CrossScene.IsPhone)
        {
            ReYunGame.Instance.Game_SetEconomy("BOX", 1, 0);
        }
        DateTime startime = new DateTime(1970, 01, 01, 8, 0, 0);//开始时间
        var temp2 = (TimeSpan)(Define.XTime.Now - startime);
        long aa = temp2.Ticks;
        // Stores the new start as milliseconds (ticks / 10000) after the same 1970-01-01 08:00
        // reference that Setfreebox reads, so the next Setfreebox measures elapsed time from this
        // claim.
        CrossScene.AllInfo.box.blist[1].StartTime = temp2.Ticks / 10000;
        Debug.Log("领取免费宝箱");
    }

    /// <summary>
    /// 点击宝箱出宝箱开启界面
    /// </summary>
    /// <param name="boxnumber"></param>
    /// <param name="state"></param>
    public void clickboxshow(int boxnumber, int state)
    {
        Debug.Log("clickboxshow");

    }

    /// <summary>
    /// 退出宝箱开启界面
    /// </summary>
    public void clickboxout()
    {
        // Restores the normal box view to full scale and redraws each BoxShow with its own index,
        // 0 to 3.
        Normalboxshow.transform.localScale = Vector3.one;
        for (int i = 0; i < 4; i++)
        {
            BoxShowArray[i].setcontent(i);
        }
    }

    /// <summary>
    /// gm
    /// </summary>
    private void clickgetbox()
    {

        Debug.Log("GMbutton");
    }
}
