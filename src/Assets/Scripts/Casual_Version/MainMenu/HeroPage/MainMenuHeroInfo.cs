/*
 * Shows one hero's details on the main menu hero page and lets the player buy a hero that is still
 * locked. Awake caches the child widgets by path, builds a skill sprite lookup, fills the fixed
 * labels and hides the panel, and Start then fetches the hero selection list. Show and Replace
 * take the current hero from HeroListInfo and pass its id to SetHeroInfo, which builds the panel's
 * texts from localization keys of the form "RI_" + hero + suffix and sends five stats to the
 * radar. A purchase goes from unlockhero to the warning dialog's confirm button to the Buy
 * coroutine, whose success branch unlocks the hero locally and refreshes the selection list.
 */
using System.Collections;
using System.Collections.Generic;
using Define;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using UnityEngine.Networking;

public class MainMenuHeroInfo : HeroInfoPanelBase
{
    //选择角色界面
    SelectHeroList selectHeroList;
    //获取引用
    Text heroName;
    Text Locked;
    Text Background;
    Text skillName;
    Text skillNameInfo;
    Text skillInfo;
    Image skillinfoground;
    Image skillcontent;
    Text skillcost;
    Text skillCostNum;
    RectTransform skillScroll;
    Button unlock;
    Text price;
    Image warning;
    Text warningtext;
    Button warningsure;
    Button warningback;
    /// <summary>
    /// Set in Awake from CrossScene.AllInfo.PlayerOwn.playerown; addhero clears isLock through this
    /// field, while Show and removetrap read lock state from the CrossScene path directly.
    /// </summary>
    Dictionary<string, RoleInfo> roles;
    Sprite[] skillsprites;
    /// <summary>
    /// Keyed by sprite name; SetHeroInfo looks up "Skill_" + hero, so a hero with no sprite of that
    /// name throws KeyNotFoundException there.
    /// </summary>
    Dictionary<string, Sprite> dicskill;
    /// <summary>
    /// Index i holds the label for the i-th '&amp;' segment of the hero's characteristic string;
    /// the array length caps how many characteristics can be shown.
    /// </summary>
    MouseEnterCharacter[] characterarray;
    GameObject RadarObject;
    Radar radar;
    Text wear;
    Text speed;
    Text damage;
    Text hard;
    Text explosion;
    //存储当前角色信息
    Define.HeroInfo currentHero;
    /// <summary>
    /// Every lookup below uses a fixed child path, so renaming a child in the prefab makes Find
    /// return null and the GetComponent call throw.
    /// </summary>
    private void Awake()
    {
        heroName = transform.Find("NameGround/Name").GetComponent<Text>();
        Locked = transform.Find("NameGround/Locked").GetComponent<Text>();
        skillinfoground = transform.Find("SkillInfoGround").GetComponent<Image>();
        Background = transform.Find("BackGround/Text").GetComponent<Text>();
        skillName = skillinfoground.transform.Find("SkillName").GetComponent<Text>();
        skillNameInfo = skillName.transform.Find("SkillName").GetComponent<Text>();
        skillInfo = skillinfoground.transform.Find("SkillScroll/Viewport/Content/SkillInfo").GetComponent<Text>();
        skillcontent = skillinfoground.transform.Find("SkillGround/Image").GetComponent<Image>();
        skillcost = skillinfoground.transform.Find("SkillCost").GetComponent<Text>();
        skillCostNum = skillcost.transform.Find("SkillCost").GetComponent<Text>();
        skillScroll = skillinfoground.transform.Find("SkillScroll/Viewport/Content").GetComponent<RectTransform>();
        unlock = transform.Find("Unlock").GetComponent<Button>();
        unlock.onClick.AddListener(unlockhero);
        price = unlock.transform.Find("Text").GetComponent<Text>();
        characterarray = transform.GetComponentsInChildren<MouseEnterCharacter>();
        warning= transform.Find("Warning").GetComponent<Image>();
        warningtext = warning.transform.Find("Text").GetComponent<Text>();
        warningback= warning.transform.Find("Back").GetComponent<Button>();
        warningback.transform.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Btn_Back");
        warningback.onClick.AddListener(warningbackclick);
        warningsure = warning.transform.Find("Sure").GetComponent<Button>();
        warningsure.transform.GetComponentInChildren<Text>().text= Multilingual.GetLanguage("Btn_Sure");
        warningsure.onClick.AddListener(warningsureclick);
        // The dialog and the unlock button are shown and hidden by scaling between zero and one
        // rather than by deactivation, and the rest of this class follows the same convention.
        warning.transform.localScale = Vector3.zero;
        roles = CrossScene.AllInfo.PlayerOwn.playerown;
        RadarObject = transform.Find("Radar").gameObject;
        radar = RadarObject.transform.Find("radar").GetComponent<Radar>();
        wear = RadarObject.transform.Find("Wear").GetComponent<Text>();
        damage = RadarObject.transform.Find("Damage").GetComponent<Text>();
        speed = RadarObject.transform.Find("Speed").GetComponent<Text>();
        hard = RadarObject.transform.Find("Hard").GetComponent<Text>();
        explosion = RadarObject.transform.Find("Explosion").GetComponent<Text>();
        dicskill = new Dictionary<string, Sprite>();
        
        // Add throws ArgumentException if two sprites in the asset share a name.
        skillsprites =Resources.Load<ResourcesAssets>("Image/HeroSkill/HeroSkill").Sprites.ToArray();
        for(int i=0;i< skillsprites.Length; i++)
        {
            dicskill.Add(skillsprites[i].name, skillsprites[i]);
        }
        // SetText needs the label references above, so it must stay after them; the panel then
        // starts hidden until Show is called.
        SetText();
        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        // Runs after Awake; if HeroList is not a SelectHeroList the cast gives null and removetrap
        // and enablesure will throw after a purchase.
        selectHeroList = transform.parent.parent.GetComponent<HeroTopLeftItem>().HeroList as SelectHeroList;
    }


