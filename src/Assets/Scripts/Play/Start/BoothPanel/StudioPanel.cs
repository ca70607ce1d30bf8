/*
 * Runs the research upgrade screen. On each entry, Init looks up its widgets and the seven project
 * cards, and setcontent fills the cards and selects the first one. The upgrade button opens a
 * confirm dialog, or a not-enough-gold or max-level notice. Confirming posts the upgrade to the
 * server through a coroutine. On success it plays an effect, deducts gold, updates the local
 * Technologys record and refreshes only the chosen card. choosenproject, projectID and ownState
 * carry the selection from the click to the request.
 */
using Define;
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using System.Collections;
using System;

public class StudioPanel : PanelBase
{
    /// <summary>
    /// 题目数組
    /// </summary>
    private List<StudioItem> itemlist;

    /// <summary>
    /// 注意事項
    /// </summary>
    private Image Title;

    /// <summary>
    /// 警告
    /// </summary>
    private Image warnning;
    /// <summary>
    ///警告内容
    /// </summary>
    private Text warnningcontent;
    /// <summary>
    /// 警告返回
    /// </summary>
    private Button warnningback;
    /// <summary>
    /// 警告确定
    /// </summary>
    private Button warnningsure;

    /// <summary>
    /// 升级按钮
    /// </summary>
    private Button upgrade;

    /// <summary>
    /// 返回按钮
    /// </summary>
    private Button back;

    /// <summary>
    /// 当前选中研究阶段
    /// </summary>
    private int choosenproject;

    /// <summary>
    /// projectID is the server-side ID, the selected index plus 10000. It is set in chooseproject
    /// and read when the request is sent and when local data is updated.
    /// </summary>
    private int projectID;

    /// <summary>
    /// This is always UP_LEVEL after Init. It is sent as the request's State.
    /// </summary>
    private LevelState ownState;

    public override void OnStart()
    {
    }

    public override void OnPanelEnter()
    {
        // OnPanelExit parks the panel at y 4000, so entering brings it back to the origin.
        transform.localPosition = Vector3.zero;

        //首次INIT
        Init();

        //设置其他模块的内容
        setcontent();
    }

    public override void OnPanelPause()
    {
    }

    public override void OnPanelResume()
    {
    }

    public override void OnPanelExit()
    {
        // The panel is moved off screen and left active, so its cards and listeners survive until
        // the next entry rebuilds them.
        transform.localPosition = new Vector3(0, 4000, 0);
    }

    /// <summary>
    /// 界面初始设置
    /// </summary>
    private void Init()
    {
        Title = transform.Find("Title").GetComponent<Image>();

        warnning = transform.Find("Warning").GetComponent<Image>();
        warnningcontent = warnning.transform.Find("Text").GetComponent<Text>();
        warnningback = warnning.transform.Find("Back").GetComponent<Button>();
        warnningback.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Btn_Back");
        warnningsure = warnning.transform.Find("Sure").GetComponent<Button>();
        warnningsure.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Btn_Sure");

        upgrade = transform.Find("Btn-Sure").GetComponent<Button>();
        upgrade.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Btn_Uplevel");

        back = transform.Find("Btn-Back").GetComponent<Button>();
        back.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Btn_Back");

        itemlist = new List<StudioItem>();

        //先清空一遍数组防止有额外的东西存进来
        if (itemlist.Count != 0)
        {
            itemlist.Clear();
        }
        else
        {
            StudioItem item;
            for (int i = 0; i < 7; i++)
            {
                // The cards are found by the names Project0 to Project6, so list index i equals
                // project number i, which chooseproject and clickupgrade rely on.
                item = transform.Find("ScrollView/Viewport/Content/Project" + i.ToString()).GetComponent<StudioItem>();
                itemlist.Add(item);
                item = null;
            }

        }

        //默认当前研究阶段是-1，即还没有初始化;
        choosenproject = -1;

        //初始默认是升级状态，价格只会进入unlock状态索引设置成升级状态
        ownState = LevelState.UP_LEVEL;
    }

