/*
 * Shows a hero chest button whose state is read from the Cost of entry 2 in the shared box list,
 * used as an unlock count where -1 means already opened. Setup finds the ten prize images and
 * texts, then Setcontent dims the locked prizes and enables the button only at a count of 10. A
 * click pushes the BoxOpen panel, shows box 2 and writes -1 back to the shared entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoxHero : MonoBehaviour
{
    private Button herobox;
    /// <summary>
    /// 内部奖池图片
    /// </summary>
    private List<Image> winnings;
    /// <summary>
    /// 储存英雄宝箱的解锁次数
    /// </summary>
    public int number;
    public bool boxstate;
    /// <summary>
    /// 名称
    /// </summary>
    private Text Boxname;
    /// <summary>
    /// 点击开启
    /// </summary>
    private Text Open;

    private BoxOpenPanel boxopenpanel;

    private void Awake()
    {
        initherobox();
        Setcontent();
    }
    /// <summary>
    /// 对外显示初始化按钮用
    /// </summary>
    public void init()
    {
        initherobox();
        Setcontent();
    }
    /// <summary>
    /// 初始化英雄按钮
    /// </summary>
    private void initherobox()
    {
        winnings = new List<Image>();
        for (int i = 0; i < 10; i++)
        {
            Image temp;
            temp = transform.Find("Winningslist/Image" + i.ToString()).GetComponent<Image>();
            winnings.Add(temp);
        }
        herobox = transform.GetComponent<Button>();
        herobox.onClick.AddListener(ClickHeroBox);
        // Index 2 is the hero box here and in ClickHeroBox, so both must stay in step.
        Define.Box box1 = CrossScene.AllInfo.box.blist[2];
        Debug.Log("===========");
        number = box1.Cost;
        Boxname = transform.Find("Name").GetComponent<Text>();
        Open = transform.Find("Open").GetComponent<Text>();
    }
    /// <summary>
    /// 英雄只能解锁一次 且只会返回英雄战袍
    /// </summary>
    private void Setcontent()
    {
        // For example, a count of 12 is clamped to 10 and enables the button, while 4 leaves it
        // disabled.
        if (number >= 10)
        {
            number = 10;
            boxstate = true;
            herobox.interactable = true;
        }
        else
        {
            herobox.interactable = false;
        }
        int length = Mathf.Min(number, 10);
        if (number >= 0)
        {
            // With a count of 4, images 4 to 9 turn half-transparent black and images 0 to 3 keep
            // their colour.
            for (int i = length; i < 10; i++)
            {
                winnings[i].color = new Color(0, 0, 0, 0.5f);
            }
            Open.text = Multilingual.GetLanguage("Box_Heroopen");
        }
        else
        {
            Open.text = Multilingual.GetLanguage("Box_Heroopened");
            herobox.interactable = false;
        }
        Boxname.text = Multilingual.GetLanguage("Box_Heroname");
    }
    /// <summary>
    /// 点击打开英雄宝箱
    /// </summary>
    private void ClickHeroBox()
    {
        Debug.Log(boxstate + "尝试打开英雄宝箱");

        //打开UI，并修改
        if (number < 0)
        {
            return;
        }
        if (boxstate)
        {
            BoothManager.Instance.PanelPush("BoxOpen", this.transform.root);

            // The panel is looked up once and cached in the field for later clicks.
            if (boxopenpanel == null)
            {
                boxopenpanel = (BoxOpenPanel)BoothManager.Instance.GetPanel("BoxOpen");
            }
            boxopenpanel.showboxopen(2, Define.BoxControlState.TIMEOPEN, null);
            // Writing -1 to the shared entry makes later Setcontent calls show the opened text.
            CrossScene.AllInfo.box.blist[2].Cost = -1;
            boxstate = false;
            herobox.interactable = false;
            Open.text = Multilingual.GetLanguage("Box_Heroopened");
        }
        else
        {
            return;
        }
    }
}
