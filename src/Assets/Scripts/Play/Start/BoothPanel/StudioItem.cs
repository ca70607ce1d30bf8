/*
 * Shows one research project card in the studio: its name with a Roman-numeral level, the effect
 * text at the current level and at the next level, and the upgrade price. StudioPanel calls
 * setcontent, then setnumber, then setnowcontent and setnextcontent in that order, because
 * setnumber sets projectlevel and price, which the other two and the panel's upgrade checks read.
 * Levels come from CrossScene.AllInfo.Pve.Technologys, keyed by the project number plus 10000. A
 * click passes the project number back to the owning StudioPanel.
 */
using Define;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StudioItem : MonoBehaviour
{
    /// <summary>
    /// 说明书上方的Title
    /// </summary>
    private Text firsttitle;

    /// <summary>
    /// 说明书下方的Title
    /// </summary>
    private Text nexttitle;

    /// <summary>
    /// 题目名字
    /// </summary>
    private Text nameandlevel;

    /// <summary>
    /// 题目内容baseContent
    /// </summary>
    private Text studycontent;

    /// <summary>
    /// 下一级的内容
    /// </summary>
    private Text nextcontent;

    /// <summary>
    /// 价格text
    /// </summary>
    private Text pricetext;

    /// <summary>
    /// 選中標記img
    /// </summary>
    public Image mark;

    private Button project;

    private StudioPanel studiopanel;

    /// <summary>
    /// 内容的具体编号
    /// </summary>
    private int projectnumber;

    /// <summary>
    /// 该题目的等级
    /// </summary>
    public int projectlevel;

    /// <summary>
    /// 价格
    /// </summary>
    public int price;

    /// <summary>
    /// 每个阶级属性的增幅比参数
    /// </summary>
    private List<float> paramnumber;

    /// <summary>
    /// The StudioPanel is taken from four parents up, so the card has to stay nested as
    /// ScrollView/Viewport/Content/ProjectN under the panel or studiopanel is null.
    /// </summary>
    private void Awake()
    {
        firsttitle = transform.Find("FirstTitle").GetComponent<Text>();
        firsttitle.text = Multilingual.GetLanguage("Studio_firsttitle");

        nexttitle = transform.Find("NextTitle").GetComponent<Text>();
        nexttitle.text = Multilingual.GetLanguage("Studio_nexttitle");

        nameandlevel = transform.Find("Name").GetComponent<Text>();

        studycontent = transform.Find("ContentView/Viewport/Content").GetComponent<Text>();

        nextcontent = transform.Find("NextView/Viewport/Content").GetComponent<Text>();

        mark = transform.Find("Mark").GetComponent<Image>();

        pricetext = transform.Find("Price").GetComponent<Text>();

        studiopanel = transform.parent.parent.parent.parent.GetComponent<StudioPanel>();
    }

    /// <summary>
    /// 根据每个项目的编号传入对应的内容
    /// </summary>
    /// <param name="number"></param>
    public void setcontent(int number)
    {
        // price is cleared here and set again in setnumber, so until setnumber runs the card
        // reports a price of 0.
        price = 0;

        projectnumber = number;

        Debug.Log(projectnumber);

        //检查button并且添加能够改变颜色的方法
        project = GetComponent<Button>();
        project.onClick.AddListener(clickself);
    }

    /// <summary>
    /// 根据传入的编号设置题目名字和级别
    /// </summary>
    /// <param name="number">项目的编号</param>
    /// <returns>返回罗马数字前的空格</returns>
    public string setnumber(int number)
    {
        //每个本阶段道具属性的增幅比参数
        paramnumber = new List<float>();
        //等级罗马数字
        string level = string.Empty;
        //编号根据数据库需要加上1万
        int realnumber = number + 10000;

        // temp stays 0 when there is no saved record, so a level of 0 means the project is still
        // locked.
        int temp = 0;

        //每次新建角色的时候文件会清空，这个时候没有Technologys这个值
        if (CrossScene.AllInfo.Pve.Technologys == null)
        {
            nameandlevel.text = Multilingual.GetLanguage("Project_Name" + number.ToString());
        }
        else if (!CrossScene.AllInfo.Pve.Technologys.ContainsKey(realnumber))
        {
            //如果玩家没有相关的信息使用默认值数据
            nameandlevel.text = Multilingual.GetLanguage("Project_Name" + number);
        }
        else
        {

            //编号和等级数组对应
            temp = CrossScene.AllInfo.Pve.Technologys[realnumber].Level;
            Debug.LogError("-----" + temp);
            level = " " + CrossScene.inttoroma(temp);
            nameandlevel.text = Multilingual.GetLanguage("Project_Name" + number.ToString()) + level;

            Debug.Log(realnumber + "llllllllllllllllllllllllllllll");
        }
        // projectlevel is stored even on the default paths, so a card with no record reads as
        // level 0 in setnowcontent and in the panel's checks.
        projectlevel = temp;
        Debug.Log(projectlevel);
        // The price uses integer math: with a max level of 5 and level 2, 9000 / 5 = 1800, and
        // 1000 + 1800 * 2 = 4600. The division happens before the multiplication, so any remainder
        // is dropped.
        if (projectlevel < int.Parse(Multilingual.GetLanguage("Project_MaxLevel" + number)))
        {

            price = 1000+ 9000 / int.Parse(Multilingual.GetLanguage("Project_MaxLevel" + number))*projectlevel;
            pricetext.text = price.ToString();

        }
        else if (projectlevel == int.Parse(Multilingual.GetLanguage("Project_MaxLevel" + number)))
        {
            // At the max level the price becomes 0 and the label is blanked. This 0 lets the
            // panel's gold check pass, and the panel then shows its own max-level message.
            price = 0;
            pricetext.text = string.Empty;

        }
        Debug.Log(price);
        return level;
    }

    /// <summary>
    /// 设置具体内容显示
    /// </summary>
    public void setnowcontent()
    {
        if (projectlevel > 0)
        {
            // The text entry and the parameter entry are both split on '|' and then interleaved,
            // with words at even slots and numbers at odd slots. For example, "Atk +|%" with "10"
            // at level 2 of 5 gives "Atk +" + 4 + "%".
            string[] wordlist = Multilingual.GetLanguage("Project_Content" + projectnumber).Split('|');
            string[] mathlist = Multilingual.GetLanguage("Project_MaxParam" + projectnumber).Split('|');
            string[] arraystring = new string[wordlist.Length + mathlist.Length];
            for (int i = 0; i < mathlist.Length; i++)
            {
                // The value scales linearly with the level: max param × level / max level,
                // truncated to an int. For example, 10 × 2 / 5 = 4.
                int temp = (int)(float.Parse(mathlist[i]) * projectlevel / float.Parse(Multilingual.GetLanguage("Project_MaxLevel" + projectnumber)));
                arraystring[i * 2 + 1] = temp.ToString();
            }

            for (int i = 0; i < wordlist.Length; i++)
            {
                arraystring[i * 2] = wordlist[i];
            }
            studycontent.text = string.Concat(arraystring);

        }
        else if (projectlevel == 0)
        {
            // A level of 0 shows the lock text instead of the scaled effect.
            studycontent.text = Multilingual.GetLanguage("Project_Lock");
        }

    }

    public void setnextcontent()
    {
        //如果小于最大等级
        if (projectlevel < int.Parse(Multilingual.GetLanguage("Project_MaxLevel" + projectnumber)))
        {
            string[] wordlist = Multilingual.GetLanguage("Project_Content" + projectnumber).Split('|');
            string[] mathlist = Multilingual.GetLanguage("Project_MaxParam" + projectnumber).Split('|');
            string[] arraystring = new string[wordlist.Length + mathlist.Length];
            for (int i = 0; i < mathlist.Length; i++)
            {
                // This is the same interleaving as setnowcontent, but it uses level + 1 to preview
                // the effect after one more upgrade.
                int temp = (int)(float.Parse(mathlist[i]) * (projectlevel + 1) / float.Parse(Multilingual.GetLanguage("Project_MaxLevel" + projectnumber)));
                arraystring[i * 2 + 1] = temp.ToString();
            }

            for (int i = 0; i < wordlist.Length; i++)
            {
                arraystring[i * 2] = wordlist[i];
            }
            nextcontent.text = string.Concat(arraystring);
        }
        //如果等于最大等级的时候
        else if (projectlevel >= int.Parse(Multilingual.GetLanguage("Project_MaxLevel" + projectnumber)))
        {
            // At or above the max level there is no next step, so the full-level text replaces the
            // preview.
            nextcontent.text = Multilingual.GetLanguage("Project_Full");
        }
    }

    /// <summary>
    /// 自身被点击的时候做的事情
    /// </summary>
    public void clickself()
    {
        // The project number doubles as the index into the panel's item list, so the cards must be
        // ordered Project0, Project1 and so on.
        studiopanel.chooseproject(projectnumber);
    }


}
