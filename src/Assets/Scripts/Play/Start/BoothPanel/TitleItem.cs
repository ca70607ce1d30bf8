/*
 * Shows one selectable title in the title list. setcontent binds the item to its index and text
 * and rewires its click listeners. A click calls TitlePanel.setrandomfalse, then changetext with
 * the index and greys the item, then startchoosenext. While being set up, an item whose text
 * matches one of the five equipped titles is greyed out, and its index is recorded in
 * TitlePanel.titlefrom for that slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleItem : MonoBehaviour
{
    /// <summary>
    /// 称号的内容text
    /// </summary>
    private Text text;
    /// <summary>
    /// 按钮
    /// </summary>
    private Button btn;
    /// <summary>
    /// 对应文本的数字
    /// </summary>
    private int num;

    /// <summary>
    /// 脚本为了调用中心函数
    /// </summary>
    private TitlePanel titlepanel;

    /// <summary>
    /// 是否被选择
    /// </summary>
    private bool choosen;

    private void Awake()
    {
        init();
    }

    private void init()
    {
        text = transform.Find("Text").GetComponent<Text>();

        btn = transform.GetComponent<Button>();
        btn.onClick.AddListener(() => { SoundManager.instance.Play("TitleChange"); });
        
        // The click sound is added once here, while setcontent replaces the other listeners on
        // each call, so the sound always plays first.
        choosen = false;
    }

    /// <summary>
    /// 每次调用外面OnTriggetEnter进来设置属性
    /// </summary>
    /// <param name="number">对应点击之后修改panel里面text的number</param>
    /// <param name="temp">存在本地的text</param>
    public void setcontent(int number,string temp)
    {

        num = number;

        // The old listeners are removed before new ones are added, so calling setcontent again
        // does not stack handlers. The null check covers the first call, when no panel is cached
        // yet.
        if (titlepanel != null) btn.onClick.RemoveListener(titlepanel.setrandomfalse);
        btn.onClick.RemoveListener(clickbtn);
        btn.onClick.RemoveListener(choosenext);

        // The panel is taken from four parents up, which ties the item to that depth in the
        // hierarchy.
        titlepanel = transform.parent.parent.parent.parent.GetComponent<TitlePanel>();

        //抬起监听已经选择随机出现的方法
        btn.onClick.AddListener(titlepanel.setrandomfalse);


        //设置之后监听点击的按钮
        btn.onClick.AddListener(clickbtn);

        btn.onClick.AddListener(choosenext);

        //设置titem的对应的内容
        text.text = temp;

        // This scans all five equipped slots. A match in any slot greys the item and writes this
        // item's index into titlefrom at that slot.
        for (int i = 0; i < 5; i++)
        {
            if (temp == titlepanel.titlestring[i])
            {
                setchoosen();
                titlepanel.titlefrom[i] = number;

            }
        }
    }


    /// <summary>
    ///当自身被点击的时候
    /// </summary>
    public void clickbtn()
    {

        titlepanel.changetext(num);

        // Greying the item right after changetext stops the same title from being picked twice
        // until setfree runs.
        setchoosen();
    }

    private void choosenext()
    {
        titlepanel.startchoosenext();
    }

    /// <summary>
    /// 设置为已经选择的状态
    /// </summary>
    public void setchoosen()
    {
        text.color = Color.gray;
        // A non-interactable button ignores clicks, so none of the click listeners fire for a
        // chosen item.
        btn.interactable = false;

        Debug.Log(text.text + "已经选择");
    }

    /// <summary>
    /// 设置为可以选择的状态
    /// </summary>
    public void setfree()
    {
        text.color = Color.black;

        btn.interactable = true;

        Debug.Log(text.text + "设置可以选择");

    }

}