    public override void Show()
    {
        // Scrolls the skill description back to the top each time the panel opens.
        skillScroll.anchoredPosition = Vector3.zero;
        currentHero = HeroListInfo.Instance.GetCurrentHeroInfo();
        // A hero counts as enabled when its entry in the player's owned roles is not locked.
        SetHeroInfo(currentHero.hero, !CrossScene.AllInfo.PlayerOwn.playerown[currentHero.hero].isLock);
    }
    
    //设置一开始不变文本内容
    private void SetText()
    {
        skillName.text = Multilingual.GetLanguage("Hero_Skill");
        skillcost.text = Multilingual.GetLanguage("Hero_SkillCost");
        wear.text= Multilingual.GetLanguage("RI_Wear");
        speed.text= Multilingual.GetLanguage("RI_Speed");
        hard.text= Multilingual.GetLanguage("RI_Hard");
        damage.text= Multilingual.GetLanguage("RI_Damage");
        explosion.text= Multilingual.GetLanguage("RI_Explosion");
    }

    //设置角色界面信息
    private void SetHeroInfo(string hero,bool isEnable)
    {
        // The lock caption stays empty for an owned hero.
        string name = isEnable?string.Empty:Multilingual.GetLanguage("RI_UnLock");
        
        if(isEnable)
        {
            unlock.transform.localScale = Vector3.zero;
        }
        else
        {
            unlock.transform.localScale = Vector3.one;
            // The price label's text is later parsed with int.Parse in unlockhero and
            // warningsureclick, so the "_Price" entry must be a plain integer.
            price.text= Multilingual.GetLanguage("RI_"+hero+"_Price");
        }
        heroName.text = Multilingual.GetLanguage("RI_" + hero + "_Name");
        Locked.text = name;
        Background.text = "“"+ Multilingual.GetLanguage("RI_" + hero + "_BackGround")+ "”";
        skillNameInfo.text = Multilingual.GetLanguage("RI_" + hero + "_Skill");
        // The skill description is turned into rich text; see RichTextSill for the expected
        // format.
        skillInfo.text = RichTextSill(Multilingual.GetLanguage("RI_" + hero + "_SkillDescribe"));

        skillCostNum.text= Multilingual.GetLanguage("RI_" + hero + "_SkillCost");

        
        //setcharacteristic
        //分割字符串
        
        for (int i = 0; i < Multilingual.GetLanguage("RI_" + hero + "_Characteristic").Split('&').Length; i++)
        {
            Debug.Log(Multilingual.GetLanguage("RI_" + hero + "_Characteristic").Split('&')[0]);
            // For "A|x&B|y" there are two segments, so labels 0 and 1 show "A" and "B" in green
            // and their MouseEnterCharacter receives the hero and its index; more segments than
            // labels throws IndexOutOfRangeException.
            characterarray[i].transform.localScale = Vector3.one;
            characterarray[i].transform.GetComponent<Text>().text = "<color=#76F81CFF>"+Multilingual.GetLanguage("RI_" + hero + "_Characteristic").Split('&')[i].Split('|')[0] + "</color>";
            characterarray[i].heroname = hero;
            characterarray[i].number = i;
        }
        // Labels past the last segment are hidden and cleared so text from the previous hero does
        // not remain.
        for (int i = Multilingual.GetLanguage("RI_" + hero + "_Characteristic").Split('&').Length; i < characterarray.Length; i++)
        {
            Debug.Log(i);
            characterarray[i].transform.localScale = Vector3.zero;
            characterarray[i].transform.GetComponent<Text>().text = string.Empty;
            
        }

        //setradar
        Setradar();
        //最后再将锁屏盖在上面
        if (isEnable)
        {
            unlock.transform.localScale = Vector3.zero;
        }
        else
        {
            unlock.transform.localScale = Vector3.one;
        }
        // The skill icon is set last, after the lock state has been applied.
        skillcontent.sprite = dicskill["Skill_"+hero];
    }
    //修改颜色
    private string RichTextSill(string word)
    {
        // Each '&' segment is "highlight|plain"; "A|x&B|y" becomes a green "A" followed by "x" and
        // a newline, then a green "B" followed by "y" and a newline. A segment without '|' throws
        // IndexOutOfRangeException at index 1.
        string s = string.Empty;
        string[] strs = word.Split('&');
        for(int i=0;i< strs.Length; i++)
        {
            s = s + "<color=#76F81CFF>" + strs[i].Split('|')[0] + "</color>";
            s = s + strs[i].Split('|')[1]+'\n';
        }
        return s;
    }
    public override void Replace(string hero, bool isEnable)
    {
        // Selecting the hero already shown does nothing, which also keeps its scroll position.
        if (currentHero.hero == hero)
        {
            return;
        }
        skillScroll.anchoredPosition = Vector3.zero;
        // Updates HeroListInfo's current hero before the local copy so that Show reads the same
        // hero later.
        HeroListInfo.Instance.SetHeroInfo(HeroListInfo.Instance.GetSelectHeroInfo(hero));
        currentHero = HeroListInfo.Instance.GetSelectHeroInfo(hero);
        SetHeroInfo(currentHero.hero, isEnable);
    }

