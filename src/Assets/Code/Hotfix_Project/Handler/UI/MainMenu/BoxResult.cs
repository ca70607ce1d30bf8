/*
 * Shows the rewards from an opened box and lets the player pay gold to open it again. bosopen or
 * shopopen fills the grid from resultlist: each non-gold prop becomes a pooled BoxresultItem,
 * while gold amounts are summed into temp and shown as one item at the end. A reopen costs
 * (reopentime + 1) × 100 gold, clears the items and asks BoxOpenPanel to open the same box again,
 * and the first reopen needs confirming in the warning dialog. Additem credits the summed gold and
 * resets the items, list, gold total and reopen count for the next result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Text;
/// <summary>
/// 宝箱开启结果
/// </summary>
public class BoxResult : MonoBehaviour
{
    #region 组件
    /// <summary>
    /// 开启结果title
    /// </summary>
    private Text Name;
    /// <summary>
    /// 确定
    /// </summary>
    private Button Sure;
    /// <summary>
    /// 重开
    /// </summary>
    private Button Reopen;
    /// <summary>
    /// 当重开不可用时
    /// </summary>
    private Image No;
    /// <summary>
    /// 重开消耗
    /// </summary>
    private int reopennumber;
    /// <summary>
    /// 重开次数
    /// </summary>
    private int reopentime = 0;
    /// <summary>
    /// 重开需求的coin数
    /// </summary>
    private Text reopencoin;
    /// <summary>
    /// 二次确认框
    /// </summary>
    private Image warning;
    /// <summary>
    /// 二次确认框确认
    /// </summary>
    private Button warningsure;
    /// <summary>
    /// 二次确认框取消
    /// </summary>
    private Button warningback;
    /// <summary>
    /// 二次确认框text
    /// </summary>
    private Text warningtext;
    /// <summary>
    /// 背包满情况下
    /// </summary>
    private Image packfull;
    /// <summary>
    /// 背包满text
    /// </summary>
    private Text packfulltext;
    /// <summary>
    /// 背包满确定
    /// </summary>
    private Button packsure;
    /// <summary>
    /// 背包滚动区域
    /// </summary>
    private ScrollRect Boxitemscroll;
    /// <summary>
    /// Contentbackpack
    /// </summary>
    private GridLayoutGroup Grid;
    /// <summary>
    /// 物品
    /// </summary>
    private BoxresultItem boxresultitem;

    /// <summary>
    /// 控制所有物品List
    /// </summary>
    private List<BoxresultItem> list;
    /// <summary>
    /// 显示每个物品(需要转换为Define.prop)
    /// </summary>
    public List<string> newgettitle;
    #endregion
    /// <summary>
    /// ShopResult调用
    /// </summary>
    public bool ifshop = false;
    /// <summary>
    /// Parent panel found in init; it supplies boxProp and receives the reopen calls.
    /// </summary>
    private BoxOpenPanel boxopenpanel;
    /// <summary>
    /// Props to display; bosopen points this at the panel's boxProp list, so both refer to one
    /// list.
    /// </summary>
    public List<NewBean.Prop> resultlist;

    /// <summary>
    /// Index of the opened box in CrossScene.AllInfo.box.blist, also passed back to showboxopen on
    /// a reopen.
    /// </summary>
    private int boxnumber;
    /// <summary>
    /// Running gold total from GOLDCOIN props; setcontent never resets it, and only Additem and
    /// clickwarningsure set it back to 0.
    /// </summary>
    private int temp;
    private int more;
    void Awake()
    {
        init();
        // Runs with the empty resultlist that init just created, so it only hides the warning and
        // sets the cost label to "100".
        setcontent();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void init()
    {
        boxopenpanel = transform.parent.GetComponent<BoxOpenPanel>();
        Name = transform.Find("Name").GetComponent<Text>();
        Name.text = Multilingual.GetLanguage("Box_Resultname");
        Sure = transform.Find("Btn-Sure").GetComponent<Button>();
        Sure.onClick.AddListener(exitboxopen);
        // Sure has two listeners, invoked in order: pop the panel, then play the button sound.
        Sure.onClick.AddListener(
            () =>
            {
                SoundManager.instance.Play("btn-sure");
            }
            );
        Sure.transform.Find("Text").GetComponent<Text>().text = Multilingual.GetLanguage("Box_Resultsure");
        Reopen = transform.Find("Btn-Reopen").GetComponent<Button>();
        Reopen.onClick.AddListener(clickreopen);
        Reopen.transform.Find("Text").GetComponent<Text>().text = Multilingual.GetLanguage("Box_Resultreopen");
        reopencoin = transform.Find("Btn-Reopen/Coin").GetComponent<Text>();
        No = transform.Find("Btn-No").GetComponent<Image>();
        No.transform.Find("Text").GetComponent<Text>().text = Multilingual.GetLanguage("Box_Resultreopen");

        // Parts of this panel are shown and hidden by setting localScale to one or zero, not by
        // toggling the GameObject.
        No.transform.localScale = Vector3.zero;

        // Base reopen cost: the nth reopen costs n × 100 gold, so 100, 200, then 300.
        reopennumber = 100;
        reopentime = 0;

        warning = transform.Find("Warning").GetComponent<Image>();
        warning.transform.localPosition = new Vector3(0, 0, -900);
        warningtext = transform.Find("Warning/Text").GetComponent<Text>();
        StringBuilder bb = new StringBuilder(40);
        bb.Append(Multilingual.GetLanguage("Box_Warning"));
        warningtext.text = bb.ToString();
        warningsure = transform.Find("Warning/Btn-Sure").GetComponent<Button>();
        warningsure.onClick.AddListener(clickwarningsure);
        warningsure.transform.Find("Text").GetComponent<Text>().text = Multilingual.GetLanguage("Box_Resultsure");
        warningback = transform.Find("Warning/Btn-Back").GetComponent<Button>();
        warningback.onClick.AddListener(clickwarningback);
        warningback.transform.Find("Text").GetComponent<Text>().text = Multilingual.GetLanguage("Box_warningback");

        packfull = transform.Find("Backfull").GetComponent<Image>();
        packfulltext = transform.Find("Backfull/Text").GetComponent<Text>();
        packsure = transform.Find("Backfull/Btn-Sure").GetComponent<Button>();
        packsure.transform.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Box_Resultsure");
        packsure.onClick.AddListener(surepack);
        packfull.transform.localScale = Vector3.zero;


        Boxitemscroll = transform.Find("BoxItemScroll").GetComponent<ScrollRect>();
        Grid = transform.Find("Content").GetComponent<GridLayoutGroup>();
        Grid.transform.localPosition = Vector3.zero;
        list = new List<BoxresultItem>();
        resultlist = new List<NewBean.Prop>();
        newgettitle = new List<string>();
    }

    /// <summary>
    /// 宝箱开启
    /// </summary>
    /// <param name="number">宝箱的标号</param>
    public void bosopen(int number)
    {
        // Assigns the list reference, so later changes to boxopenpanel.boxProp also appear in
        // resultlist.
        resultlist = boxopenpanel.boxProp;
        boxnumber = number;
        setcontent();
        boxopenpanel.panelname = "result";
    }

    /// <summary>
    /// 从商店开启此界面
    /// </summary>
    public void shopopen()
    {
        setcontent();
        boxopenpanel.panelname = "shopresult";
    }

    /// <summary>
    /// 设置内容
    /// </summary>
    public void setcontent()
    {
        warning.transform.localScale = Vector3.zero;
        if (reopentime == 0)
        {

        }
        // Cost label for the next reopen is (reopentime + 1) × reopennumber, e.g. "200" after one
        // reopen.
        reopencoin.text = ((reopentime + 1) * reopennumber).ToString();

        if (resultlist != null)
        {
            // Items are appended to list and gold added to temp without clearing either; Additem
            // and clickwarningsure clear them before a new result is shown.
            for (int i = 0; i < resultlist.Count; i++)
            {
                // Gold is not shown per prop: amounts add up in temp, e.g. two 50-gold props give
                // a single GOLDCOIN item of 100 after the loop.
                if (resultlist[i].Kind == Define.PropKind.GOLDCOIN)
                {
                    temp += resultlist[i].Num;
                }
                else if (resultlist[i].Kind == Define.PropKind.ENERGY)
                {
                    boxresultitem = initboxitem();
                    list.Add(boxresultitem);
                    list[list.Count - 1].setcontent(resultlist[i].Kind.ToString(), resultlist[i].Num.ToString());
                }
                else if (resultlist[i].Kind == Define.PropKind.HERO || resultlist[i].Kind == Define.PropKind.SKIN)
                {
                    boxresultitem = initboxitem();
                    list.Add(boxresultitem);
                    // Hero and skin items use the kind name as type key and the prop ID as
                    // content.
                    list[list.Count - 1].setcontent(resultlist[i].Kind.ToString(), resultlist[i].ID);

                }
                else if (resultlist[i].Kind == Define.PropKind.TOWER)
                {
                    boxresultitem = initboxitem();
                    list.Add(boxresultitem);
                    boxresultitem.setcontent("TOWER", resultlist[i].ID);
                }
                else if (resultlist[i].Kind == Define.PropKind.ENERGY)
                {
                    boxresultitem = initboxitem();
                    list.Add(boxresultitem);
                    boxresultitem.setcontent("ENERGY", resultlist[i].Num.ToString());
                }
                else if (resultlist[i].Kind == Define.PropKind.TITLE)
                {
                    boxresultitem = initboxitem();
                    boxresultitem.setcontent("TITLE", resultlist[i].ID);
                    list.Add(boxresultitem);
                    // Titles are also recorded in newgettitle, which clickwarningsure clears on a
                    // reopen.
                    newgettitle.Add(resultlist[i].ID);
                }
                else if (resultlist[i].Kind == Define.PropKind.WEAPON)
                {
                    boxresultitem = initboxitem();
                    Define.Weapon weapon = resultlist[i].Value;
                    // The weapon key is Hero_Name_Star_Quality, built from the Define.Weapon held
                    // in Value.
                    boxresultitem.setcontent("WEAPON", weapon.Hero.ToString() + "_" + weapon.Name + "_" + weapon.Star + "_" + weapon.Quality);
                    Dictionary<string, Define.RoleInfo> roleinfo = CrossScene.AllInfo.PlayerOwn.playerown;
                    // The hero must already be a key in playerown, or the dictionary indexer
                    // throws KeyNotFoundException.
                    Dictionary<string, Define.Weapon> twinfo = roleinfo[weapon.Hero.ToString()].WeaponInfo;

                    list.Add(boxresultitem);
                }
                else
                {
                    // Unknown kinds are logged and skipped, so they produce no item.
                    Debug.LogError("无法识别的战利品类型___" + resultlist[i].Kind);
                }
            }
            // The single gold item is added last, and only when the total is positive.
            if (temp > 0)
            {
                boxresultitem = initboxitem();
                boxresultitem.setcontent("GOLDCOIN", temp.ToString());
                list.Add(boxresultitem);
            }
        }
        else
        {
            return;
        }
    }
    private BoxresultItem initboxitem()
    {
        // Items come from GenericityPool rather than a fresh instantiate; when the result is
        // cleared they are deactivated, not destroyed.
        boxresultitem = GenericityPool<BoxresultItem>.GetGameObject("UIPanel/UIItem", "BoxresultItem", Vector3.zero, Quaternion.identity);
        // Parenting under the Content grid lets the GridLayoutGroup lay them out; the local z of
        // -300 and unit scale are set after parenting.
        boxresultitem.transform.parent = Grid.transform;
        boxresultitem.transform.localPosition = new Vector3(0, 0, -300);
        boxresultitem.transform.localScale = Vector3.one;
        return boxresultitem;
    }
    public void clicksure()
    {
        Debug.Log("clicksure");
        Sure.interactable = false;
        // Only blist indices 3 and above, the numbers BoxPanel gives its BoxShow entries, get Cost
        // set to -1 and have their rewards committed through Additem; the button stays
        // non-interactable while this runs.
        if (boxnumber >= 3)
        {
            CrossScene.AllInfo.box.blist[boxnumber].Cost = -1;
            Additem();
        }
        Sure.interactable = true;
    }

    /// <summary>
    /// 退出宝箱界面
    /// </summary>
    private void exitboxopen()
    {
        BoothManager.Instance.PanelPop();
    }

    /// <summary>
    /// 增加物品
    /// </summary>
    public void Additem()
    {
        Debug.Log("Additem");

        //增加coin
        CrossScene.CoinChange(temp);
        // Credits the summed gold from temp before the items are hidden; no other prop kind is
        // credited in this method.
        for (int i = 0; i < list.Count; i++)
        {
            list[i].gameObject.SetActive(false);
        }
        list.Clear();
        temp = 0;
        // Setting reopentime back to 0 makes the next reopen cost 100 again and brings back the
        // confirmation prompt.
        reopentime = 0;

    }

    /// <summary>
    /// 重开
    /// </summary>
    private void clickreopen()
    {
        SoundManager.instance.Play("btn-change");
        Debug.Log(reopentime);
        // At reopentime 0 a click only opens the confirmation dialog, whose Sure button calls
        // clickwarningsure. At 1 and 2 it reopens at once, and after the call at 2 the No image
        // covers the button. From 3 on, a click only plays the sound and logs.
        if (reopentime == 0)
        {
            warning.transform.localScale = Vector3.one;
            Debug.Log("重开第一次");
        }
        else if (reopentime > 0 && reopentime < 2)
        {
            Debug.Log("重开第二次");
            clickwarningsure();
            reopencoin.text = ((reopentime + 1) * reopennumber).ToString();
        }
        else if (reopentime == 2)
        {
            Debug.Log("重开最后一次");
            clickwarningsure();
            No.transform.localScale = Vector3.one;
        }
    }

    private IEnumerator SureOpen(int Num)
    {
        yield return null;
    }

    /// <summary>
    /// 忽略警告重开
    /// </summary>
    private void clickwarningsure()
    {
        // The cost check uses the count before incrementing: with reopentime 1 the player needs
        // 200 gold, and if short the dialog just closes with nothing charged.
        if (CrossScene.AllInfo.GoldCoin < (reopentime + 1) * reopennumber)
        {
            clickwarningback();
            return;
        }
        Debug.Log("clickwarningsure");
        warning.transform.localScale = Vector3.zero;
        // Old items are hidden and the list, titles and gold total are cleared before BoxOpenPanel
        // is asked to reopen, so the new result starts from an empty grid.
        for (int i = 0; i < list.Count; i++)
        {
            Debug.Log("重开销毁原来的物体");
            list[i].gameObject.SetActive(false);
        }
        list.Clear();
        newgettitle.Clear();
        temp = 0;
        boxopenpanel.showboxopen(boxnumber, Define.BoxControlState.TIMEOPEN, null);
        // Incrementing before charging keeps reopentime × reopennumber equal to the cost checked
        // above; e.g. going from 0 to 1 charges 100 and the label then shows 200.
        reopentime++;
        reopencoin.text = ((reopentime + 1) * reopennumber).ToString();
        CrossScene.CoinChange(-1 * (reopentime * reopennumber));
    }

    /// <summary>
    /// 警告返回
    /// </summary>
    private void clickwarningback()
    {
        Debug.Log("back");
        // Only hides the dialog; no coins or counters change.
        warning.transform.localScale = Vector3.zero;
    }
    private void surepack()
    {
    }
}