    /// <summary>
    /// 设置界面内容
    /// </summary>
    private void setcontent()
    {
        transform.Find("Title/Text").GetComponent<Text>().text = Multilingual.GetLanguage("Project_Title");

        transform.Find("Title/Text1").GetComponent<Text>().text = Multilingual.GetLanguage("Project_Tips");

        warnningcontent.text = string.Empty;

        // Listeners are removed before they are added because setcontent runs on every entry;
        // without this, one click would fire the handler several times.
        warnningback.onClick.RemoveAllListeners();
        warnningback.onClick.AddListener(backwarnning);

        warnningsure.onClick.RemoveAllListeners();
        warnningsure.onClick.AddListener(surewarnning);

        // The dialog is hidden by scaling it to zero rather than deactivating it; showwarnning
        // restores the scale.
        warnning.transform.localScale = Vector3.zero;

        //设置项目内容
        for (int i = 0; i < itemlist.Count; i++)
        {
            // Order matters here: setnumber sets projectlevel and price, and the two content
            // setters read them.
            itemlist[i].setcontent(i);

            itemlist[i].setnumber(i);

            itemlist[i].setnowcontent();

            itemlist[i].setnextcontent();

        }

        //刚进来的时候默认第一个为选中状态
        itemlist[0].clickself();

        upgrade.onClick.RemoveAllListeners();
        // The lambda reads choosenproject when it is clicked, not when it is added, so it always
        // upgrades the currently selected card.
        upgrade.onClick.AddListener(() =>
        {
            clickupgrade(choosenproject);
        });

        back.onClick.RemoveAllListeners();
        back.onClick.AddListener(clickback);

        

    }

    /// <summary>
    /// 显示对话框
    /// </summary>
    /// <param name="projectname">当前按钮的编号</param>
    /// <param name="level">  当前按钮的级别</param>
    public void showwarnning(string projectname, int level)
    {

        warnning.gameObject.SetActive(true);

        warnning.transform.localScale = Vector3.one;

        // projectname is either one of the two markers or a project number as text. Any other
        // value is parsed as an int index into itemlist.
        if (projectname == "notenough")
        {
            warnningcontent.text = Multilingual.GetLanguage("Project_Notenough");
        }
        else if (projectname == "toomuch")
        {
            warnningcontent.text = Multilingual.GetLanguage("Project_Toomuch");
        }
        else
        {
            //内容:你需要支付**创意点数来升级**到下一级是否继续?
            string[] ms = Multilingual.GetLanguage("Project_Warnning").Split('|');
            // The template must split on '|' into at least four parts. They wrap the price, the
            // project name and the target level, which is level + 1; for level 2 it shows 3.
            warnningcontent.text = ms[0] + itemlist[int.Parse(projectname)].price + ms[1]
                + Multilingual.GetLanguage("Project_Name" + projectname) + ms[2]
                + (level + 1).ToString() + ms[3];

        }

    }

    /// <summary>
    /// 选中一个项目的时候相关的事情
    /// </summary>
    /// <param name="projectnumber">选中项目的编号</param>
    public void chooseproject(int projectnumber)
    {
        // Clicking the already selected card does nothing, so no sound plays and the marks are
        // left as they are.
        if (choosenproject == projectnumber)
        {
            return;
        }
        else
        {
            choosenproject = projectnumber;
            //数据库中的编号形如10001
            projectID = projectnumber + 10000;
            //所有的mark都需要暗掉
            for (int i = 0; i < itemlist.Count; i++)
            {
                // Marks are hidden by scale so that exactly one card, the chosen one, is shown at
                // scale one.
                itemlist[i].mark.transform.localScale = Vector3.zero;
            }

            //被点击的itemmark需亮
            itemlist[projectnumber].mark.transform.localScale = Vector3.one;

            SoundManager.instance.Play("btn-change");
        }

    }

