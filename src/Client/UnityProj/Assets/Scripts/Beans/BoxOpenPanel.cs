/*
 * Runs a box-opening panel in Unity with three child views: an entry view, a reward item view and
 * a result view. showboxopen starts the show coroutine, which waits for GetBoxList to post a
 * serialized BoxControl to UploadData.Server and decode the Response. On success the rewards are
 * merged into CrossScene.AllInfo and the item view is shown; the result views are shown later
 * through showboxresult or showshopresult. The views share boxnumber, boxListOk and boxProp, and
 * every method that touches a view needs OnStart's init to have run first.
 */
using Define;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoxOpenPanel : PanelBase
{
    private BoxEnter boxenterpanel;
    private BoxResult boxresult;
    private BoxItem boxitem;
    public string panelname;
    public List<NewBean.Prop> boxProp;

    /// <summary>
    /// Stays -1 until setentercontent or show stores a box index; showboxresult passes it to
    /// bosopen.
    /// </summary>
    public int boxnumber = -1;
    /// <summary>
    /// show clears this before awaiting GetBoxList, which sets it from the response code, and show
    /// reads it afterwards to decide whether to go on.
    /// </summary>
    private bool boxListOk;

    public override void OnPanelEnter()
    {
        transform.localScale = Vector3.one;
        IronSource.Agent.loadInterstitial();
    }
    public override void OnPanelExit()
    {
        transform.localScale = Vector3.zero;
        // The "result" branch calls clicksure before Additem; Additem then runs whatever the panel
        // name is, and the name is cleared afterwards.
        if (panelname == "result")
        {
            boxresult.clicksure();
        }
        else if (panelname == "shopresult")
        {

        }
        boxresult.Additem();
        panelname = string.Empty;
    }

    public override void OnPanelPause()
    {

    }

    public override void OnPanelResume()
    {

    }

    public override void OnStart()
    {
        init();
        setcontent();
    }

    void init()
    {
        // transform.Find returns null for a missing child, so the GetComponent call that follows
        // would throw a NullReferenceException.
        boxenterpanel = transform.Find("NormalBoxEnter").GetComponent<BoxEnter>();
        boxresult = transform.Find("BoxResult").GetComponent<BoxResult>();
        boxitem = transform.Find("Item").GetComponent<BoxItem>();
    }

    void setcontent()
    {
        // Views are shown and hidden by scale rather than SetActive, so their GameObjects stay
        // active while hidden.
        boxenterpanel.transform.localScale = Vector3.one;
        boxresult.transform.localScale = Vector3.zero;
        boxitem.transform.localScale = Vector3.zero;
    }

    public void setentercontent(int num, int state, float time)
    {
        boxenterpanel.transform.localScale = Vector3.one;
        boxresult.transform.localScale = Vector3.zero;
        boxitem.transform.localScale = Vector3.zero;
        boxenterpanel.setcontent(num, state, time);
        boxnumber = num;
    }

    IEnumerator GetBoxList(int boxNum, Define.BoxControlState style,string AdString)
    {
        string Event = string.Empty;

        // blist is indexed by boxNum, so an out-of-range index throws before any request is sent.
        switch(CrossScene.AllInfo.box.blist[boxNum].style)
        {
            case Define.BoxStyle.FREEBOX:
                Event = "10006";
                break;
            case Define.BoxStyle.FIGHTBOX:
                Event = "10009";
                break;
            case Define.BoxStyle.SUPERBOX:
                break;
            case Define.BoxStyle.WINBOX:
                Event = "10008";
                break;
            case Define.BoxStyle.FAMEBOX:
                Event = "10007";
                break;
        }

        // The event is sent even for SUPERBOX, in which case Event is still an empty string.
        Umeng.Analytics.Event(Event);

        WWWForm form = new WWWForm();
        Define.BoxControl box = new Define.BoxControl();
        box.box = boxNum;
        box.OnlyCode = CrossScene.AllInfo.OnlyCode;
        box.state = style;
        box.ADString = AdString;
        box.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;

        Request request = new Request();
        // The BoxControl is turned into bytes by DataZip and wrapped in a Request, and the Request
        // is then sent as JSON in the BOXSYSTEM form field.
        request.bys = DataZip.Serialize<BoxControl>(box);
        form.AddField("BOXSYSTEM", JsonUtility.ToJson(request));
        WWW w = new WWW(UploadData.Server, form);
        // Execution resumes only when the request finishes; w.bytes is decoded without checking
        // w.error.
        yield return w;
        Debug.LogError(w.text);
        Response response = DataZip.DeSerialize<Response>(w.bytes);
        // Any code other than BOX_RESPONSE leaves this false, and show then stops before the item
        // view appears.
        boxListOk = response.Code == Define.ResponseCode.BOX_RESPONSE;
        switch (response.Code)
        {
            case Define.ResponseCode.BOX_RESPONSE:
                RewardList list = DataZip.DeSerialize<RewardList>(response.bys);
                boxProp = list.list;
                List<string> titles = CrossScene.AllInfo.titleSet.titleset;
                // A null title list is replaced so that Insert works; the list is written back
                // after the loop.
                if (titles == null)
                {
                    titles = new List<string>();
                }
                Dictionary<string, RoleInfo> roleinfo = CrossScene.AllInfo.PlayerOwn.playerown;
                foreach (NewBean.Prop prop in list.list)
                {
                    if (prop.Kind == Define.PropKind.TITLE)
                    {
                        Debug.LogError(prop.ID);
                        // New titles go to the front, and no duplicate check is made, unlike the
                        // other kinds.
                        titles.Insert(0, prop.ID);
                    }
                    else if (prop.Kind == Define.PropKind.WEAPON)
                    {
                        Weapon weaponatk = prop.Value;
                        weaponatk.LoadWeaponATKTable();
                        // The hero name is the key into roleinfo, so an unknown hero throws
                        // KeyNotFoundException.
                        Dictionary<string, Weapon> weapon = roleinfo[weaponatk.Hero.ToString()].WeaponInfo;
                        if (!weapon.ContainsKey(weaponatk.Key + string.Empty))
                        {
                            weapon.Add(weaponatk.Key + string.Empty, weaponatk);
                            HeroListInfo.Instance.AddNewProp(PropType.WEAPON, weaponatk.Key + string.Empty);
                        }
                    }
                    else if (prop.Kind == Define.PropKind.SKIN)
                    {
                        // The ID is split on underscores: part 1 is the hero key and part 2 is the
                        // skin, so "a_b_c" adds skin "c" to hero "b"; fewer than three parts
                        // throws.
                        string[] Parameter = prop.ID.Split('_');
                        if (!roleinfo[Parameter[1]].SkinInfo.Contains(Parameter[2]))
                        {
                            roleinfo[Parameter[1]].SkinInfo.Add(Parameter[2]);
                            HeroListInfo.Instance.AddNewProp(PropType.SKIN, prop.ID);
                        }
                    }
                    else if (prop.Kind == Define.PropKind.HERO)
                    {
                        Debug.Log(prop.ID);
                        if (roleinfo[prop.ID].isLock)//解锁英雄
                        {
                            roleinfo[prop.ID].isLock = false;
                            HeroListInfo.Instance.AddNewProp(PropType.HERO, prop.ID);
                        }
                    }
                    else if (prop.Kind == Define.PropKind.TOWER)
                    {
                        if (!CrossScene.AllInfo.Towers.towers.Contains(prop.ID))
                        {
                            CrossScene.AllInfo.Towers.towers.Add(prop.ID);
                            HeroListInfo.Instance.AddNewProp(PropType.TOWER, prop.ID);
                        }
                    }
                    else if (prop.Kind == Define.PropKind.ENERGY)
                    {
                        // Energy is added for each ENERGY prop, with no duplicate check.
                        CrossScene.AllInfo.Pve.Engery = CrossScene.AllInfo.Pve.Engery + prop.Num;
                    }
                }
                CrossScene.AllInfo.titleSet.titleset = titles;
                // roleinfo is the same dictionary that was read from playerown, so this assigns
                // the same object back.
                CrossScene.AllInfo.PlayerOwn.playerown = roleinfo;
                Debug.LogError(Define.Json.GetJson(list));
                DontDestroyCanvas.Instance.HideTransforming();
                IronSource.Agent.loadInterstitial();
                break;
            case Define.ResponseCode.BOX_RESPONSE_NOT_EXIST:
                // The error text arrives as UTF-8 bytes in response.bys; other response codes show
                // nothing here.
                Toust.Pull(System.Text.Encoding.UTF8.GetString(response.bys), 2f, 1f);
                break;
        }
    }

    public void showboxopen(int number, Define.BoxControlState style, string AdString)
    {
        // Both branches start the same coroutine, but an empty AdString is passed on as null.
        if (!string.IsNullOrEmpty(AdString))
        {
            StartCoroutine(show(number, style, AdString));
        }
        else
        {
            StartCoroutine(show(number, style, null));
        }
        // The entry and result views are hidden at once, while the item view appears only after a
        // successful response.
        boxenterpanel.transform.localScale = Vector3.zero;
        boxresult.transform.localScale = Vector3.zero;
    }

    IEnumerator show(int number, Define.BoxControlState style, string AdString)
    {
        boxnumber = number;
        boxListOk = false;
        // Yielding the nested IEnumerator makes Unity run GetBoxList to completion before
        // boxListOk is checked.
        yield return GetBoxList(boxnumber, style, AdString);
        if (!boxListOk)
        {
            DontDestroyCanvas.Instance.HideTransforming();
            yield break;
        }
        boxitem.transform.localScale = Vector3.one;
        boxitem.showfirst(number);
        Debug.Log("showfirst");
    }

    public void showboxresult()
    {
        boxresult.transform.localScale = Vector3.one;
        // ifshop is false here and true in showshopresult.
        boxresult.ifshop = false;
        boxresult.bosopen(boxnumber);
    }

    public void showshopresult(List<NewBean.Prop> list)
    {
        boxresult.transform.localScale = Vector3.one;
        boxresult.ifshop = true;
        // The list must be assigned before setcontent runs.
        boxresult.resultlist = list;
        boxresult.setcontent();
    }
}