    //角色介绍
    private void Setability()
    {
    }

    //设置雷达表
    private void Setradar()
    {
        string hero=currentHero.hero;
        Debug.Log(hero);
        // Order is Hard, Damage, Wear, Explosion, Speed; each localized value is divided by 10, so
        // an entry of "7" becomes 0.7. float.Parse uses the current culture and throws on
        // non-numeric text.
        float[] num=new float[5];
        num[0] = float.Parse(Multilingual.GetLanguage("RI_"+hero+"_Hard"))/10;
        num[1] = float.Parse(Multilingual.GetLanguage("RI_" + hero + "_Damage")) / 10;
        num[2] = float.Parse(Multilingual.GetLanguage("RI_" + hero + "_Wear")) / 10;
        num[3] = float.Parse(Multilingual.GetLanguage("RI_" + hero + "_Explosion")) / 10;
        num[4] = float.Parse(Multilingual.GetLanguage("RI_" + hero + "_Speed")) / 10;
        Debug.Log(num[0]);
        radar.setcontent(num);
    }

    private void unlockhero()
    {
        // With too few coins the dialog only shows the shortage message, and its confirm button
        // then just closes it, because warningsureclick repeats this check.
        if (CrossScene.AllInfo.GoldCoin< int.Parse(price.text))
        {
            warning.transform.localScale = Vector3.one;
            warningtext.text = Multilingual.GetLanguage("RI_Warning_Coin");
        }
        else
        {
            Debug.Log("buyhero");
            string warningtestr = Multilingual.GetLanguage("RI_Warning");
            Debug.Log(warningtestr);
            // "RI_Warning" must contain at least two '|' separators; for "A|B|C" the message is A
            // + price + B + hero name + C, and fewer parts throw IndexOutOfRangeException.
            string[] s = warningtestr.Split('|');
            warning.gameObject.SetActive(true);
            warning.transform.localScale = Vector3.one;
            warningtext.text = s[0] + price.text + s[1] + Multilingual.GetLanguage("RI_" + currentHero.hero + "_Name") + s[2];
            Debug.Log(s[0] + "   " + Multilingual.GetLanguage("RI_" + currentHero.hero + "_Name") + "   " );
            SoundManager.instance.Play("btn-sure");
        }
        
    }
    private void warningbackclick()
    {
        warning.transform.localScale = Vector3.zero;
        SoundManager.instance.Play("btn-change");
    }
    private void warningsureclick()
    {
        // Repeats the coin check so that a dialog opened for a shortage closes instead of buying.
        if (CrossScene.AllInfo.GoldCoin < int.Parse(price.text))
        {
            warning.transform.localScale = Vector3.zero;
            SoundManager.instance.Play("btn-change");
        }
        else
        {
            SoundManager.instance.Play("btn-sure");
            // The loading overlay shown here is hidden again on every response path of Buy:
            // network error, coin shortage, success, and the check after the switch.
            DontDestroyCanvas.Instance.ShowTransforming();
            StartCoroutine(Buy("HERO", currentHero.hero));
        }
        
    }
    IEnumerator Buy(string Kind,string value)
    {
        // The request reuses GameControl with winer holding the player's code, loser the item kind
        // and value the hero id; it is serialized with DataZip, wrapped in a Request, sent as JSON
        // in the "CONTROL" form field and posted to UploadData.Server.
        WWWForm form = new WWWForm();
        GameControl control = new GameControl();
        control.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        control.winer = CrossScene.AllInfo.OnlyCode;
        control.loser = Kind;
        control.value =value;

        control.state = ControlState.BUY_THINGS;
        Request request = new Request();
        request.bys = DataZip.Serialize<GameControl>(control);
        form.AddField("CONTROL", JsonUtility.ToJson(request));
        WWW w = new WWW(UploadData.Server, form);

        // Suspends the coroutine until the request finishes, successfully or not.
        yield return w;

        // On a network error the dialog and overlay close and no local data changes.
        if (!string.IsNullOrEmpty(w.error))
        {
            warning.transform.localScale = Vector3.zero;
            DontDestroyCanvas.Instance.HideTransforming();
            yield break;
        }


        // The response body is deserialized with DataZip, the same helper that serialized the
        // request.
        Response response = DataZip.DeSerialize<Response>(w.bytes);

        switch (response.Code)
        {
            case ResponseCode.ACHIEVEMENT_RESPONSE:
                break;

            case ResponseCode.AD_RESPONSE:
                break;

            case ResponseCode.BUSINESS_SUCCESS:
                break;

            case ResponseCode.GOLDCOIN_NOT_ENOUGHT:
                // The server sends its coin balance as UTF-8 decimal text, which replaces the
                // local value before the warning and toast are shown.
                CrossScene.AllInfo.GoldCoin = int.Parse(Encoding.UTF8.GetString(response.bys));
                DontDestroyCanvas.Instance.HideTransforming();
                DontDestroyCanvas.Instance.ShowWarning("金币数据错误，请重新登录");
                Toust.Pull(Language.GetText("Toust_Coin_NotEnouth"), 2f, 1f);
                break;

            case ResponseCode.TIME_NOT_FINISHED:
                break;

            case ResponseCode.GAMECONTROL_RESPONSE_RANK:
                break;

            case ResponseCode.GAMECONTROL_RESPONSE_RENAME:
                break;

            case ResponseCode.GAMECONTROL_RESPONSE_DATAILLEGAL:
                break;
            case ResponseCode.GAMECONTROL_RESPONSE_FIGHTCONFIG:
                break;

            case ResponseCode.GAMECONTROL_RESPONSE_HEROCONFIG:
                break;

            case ResponseCode.GAMECONTROL_RESPONSE_ACHIEVEMENT:
                break;

            case ResponseCode.GAMECONTROL_RESPONSE_INIT_USER:
                break;

            case ResponseCode.GAMECONTROL_RESPONSE_SETTITLE:
                break;
            case ResponseCode.GAMECONTROL_RESPONSE_BOXFRESH:
                break;

            case ResponseCode.GAMECONTROL_RESPONSE_BUY_THINGS:
                //UI改变并通知UI更改
                warning.transform.localScale = Vector3.zero;
                // Order matters: addhero clears isLock and deducts coins, removetrap then reads
                // the updated lock state to unlock the list button, and enablesure runs last on
                // that button.
                DontDestroyCanvas.Instance.HideTransforming();
                addhero();
                removetrap();
                enablesure();
                break;

            case ResponseCode.GAMECONTROL_RESPONSE_RANK_LOST:
                break;

            case ResponseCode.GAMECONTROL_RESPONSE_RENAME_ILLEGAL:
                break;

            case ResponseCode.GAMECONTROL_RESPONSE_FIGHTCONFIG_FAILED:
                break;

            case ResponseCode.GAMECONTROL_RESPONSE_HEROCONFIG_FAILED:
                break;

            case ResponseCode.GAMECONTROL_RESPONSE_ACHIEVEMENT_UNFINISHED:
                break;

            case ResponseCode.GAMECONTROL_RESPONSE_ACHIEVEMENT_FINISHED:
                break;

            case ResponseCode.GAMECONTROL_RESPONSE_INIT_USER_NOT_NEW_PLAYER:
                break;

            case ResponseCode.GAMECONTROL_RESPONSE_SETTITLE_FAILED:
                break;
            case ResponseCode.GAMECONTROL_RESPONSE_BOXFRESH_FAILED:
                break;

            case ResponseCode.GAMECONTROL_RESPONSE_UNKNOW:
                break;

            case ResponseCode.LOGIN_RESPONSE_SUCCESS:
                break;

            case ResponseCode.LOGIN_RESPONSE_UNKONW_ERROR:
                break;

            case ResponseCode.LOGIN_RESPONSE_PASSWORD_ERROR:
                break;

            case ResponseCode.LOGIN_RESPONSE_ACCOUNT_ERROR:
                break;

            case ResponseCode.LOGIN_RESPONSE_ACCOUNT_EXIST:
                break;

            case ResponseCode.LOGIN_RESPONSE_ACCOUNT_ILLEGAL:
                break;

            case ResponseCode.LOGIN_RESPONSE_PASSWORD_ILLEGAL:
                break;

            case ResponseCode.LOGIN_RESPONSE_ACCOUNT_UNLOGIN:
                break;

            case ResponseCode.LOGIN_RESPONSE_ACCOUNT_LOGIN:
                break;

            case ResponseCode.LOGIN_RESPONSE_NOPOWER:
                break;

            case ResponseCode.MANAGER_RESPONSE:
                break;

            case ResponseCode.MATCHRESPONSE:
                break;

            case ResponseCode.PAY_RESPONSE:
                break;

            case ResponseCode.REGISTER_RESPONSE:
                break;

            case ResponseCode.REWARDROTE_RESPONSE:

                break;
        }
        // Any code other than the two handled above closes the dialog and overlay with no data
        // change.
        if (response.Code != ResponseCode.GAMECONTROL_RESPONSE_BUY_THINGS && response.Code != ResponseCode.GOLDCOIN_NOT_ENOUGHT)
        {
            warning.transform.localScale = Vector3.zero;
            DontDestroyCanvas.Instance.HideTransforming();
        }
    }
    private void addhero()
    {
            // The isLock guard keeps a second success response for the same hero from unlocking it
            // or charging coins again.
            if (roles[currentHero.hero].isLock)
            {
                //数据变更
                roles[currentHero.hero].isLock = false;
                // The coin deduction below uses the localized price, not a value from the server.
                HeroListInfo.Instance.AddNewProp(PropType.HERO, currentHero.hero);
                //钱币变更
                CrossScene.CoinChange(-1 * int.Parse(Multilingual.GetLanguage("RI_" + currentHero.hero + "_Price")));

                //结果变更
                heroName.text = Multilingual.GetLanguage("RI_" + currentHero.hero + "_Name");
                unlock.transform.localScale = Vector3.zero;
            }
    }
    //解锁新英雄时调用
    private void removetrap()
    {
        Debug.Log("removetrap");
        // Passes the freshly updated unlocked flag, so the list button changes state only when
        // addhero has cleared the lock.
        selectHeroList.buttonDict[currentHero.hero].IsEnable(!CrossScene.AllInfo.PlayerOwn.playerown[currentHero.hero].isLock, ScrollButton.LockType.lockUI_hero_eff);
        //光效
        Effect effectBox = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Open_Item_eff", Vector3.zero, Quaternion.identity);
        // The pooled effect plays on the hero's list button for 1.5 seconds; scale and local
        // position are set after Play.
        effectBox.Play(selectHeroList.buttonDict[currentHero.hero].transform, 1.5f);

        effectBox.transform.localScale = Vector3.one;
        effectBox.transform.localPosition = new Vector3(0, 0, 20);

        SoundManager.instance.Play("boxOpen_itemGet");
    }
    //告诉list变成换界面状态
    private void enablesure()
    {
        Debug.Log("enaablesure");
        // Passes the unlocked hero's button and null to the list's CheckLock.
        selectHeroList.CheckLock(selectHeroList.buttonDict[currentHero.hero], null);
    }
}
