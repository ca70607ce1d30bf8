/*
 * Runs the time-limited shop section. It counts down to the next automatic refresh, shows the
 * remaining time as hh:mm:ss, and offers refreshes paid with coins or earned by watching an ad.
 * Each refresh goes through Fresh, which posts a request, stores a new shop page when the server
 * returns one, adjusts the countdown and redraws the four ShopItem slots. isFresh stops the
 * countdown from starting a second request while one is pending. BoxEnter.flag is raised for an ad
 * refresh and cleared whenever Fresh ends.
 */
using System;
using System.Collections.Generic;
using Define;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using System.Security.Cryptography;

public class ShopLimittime : MonoBehaviour
{
    Text time;

    Text kind;

    Button refreshcoin;

    int freshcoin;

    Button refreshad;

    List<ShopItem> shopitemlist;

    List<ShopThing> contentlist;

    ShopPanel shoppanel;

    /// <summary>
    /// Seconds until the next timed refresh; a full cycle is 14400 seconds, which is four hours.
    /// </summary>
    float limittime;

    string AdString;

    string AdFinishTime;

    bool ifnew;

    /// <summary>
    /// True from the start of Fresh until it finishes or fails, so FixedUpdate starts no new timed
    /// refresh while a request is pending.
    /// </summary>
    bool isFresh;

    void Awake()
    {
        kind = transform.Find("Kind/Text").GetComponent<Text>();
        time = transform.Find("Kind/Time/Text").GetComponent<Text>();
        refreshcoin = transform.Find("Kind/Time/RefreshCoin").GetComponent<Button>();
        refreshcoin.transform.Find("Text").GetComponent<Text>().text = Multilingual.GetLanguage("Btn_Refresh");
        refreshcoin.onClick.AddListener(refreshbycoin);
        freshcoin = 3000;
        refreshcoin.transform.Find("Number").GetComponent<Text>().text = freshcoin + "";

        refreshad = transform.Find("Kind/Time/RefreshAd").GetComponent<Button>();
        refreshad.transform.Find("Text").GetComponent<Text>().text = Multilingual.GetLanguage("Btn_Refresh");
        refreshad.onClick.AddListener(refreshbyad);
        limittime = 14400;
        contentlist = new List<ShopThing>();

        // Closing a rewarded video and showing an interstitial both lead to AdFinished and then to
        // an ad refresh.
        IronSourceEvents.onRewardedVideoAdClosedEvent += IronSourceEvents_onRewardedVideoAdRewardedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += IronSourceEvents_onInterstitialAdRewardedEvent;

    }
    private void IronSourceEvents_onInterstitialAdRewardedEvent()
    {
        Umeng.Analytics.Event("10017");
        AdFinished(string.Empty);
    }
    private void IronSourceEvents_onRewardedVideoAdRewardedEvent()
    {
        Umeng.Analytics.Event("10003");
        AdFinished(string.Empty);
    }

    /// <summary>
    /// Builds the ad token. "ADStart" plus the current millisecond component (0 to 999) is hashed
    /// with MD5, and then "#" and that same value are appended, e.g. "&lt;hash&gt;#417".
    /// </summary>
    void AdFinished(string a)
    {
        AdString = "ADStart";
        AdFinishTime = DateTime.Now.Millisecond + "";
        AdString +=  AdFinishTime.Trim();
        AdString = Md5Encoding(AdString.Trim());
        AdString += "#" + AdFinishTime;
        try
        {
            // The coroutine runs synchronously up to its first yield, so Fresh copies AdString
            // into the request before the last line of this method clears it.
            StartCoroutine(Fresh(ShopCode.ADFRESH, "SHOP"));
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        AdString = string.Empty;
    }
    private string Md5Encoding(string value)
    {
        string resultStr = string.Empty;
        MD5 md5 = MD5.Create();
        byte[] result = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(value));
        for (int i = 0; i < result.Length; i++)
        {
            // Each byte is written as uppercase hex without padding, so a byte below 16 gives a
            // single digit and the length of the hash string varies.
            resultStr += result[i].ToString("X");
        }
        return resultStr;
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step. Once the countdown reaches
        // zero, a timed refresh is requested if none is pending.
        if (limittime > 0)
        {
            limittime -= Time.deltaTime;
        }
        else
        {
            if (!isFresh)
            {
                refreshbytime();
            }
        }
        time.text = inttotime(limittime);
    }

    public void setcontent()
    {
        // The ShopPanel sits four levels above this object.
        shoppanel = transform.parent.parent.parent.parent.GetComponent<ShopPanel>();
        kind.text = Multilingual.GetLanguage("Shop_LimitItem");
        contentlist = shoppanel.shop;
        setlist();
        // ShopFlushTime is treated as milliseconds (10000 ticks each) after 1970-01-01 08:00, and
        // t is the seconds elapsed since that flush. A flush one hour ago leaves 14400 - 3600 =
        // 10800, shown as 03:00:00.
        long t = (long)(Define.XTime.Now - (new DateTime(1970, 1, 1, 8, 0, 0) + new TimeSpan(CrossScene.AllInfo.ShopFlushTime * 10000L))).TotalSeconds;
        limittime = 14400 - t;
        if (freshcoin > CrossScene.AllInfo.GoldCoin)
        {
            refreshcoin.interactable = false;
        }
    }

