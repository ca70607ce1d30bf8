/*
 * Lets the player build a title from five slots filled with owned titles, and sends the result to
 * the server. Init runs once from Awake and caches children, the five slots, the highlight effect
 * and button listeners. Entering or resuming rebuilds the slots from CrossScene.AllInfo and spawns
 * pooled TitleItems into the grid, and exiting returns them. Edits work on a copy in titlestring.
 * The titlefrom list records which item filled each slot so that item can be freed when the slot
 * changes. Confirm copies the edits back and posts them from a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Define;

/// <summary>
/// 称号面板
/// </summary>
public class TitlePanel : PanelBase {
    private Text panelname;
    private Text resulttitle;
    public List<string> titlestring;
    /// <summary>
    /// A negative value means the slot was not filled from an item; init seeds them as -1 to -5.
    /// </summary>
    public List<int> titlefrom;//称号来自哪个称号选项框
    private ScrollRect scroll;
    private List<TitleBlank> titleblanklist;
    private List<TitleItem> owntitle;
    private List<string> titlecontent;
    private Button randombtn, Sure, Back, Clear;
    private GridLayoutGroup grid;
    private Effect effect;
    private BoxResult boxresult;
    private TitleItem titleitem;

    private bool ifrandom;//是否随机生成称号
    private Color colorbule;
    private int chosennum;

    void Awake()
    {
        init();
    }

    public override void OnPanelEnter()
    {
        setcontent();
        transform.localPosition = Vector3.zero;

    }

    public override void OnPanelExit()
    {
        // Moved far off screen instead of deactivated, so the panel stays active.
        transform.localPosition = new Vector3(0, 4000, 0);
        for (int i = 0; i < owntitle.Count; i++)
        {
            owntitle[i].gameObject.SetActive(false);
        }
        owntitle.Clear();
        Debug.Log("退出称号面板");
    }

    public override void OnPanelPause()
    {

    }

    public override void OnPanelResume()
    {
        setcontent();
        transform.localPosition = Vector3.zero;
    }


    public override void OnStart()
    {

    }

    private void init()
    {
        scroll = transform.Find("TitleScroll").GetComponent<ScrollRect>();
        resulttitle = transform.Find("Resulttitle/Text").GetComponent<Text>();
        colorbule = resulttitle.color;
        grid = scroll.transform.Find("Viewport/Content").GetComponent<GridLayoutGroup>();
        randombtn = transform.Find("Random").GetComponent<Button>();
        randombtn.onClick.AddListener(cllickrandom);
        Clear = transform.Find("Btn-Clear").GetComponent<Button>();
        Clear.onClick.AddListener(clickclear);
        Sure = transform.Find("Btn-Sure").GetComponent<Button>();
        Sure.onClick.AddListener(clicksure);
        Back = transform.Find("Btn-Back").GetComponent<Button>();
        Back.onClick.AddListener(clickcancel);

        // Only 1 counts as random; any other stored value means a manual choice.
        if (CrossScene.AllInfo.title.isRandom == 1)
        {
            ifrandom = true;
        }
        else
        {
            ifrandom = false;
        }

        titlestring = new List<string>();
        titlefrom = new List<int>();
        titlecontent = new List<string>();
        titleblanklist = new List<TitleBlank>();
        owntitle = new List<TitleItem>();

        for (int i = 0; i < 5; i++)
        {
            titleblanklist.Add(transform.Find("TitleBlank/Title" + i).GetComponent<TitleBlank>());
            titleblanklist[i].num = i;
            // For i = 0..4 this gives -1, -2, -3, -4, -5, so changetext and cleantitle free no
            // item for a slot untouched since init.
            titlefrom.Add(i * -1 - 1);
        }

        // A single pooled highlight is reparented to whichever slot is chosen; it starts on slot
        // 0.
        effect = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Choose_Title", Vector3.zero, Quaternion.identity);
        effect.transform.parent = titleblanklist[0].transform;
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 设置称号面板
    /// </summary>
    private void setcontent()
    {
        for (int i = 0; i < owntitle.Count; i++)
        {
            owntitle[i].gameObject.SetActive(false);
        }
        owntitle.Clear();
        titlecontent.Clear();
        choosetitle(0);
        // Copied so edits stay out of the saved data until confirm. changeall reads indices 0 to
        // 4, so the saved list needs at least five entries.
        titlestring = new List<string>(CrossScene.AllInfo.title.title);
        for (int i = 0; i < 5; i++)
        {
            titleblanklist[i].setcontent(i);
        }
        changeall();
        if (CrossScene.AllInfo.titleSet.titleset.Count != 0)
        {
            foreach (string title in CrossScene.AllInfo.titleSet.titleset)
            {
                titlecontent.Add(title + string.Empty);
            }
        }
        // Must run after titlecontent is filled, since it spawns one item per entry.
        setscroll();

    }

    /// <summary>
    /// 设置称号滚动框
    /// </summary>
    void setscroll()
    {
        float x = grid.GetComponent<RectTransform>().sizeDelta.x;
        float tmp = grid.cellSize.y + grid.spacing.y;
        // Rows = count / 4 + 1 with integer division, so 7 titles give 2 rows and 8 give 3.
        grid.GetComponent<RectTransform>().sizeDelta = new Vector2(x, tmp * (titlecontent.Count / 4 + 1));
        for (int i = 0; i < titlecontent.Count; i++)
        {
            titleitem = GenericityPool<TitleItem>.GetGameObject("UIPanel/UIItem", "Titleitem", Vector3.zero, Quaternion.identity);
            titleitem.transform.parent = grid.transform;
            titleitem.setcontent(i, titlecontent[i]);
            titleitem.transform.localScale = Vector3.one;
            owntitle.Add(titleitem);
        }
    }

    /// <summary>
    /// 选中选项框
    /// </summary>
    public void choosetitle(int num)
    {
        effect.transform.parent = titleblanklist[num].transform;
        effect.transform.localPosition = Vector3.zero;
        chosennum = num;
        // The sound name depends on the slot, from titleblank0 to titleblank4.
        SoundManager.instance.Play("titleblank" + chosennum);
    }

    public void startchoosenext()
    {
        // Invoke finds the method by its string name, so renaming choosenext silently stops the
        // advance.
        Invoke("choosenext", 0.3f);
    }

    void choosenext()
    {
        // Advances only into slots the rank unlocks. With CurrentRank 3, slots 0, 1 and 2 are
        // usable, so selection stops at slot 2.
        if (chosennum + 1 < RankFameManager.Instance.CurrentRank && chosennum + 1 < titleblanklist.Count)
        {
            choosetitle(chosennum + 1);
        }
    }

    /// <summary>
    /// 改变titlestring的值
    /// </summary>
    public void changetext(int num)
    {
        //选中的称号
        titlestring[chosennum] = titlecontent[num];
        //选中称号框的文本
        titleblanklist[chosennum].content.text = titlecontent[num];
        titleblanklist[chosennum].content.color = Color.black;
        if (titleblanklist[chosennum].content.fontSize != 20 * 2)
        {
            titleblanklist[chosennum].content.fontSize = 20 * 2;
        }
        changeall();
        // Read before titlefrom is overwritten below, so the item that previously filled this slot
        // can be released.
        int tmp = titlefrom[chosennum];
        if (tmp >= 0)
        {
            owntitle[tmp].setfree();
            Debug.Log(tmp + "设置可以选择");
        }
        titlefrom[chosennum] = num;
    }

    /// <summary>
    /// 删除5个称号中的一个称号
    /// </summary>
    public void cleantitle(int num)
    {
        titlestring[num] = string.Empty;
        int tmp = titlefrom[num];
        if (tmp >= 0)
        {
            owntitle[tmp].setfree();
        }
        changeall();
    }

    /// <summary>
    /// 改变完整的称号
    /// </summary>
    void changeall()
    {
        // Concatenates the five slots with no separator, so empty slots just vanish from the
        // result.
        StringBuilder resTitile = new StringBuilder(25);
        for (int i = 0; i < 5; i++)
        {
            resTitile.Append(titlestring[i]);
        }
        resulttitle.text = resTitile.ToString();
        if (ifrandom)
        {
            resulttitle.color = Color.yellow;
        }
        else
        {
            resulttitle.color = colorbule;
        }
    }

    /// <summary>
    /// 确认选择
    /// </summary>
    void clicksure()
    {
        titlecontent.Clear();

        // Assigns the working list itself, not a copy, so later edits to titlestring also change
        // the stored title.
        CrossScene.AllInfo.title.title = titlestring;
        // Each title goes as its own UTF-8 byte array, in slot order.
        byte[][] values = new byte[CrossScene.AllInfo.title.title.Count][];
        for (int i = 0; i < CrossScene.AllInfo.title.title.Count; i++)
        {
            values[i] = Encoding.UTF8.GetBytes(CrossScene.AllInfo.title.title[i]);
        }
        StartCoroutine(SureTitle(values, ifrandom));

        // The panel is popped straight after starting the request, without waiting for the server
        // reply.
        BoothManager.Instance.PanelPop();
        SoundManager.instance.Play("btn-sure");
    }

    /// <summary>
    /// 发送更改称号信息
    /// </summary>
    IEnumerator SureTitle(byte[][] values, bool state)
    {
        WWWForm form = new WWWForm();
        GameControl control = new GameControl();
        control.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        // The player code travels in the winer field, and the loser field carries the RANDOM or
        // SET mode flag.
        control.winer = CrossScene.AllInfo.OnlyCode;
        control.state = ControlState.SETTITLE;
        if (state)
        {
            control.loser = "RANDOM";
        }
        else
        {
            control.loser = "SET";
        }
        control.values = values;
        Request request = new Request();
        // The control is serialized with DataZip, wrapped in a Request, turned to JSON and posted
        // as the CONTROL form field.
        request.bys = DataZip.Serialize<GameControl>(control);
        form.AddField("CONTROL", JsonUtility.ToJson(request));
        WWW w = new WWW(UploadData.Server, form);
        yield return w;
        Response response = DataZip.DeSerialize<Response>(w.bytes);
        // A failure reply and any code not listed leave the local title as it is. Only the two
        // login codes show a message.
        switch (response.Code)
        {
            case ResponseCode.LOGIN_RESPONSE_ACCOUNT_UNLOGIN:
                Toust.Pull(Language.GetText("Toust_Account_Out_Login"), 2, 1);
                break;
            case ResponseCode.LOGIN_RESPONSE_NOPOWER:
                Toust.Pull(Language.GetText("Toust_Account_Login"), 2, 1);
                break;
            case ResponseCode.GAMECONTROL_RESPONSE_SETTITLE_FAILED:
                break;
            case ResponseCode.GAMECONTROL_RESPONSE_SETTITLE:
                CrossScene.AllInfo.title.title = titlestring;
                break;
        }
    }

    /// <summary>
    /// 返回选择
    /// </summary>
    void clickcancel()
    {
        BoothManager.Instance.PanelPop();
        titlecontent.Clear();
        SoundManager.instance.Play("btn-change");
    }

    /// <summary>
    /// 当玩家主动选择称号时令ifrandom为false
    /// </summary>
    public void setrandomfalse()
    {
        ifrandom = false;
        CrossScene.AllInfo.title.isRandom = 0;
    }

    /// <summary>
    /// 点击随机选择按钮
    /// 当按钮被点击时表示，玩家接受随机称号
    /// </summary>
    void cllickrandom()
    {
        ifrandom = true;
        CrossScene.AllInfo.title.isRandom = 1;
        //owntitle 当前拥有的称号
        int totalTitle = RankFameManager.Instance.CurrentRank;
        // Number of slots to fill is the smallest of rank, owned titles and five. With rank 3 and
        // 10 owned titles this is 3.
        int selected = Mathf.Min(Mathf.Min(totalTitle, owntitle.Count), titleblanklist.Count);
        Debug.Log("随机次数" + selected);
        TitleItem[] allTitle = owntitle.ToArray();
        //打乱数组顺序
        for (int i = 0; i < selected; i++)
        {
            // Swaps each leading position with any index in the whole array, so the first
            // positions get random titles from all owned items.
            int rand = Random.Range(0, allTitle.Length);
            TitleItem t = allTitle[i];
            allTitle[i] = allTitle[rand];
            allTitle[rand] = t;
        }
        //选择
        for (int i = 0; i < selected; i++)
        {
            // Selecting slot i first makes the item's click apply to that slot.
            choosetitle(i);
            allTitle[i].clickbtn();
        }
        //设置选择过后的物体不能再被选择,否则会导致每个称号都被选择而标题都一样
        for (int i = 0; i < selected; i++)
        {
            allTitle[i].setchoosen();
        }
    }

    /// <summary>
    /// 清空称号
    /// </summary>
    private void clickclear()
    {
        // Clears only the slots the current rank unlocks, then returns the highlight to slot 0.
        for (int i = 0; i < RankFameManager.Instance.CurrentRank && i < titleblanklist.Count; i++)
        {
            titleblanklist[i].clickcancel();
        }
        choosetitle(0);
    }
}
