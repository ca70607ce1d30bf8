/*
 * Controls one of the equipped title slots on the title screen. The slot index num is set from
 * outside and compared with RankFameManager's current rank: slots at or above that rank are locked
 * and greyed out. Unlocked slots show their stored title, or a "slot N" placeholder when the entry
 * is empty. The choose and cancel buttons report num to the TitlePanel found in a sibling object,
 * through choosetitle and cleantitle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TitleBlank : MonoBehaviour
{
    /// <summary>
    /// 称号的panel脚本
    /// </summary>
    private TitlePanel titltpanel;

    /// <summary>
    /// 称号的取消按钮
    /// </summary>
    private Button cancel;

    /// <summary>
    /// 称号的choose 按钮
    /// </summary>
    private Button choose;

    /// <summary>
    /// 称号的内容
    /// </summary>
    public Text content;

    /// <summary>
    /// storage of title
    /// </summary>
    private List<string> titlelist;

    /// <summary>
    /// 暗语的文字
    /// </summary>
    private Text tips;

    /// <summary>
    /// 代表的数字
    /// </summary>
    public int num;


    private void Awake()
    {
        init();
    }

    private void init()
    {
        // TitlePanel is found among the children of the grandparent, so the slot has to stay two
        // levels below a node that contains the panel.
        titltpanel = transform.parent.parent.GetComponentInChildren<TitlePanel>();

        cancel = transform.Find("Btn-cancel").GetComponent<Button>();
        // Cancel listeners run in the order added: TitlePanel.setrandomfalse, then the local reset
        // and the cleantitle call, then the sound.
        cancel.onClick.AddListener(titltpanel.setrandomfalse);
        cancel.onClick.AddListener(clickcancel);
        cancel.onClick.AddListener(() => { SoundManager.instance.Play("TitleClear"); });

        choose = transform.Find("Button").GetComponent<Button>();
        choose.onClick.AddListener(clickchoose);

        content = transform.Find("Content/Text").GetComponent<Text>();

        tips = transform.Find("Content/Tips").GetComponent<Text>();

        titlelist = new List<string>();


    }

    /// <summary>
    /// 在titlpanel中设置内容
    /// </summary>
    /// <param name="number"></param>
    public void setcontent(int number)
    {
        //获取titplist
        titlelist = titltpanel.titlestring;

        int temp = RankFameManager.Instance.CurrentRank;

        if (!string.IsNullOrEmpty(titlelist[num]))
        {
            content.text = titlelist[num];
        }
        else
        {
            setblank();
        }

        Debug.Log(temp+"当前声望等级");

        // With a rank of 3, slots 0 to 2 are unlocked and slots 3 and up are locked, because the
        // check is num >= rank.
        if (num >= temp)
        {
            setforbid();
        }
        else
        {
            // An unlocked slot re-enables the buttons and restores the choose button's scale,
            // undoing an earlier setforbid.
            choose.transform.localScale = Vector3.one;

            choose.interactable = true;

            cancel.interactable = true;
        }
    }

    /// <summary>
    /// 点击取消的时候
    /// </summary>
    public void clickcancel()
    {
        // Cancelling shows the locked look or the empty placeholder again, depending on the rank,
        // and then clears the stored title in TitlePanel.
        if (num >= RankFameManager.Instance.CurrentRank)
        {
            setforbid();

        }
        else
        {
            setblank();
        }

        //与中心交互， 设置称号为空
        titltpanel.cleantitle(num);
    }

    private void clickchoose()
    {
        //中心交互
        titltpanel.choosetitle(num);

        Debug.Log("cilick" + num);
    }

    /// <summary>
    /// 设置为禁止选择状态
    /// </summary>
    private void setforbid()
    {
        string numstring = string.Empty;

        //修改按钮的属性
        choose.interactable = false;
        cancel.interactable = false;

        // Locked text names the next tier, num + 1, so slot 1 reads as tier two. Values outside 1
        // to 5 leave the number empty.
        switch (num)
        {
            case 1: numstring = "二"; break;
            case 2: numstring = "三"; break;
            case 3: numstring = "四"; break;
            case 4: numstring = "五"; break;
            case 5: numstring = "六"; break;
        }

        content.text = "战队" +numstring+ "阶解锁";

        content.fontSize = 30;

        content.color = Color.gray;

        tips.text = string.Empty;
    }

    /// <summary>
    /// setbalnk  
    /// </summary>
    public void setblank()
    {
        string numstring = string.Empty;

        // The placeholder counts from one, so slot 0 shows the first column. Values outside 0 to 4
        // leave the number empty.
        switch (num)
        {
            case 0: numstring = "一"; break;
            case 1: numstring = "二"; break;
            case 2: numstring = "三"; break;
            case 3: numstring = "四"; break;
            case 4: numstring = "五"; break;
        }

        content.text = "第" + numstring + "栏称号";

        content.color = Color.gray;

        tips.text = "点击修改";

        
    }
}