    private void setlist()
    {
        shopitemlist = new List<ShopItem>(); ;
        for (int i = 0; i < 4; i++)
        {
            shopitemlist.Add(transform.Find("GameObject/Shopitem-" + i).GetComponent<ShopItem>());
            shopitemlist[i].itemnumber = i;
            shopitemlist[i].setcontent(i);
        }
        ifnew = true;
    }

    private void refreshbycoin()
    {
        // A refresh costs freshcoin, which is 3000 gold, deducted locally once the request has
        // started.
        if (freshcoin > CrossScene.AllInfo.GoldCoin) return;
        ifnew = false;
        StartCoroutine(Fresh(ShopCode.GOLDFRESH, "SHOP"));
        CrossScene.CoinChange(freshcoin * -1);
        SoundManager.instance.Play("btn-sure");
    }

    private void refreshbyad()
    {
        // The flag stays raised until Fresh finishes. A rewarded video is shown when one is ready;
        // otherwise an interstitial is shown.
        BoxEnter.flag = true;
        if (IronSource.Agent.isRewardedVideoAvailable())
            IronSource.Agent.showRewardedVideo();
        else
            IronSource.Agent.showInterstitial();
    }

    private void refreshbytime()
    {
        Debug.Log("时间结束刷新");
        StartCoroutine(Fresh(ShopCode.FRESH, "SHOP"));
    }

    /// <summary>
    /// Formats whole seconds as zero-padded hh:mm:ss, e.g. 3725.6 gives h 1, m 2, s 5 and
    /// "01:02:05".
    /// </summary>
    private string inttotime(float number)
    {
        int h = (int)number / 3600;
        int m = ((int)number - 3600 * h) / 60;
        int s = ((int)number) % 60;
        string hh;
        string mm;
        string ss;
        if (h < 10) hh = "0" + h; else hh = h + "";
        if (m < 10) mm = "0" + m; else mm = m + "";
        if (s < 10) ss = "0" + s; else ss = s + "";
        string time = hh + ":" + mm + ":" + ss;
        return time;
    }

    private IEnumerator Fresh(ShopCode state, string page)
    {
        isFresh = true;
        WWWForm form = new WWWForm();
        Business b = new Business();
        b.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        b.ControlCode = state;
        b.user = CrossScene.AllInfo.OnlyCode;
        // Only ad refreshes carry a payload: the token from AdFinished as the single goodID.
        if (ShopCode.ADFRESH == state)
        {
            b.goodID = new List<string>();
            b.goodID.Add(AdString);
        }

        Request request = new Request();
        request.bys = DataZip.Serialize(b);
        form.AddField("BUSINESS", JsonUtility.ToJson(request));

        WWW w = new WWW(UploadData.Server, form);
        yield return w;
        
        Debug.LogError(w.text);
        
        // On a network error, both flags are released and the slots are not redrawn.
        if (!string.IsNullOrEmpty(w.error))
        {
            BoxEnter.flag = false;
            isFresh = false;
            yield break;
        }
        Response response = DataZip.DeSerialize<Response>(w.bytes);
        switch (response.Code)
        {
            case ResponseCode.AD_RESPONSE:
                break;
            case ResponseCode.BUSINESS_SUCCESS:
                break;
            case ResponseCode.FRESH_SUCCESS:
                Shop shop = DataZip.DeSerialize<Shop>(response.bys);
                // Only FRESH_SUCCESS replaces the stored shop page; with any other code the slots
                // are redrawn from the existing data.
                CrossScene.AllInfo.Shoplist.pages[Page.SHOP + ""] = shop.pages[Page.SHOP + ""];
                IronSource.Agent.loadInterstitial();
                break;
            case ResponseCode.GOLDCOIN_NOT_ENOUGHT:
                break;
            case ResponseCode.TIME_NOT_FINISHED:
                string times = System.Text.Encoding.UTF8.GetString(response.bys);
                Toust.Pull(Language.GetText("Toust_Time_Diffrent") + times,1f,1f);
                // The server sends its last flush time in the same millisecond form, and the
                // countdown is recomputed from it as in setcontent.
                limittime = 14400 - (long)(XTime.Now - (new DateTime(1970, 1, 1, 8, 0, 0) + new TimeSpan(long.Parse(times)*10000L))).TotalSeconds;
                break;
        }
        // If fewer than four slots are cached, the slot components are looked up and appended.
        // Each slot is then blanked and rendered again from the shared shop list.
        if (shopitemlist.Count < 4)
        {
            for (int i = 0; i < 4; i++)
            {
                shopitemlist.Add(transform.Find("GameObject/Shopitem-" + i).GetComponent<ShopItem>());
                shopitemlist[i].itemnumber = i;
                shopitemlist[i].setblank();
                shopitemlist[i].setcontent(i);
            }
        }else
        {
            for (int i = 0; i < 4; i++)
            {
                shopitemlist[i].setblank();
                shopitemlist[i].setcontent(i);
            }
            // A timed refresh restarts the full 14400-second countdown.
            if(state == ShopCode.FRESH)
            {
                limittime = 14400;
            }
        }
        BoxEnter.flag = false;
        isFresh = false;
    }
}