    /// <summary>
    /// 退出警告
    /// </summary>
    private void backwarnning()
    {
        SoundManager.instance.Play("btn-change");

        warnning.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// 确定警告
    /// </summary>
    private void surewarnning()
    {
        SoundManager.instance.Play("btn-sure");

        warnning.transform.localScale = Vector3.zero;

        // The request uses projectID and ownState as they are when the confirm button is pressed,
        // so a different card chosen while the dialog is open changes which project is sent.
        StartCoroutine(SendPVEMessage(CrossScene.AllInfo.OnlyCode, projectID, ownState, string.Empty));


    }

    /// <summary>
    /// 按升级按钮的时候的操作
    /// </summary>
    /// <param name="number">
    /// 项目编号</param>
    private void clickupgrade(int number)
    {
        //如果钱的数量大于所需的钱数
        if (itemlist[number].price <= CrossScene.AllInfo.GoldCoin)
        {
            // The check is price <= gold, so having exactly the price is enough.
            showwarnning(number.ToString(), itemlist[number].projectlevel);
        }
        else
        {
            showwarnning("notenough", 0);
        }

        // This runs after the gold check. At the max level the price is 0, so the confirm text is
        // shown first and then overwritten by the max-level notice.
        if (itemlist[number].projectlevel == int.Parse(Multilingual.GetLanguage("Project_MaxLevel" + number)))
        {
            showwarnning("toomuch", 0);
        }
    }

    /// <summary>
    /// 点击返回的时候的操作
    /// </summary>
    private void clickback()
    {
        // The panel is popped before the sound plays; both happen on the same click.
        BoothManager.Instance.PanelPop();
        SoundManager.instance.Play("btn-change");
    }

    private void showup()
    {
        // The effect comes from GenericityPool by path and name. Play is given the chosen card's
        // transform with a 1.5 value, and scale and position are set after that call.
        Effect item = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Skill_LevelUp_eff", Vector3.zero, Quaternion.identity);
        item.Play(itemlist[choosenproject].transform,1.5f);
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = new Vector3(0, 0, 10);

        Debug.Log("出现特效");

        return;

    }

    private IEnumerator SendPVEMessage(string OnlyCode, int LevelID, LevelState State, string Value)
    {
        WWWForm form = new WWWForm();

        //实现表示PVE规定格式的LevelControl类
        LevelControl control = new LevelControl();
        // LevelControl is serialized by DataZip into the Request's byte field. That Request is
        // then turned into JSON and sent as the "PVE" form field.
        control.ID = LevelID;
        control.State = State;
        control.OnlyCode = OnlyCode;
        control.Value = Value;

        //实例化一个服务器的请求对象
        Request request = new Request();
        //将其转化为数组然后发送给服务器
        request.bys = DataZip.Serialize<LevelControl>(control);
        //发送请求到服务器
        form.AddField("PVE", JsonUtility.ToJson(request));

        Debug.LogError(LevelID);

        //连接服务器，生成一个response
        WWW w = new WWW(UploadData.Server, form);

        // The coroutine waits here until the WWW request finishes; the response bytes are read
        // only after that.
        yield return w;

        Response response = DataZip.DeSerialize<Response>(w.bytes);

        // Only these three codes cause a reaction. Any other code leaves the screen and local data
        // as they were.
        switch (response.Code)
        {
            case ResponseCode.PVE_UP_TECHNOLOGY_NOT_EXSIT:
                Toust.Pull(Language.GetText("Toust_Technology_Not_Exsit"), 1.0f, 1.0f);
                break;
            //报道服务器，升级成功过，玩家数据修改
            case ResponseCode.PVE_UP_TECHNOLOGY_SUCCESS:

                showup();
                RefreshData();

                break;
            case ResponseCode.PVE_UP_TECHNOLOGY_MAX:
                Toust.Pull(Language.GetText("Toust_Technology_Lv_Full"), 1.0f, 1.0f);
                break;

        }
    }

    /// <summary>
    /// This mirrors the server's successful upgrade in local data so the cards can redraw without
    /// reloading.
    /// </summary>
    private void RefreshData()
    {
        //减少金币
        CrossScene.CoinChange(-itemlist[choosenproject].price);
        //升级一个技术，保存到内存中，
        //判断这个时候，有没有Technology这个属性，
        if (CrossScene.AllInfo.Pve.Technologys == null)
        {
            // If the dictionary is missing, it is created with this project at level 1, the same
            // result as the "not yet owned" branch.
            CrossScene.AllInfo.Pve.Technologys = new Dictionary<int, Technology>();
            Technology technology = new Technology();
            technology.ID = projectID;
            technology.Level = 1;
            CrossScene.AllInfo.Pve.Technologys.Add(projectID, technology);
        }
        else if (CrossScene.AllInfo.Pve.Technologys.ContainsKey(projectID))
        {
            CrossScene.AllInfo.Pve.Technologys[projectID].Level++;
        }
        else
        {
            Technology technology = new Technology();
            technology.ID = projectID;
            technology.Level = 1;
            CrossScene.AllInfo.Pve.Technologys.Add(projectID, technology);
        }


        //刷新界面的数据
        itemlist[choosenproject].setnumber(choosenproject);
        itemlist[choosenproject].setnowcontent();
        itemlist[choosenproject].setnextcontent();
    }
}
