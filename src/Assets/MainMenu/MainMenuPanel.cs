/*
 * Runs the main menu panel. OnStart looks up the panel's child items, the hero show, the box and
 * baike objects, and creates a promotion panel out of view. Moving between the main view and hero
 * selection runs two coroutines side by side, one for the top item and one for the bottom. Each
 * hides the current item before showing the other, while box and baike are switched off and back
 * on. The lifecycle overrides (enter, pause, resume, exit) refresh the bottom item's honor and
 * title and the box panel, and move or hide the content. A number typed into the input field is
 * posted to the server by a coroutine, and a background swap fades the upper image out.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class MainMenuPanel : PanelBase
{
    public InputField inputFame;
    private string str;
    private MainMenuItem mainTop;
    private MainMenuItem mainBottom;
    private MainMenuItem heroTop;
    private MainMenuItem modechoose;

    public MainMenuItem heroBottom;

    public HeroShow heroShow;
    private GameObject box;
    private GameObject baike;
    private BoxPanel boxpanel;

    private Transform content;

    public float moveTime = 0.3f;
    private Image downBG;

    public PromotionPanel promotionPanel;

    private Text gameModeText;
    private Text gameModeText1;

    private Image bottomBg;
    private Image upBg;
    /// <summary>
    /// True while an AddHonor request is in flight; OnClick ignores clicks until it is cleared.
    /// </summary>
    private bool isAddHonor;
    /// <summary>
    /// True while OnChangeBG is fading; ChangeBG then swaps the sprites at once instead of starting
    /// a second fade.
    /// </summary>
    private bool isChange;

    /// <summary>
    /// Builds a control object with the ADDHONOR state: the value goes in loser, OnlyCode in winer,
    /// plus the device id. It is serialised to JSON in the "CONTROL" form field and posted. The
    /// local honor and the bottom item's display change only after a reply with no error.
    /// </summary>
    IEnumerator AddHonor(int num)
    {
        isAddHonor = true;
        WWWForm form = new WWWForm();
        Define.GameControl control = new Define.GameControl();
        control.state = Define.ControlState.ADDHONOR;
        // Appending string.Empty turns the int into text, e.g. 25 becomes "25".
        control.loser = num + string.Empty;
        control.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        control.winer = CrossScene.AllInfo.OnlyCode;
        form.AddField("CONTROL", JsonUtility.ToJson(control));
        WWW w = new WWW(UploadData.Server, form);
        yield return w;
        // The flag is cleared on both exit paths; if either path skipped it, every later click
        // would be ignored.
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.LogError(w.error);
            isAddHonor = false;
            yield break;
        }
        CrossScene.AllInfo.Honor = num;
        ((MainBottomItem)mainBottom).SetHonor(promotionPanel);
        isAddHonor = false;
    }

    /// <summary>
    /// The pattern accepts only digits and also the empty string, so a minus sign is rejected here.
    /// Empty input, or digits too large for an int such as "99999999999", then fail TryParse and
    /// return silently.
    /// </summary>
    public void OnClick()
    {
        if (isAddHonor)
            return;
        if (!Regex.IsMatch(inputFame.text, @"^\d*$"))
        {
            Debug.LogError("输入的不是数字" + inputFame.text);
            return;
        }
        int num;
        if (!int.TryParse(inputFame.text, out num))
            return;
        StartCoroutine(AddHonor(num));
    }

    /// <summary>
    /// Saves the current hero info before selection starts, so Back can restore it. The top and
    /// bottom transitions then run at the same time.
    /// </summary>
    public void OnSelectHeroClick()
    {
        box.SetActive(false);
        baike.SetActive(false);
        HeroListInfo.Instance.InitSelectHeroInfo();
        HeroListInfo.Instance.SaveHeroInfo();
        StartCoroutine(SelectHeroBottomShow());
        StartCoroutine(SelectHeroTopShow());
    }

    /// <summary>
    /// Back discards the selection by restoring the default hero info, whereas Sure checks the
    /// selection and writes it.
    /// </summary>
    public void OnBackToMainMenuClick()
    {
        SoundManager.instance.Play("btn-change");

        HeroListInfo.Instance.RestoreDefaultHeroInfo();
        heroShow.Show();
        StartCoroutine(MainMenuTopShow());
        StartCoroutine(MainMenuBottomShow());
    }

    public void OnSureToMainMenuClick()
    {
        SoundManager.instance.Play("btn-sure");

        HeroListInfo.Instance.CheckSelectHero();
        HeroListInfo.Instance.WriteNewHeroInfo();
        heroShow.Show();
        StartCoroutine(MainMenuTopShow());
        StartCoroutine(MainMenuBottomShow());
    }

    /// <summary>
    /// Each yield waits for the item's Hide to finish before its Show starts, so the two items
    /// never animate at once.
    /// </summary>
    IEnumerator MainMenuTopShow()
    {
        yield return heroTop.Hide();
        yield return mainTop.Show();
    }

    /// <summary>
    /// Box and baike come back only after the main bottom item has fully shown.
    /// </summary>
    IEnumerator MainMenuBottomShow()
    {
        yield return heroBottom.Hide();
        yield return mainBottom.Show();
        heroShow.OnBackToMainMenu();
        box.SetActive(true);
        baike.SetActive(true);
    }

    IEnumerator SelectHeroBottomShow()
    {
        yield return mainBottom.Hide();
        yield return heroBottom.Show();
    }

    /// <summary>
    /// Baike is switched off again once the hero top item has shown.
    /// </summary>
    IEnumerator SelectHeroTopShow()
    {
        yield return mainTop.Hide();
        yield return heroTop.Show();
        baike.SetActive(false);
    }

    /// <summary>
    /// The promotion panel is created here because the bottom item's SetHonor later uses it.
    /// mainTop is initialised with the root transform, while the other items get this panel's
    /// transform. The hero items pass isZero true.
    /// </summary>
    public override void OnStart()
    {
        Client.PingMain = true;
        bottomBg = GetComponent<Image>();
        upBg = transform.Find("Bg_up").GetComponent<Image>();
        promotionPanel = Instantiate(Resources.Load<PromotionPanel>("UIPanel/PromotionPanel"));
        // A y of 5000 keeps the promotion panel far outside the visible area until it is needed.
        promotionPanel.transform.position = new Vector3(0, 5000, 0);
        // First sibling renders behind the other children of the same parent.
        transform.SetAsFirstSibling();
        downBG = transform.Find("Bg_down").GetComponent<Image>();
        content = transform.Find("Content").transform;
        canvasGroup = GetComponent<CanvasGroup>();
        mainTop = transform.Find("Content/MainTopLeft").GetComponent<MainMenuItem>();
        mainTop.Init(this, transform.root, false);
        mainBottom = transform.Find("Content/MainBottom").GetComponent<MainMenuItem>();
        mainBottom.Init(this, transform, false);

        heroTop = transform.Find("Content/HeroTopLeft").GetComponent<MainMenuItem>();
        heroTop.Init(this, transform, true);
        heroBottom = transform.Find("Content/HeroBottom").GetComponent<MainMenuItem>();
        heroBottom.Init(this, transform, true);

        heroShow = transform.Find("Content/HeroShow").GetComponent<HeroShow>();

        gameModeText = transform.Find("Content/MainBottom/PvpMode/Text").GetComponent<Text>();
        gameModeText1 = transform.Find("Content/MainBottom/PvpMode/Text1").GetComponent<Text>();
        box = transform.Find("Content/Box").gameObject;
        boxpanel = box.GetComponent<BoxPanel>();
        baike = transform.Find("Baike").gameObject;

        SetGameModeText();
        // The handler is removed in OnDestroy, so the static event does not keep calling into a
        // destroyed panel.
        GameModePanel.OnChangeGameMode += SetGameModeText;
        if (CrossScene.IsPhone)
            IronSource.Agent.loadInterstitial();
        CrossScene.MainStart = Define.XTime.Now;
        CrossScene.Abletolostnet = true;
        // The bottom background stays hidden except while OnChangeBG is fading.
        bottomBg.enabled = false;
        CMPlaySDKUtils.Instance.ReportFirstData(9);
    }

    /// <summary>
    /// Pushes the "WifiDownSure" panel under this panel; the message argument is ignored.
    /// </summary>
    private void LoadFailed(string obj)
    {
        BoothManager.Instance.PanelPush("WifiDownSure", transform);
    }

    /// <summary>
    /// Creates the "new" effect on the friend button only when the status is true and no effect
    /// exists yet. The effect is held in a static field, so at most one is created until that field
    /// is cleared.
    /// </summary>
    private void MessageListener(bool hasActivityStatus)
    {
        if (hasActivityStatus && FirendsPanel.newEffect == null)
        {
            FirendsPanel.newEffect = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "ui_new_eff",
                MainTopLeftItem.FriendButton.transform.position, Quaternion.Euler(-90, 0, -90));
            FirendsPanel.newEffect.PlayAndDontDestroy(MainTopLeftItem.FriendButton.transform);
            FirendsPanel.newEffect.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    private void OnDestroy()
    {
        GameModePanel.OnChangeGameMode -= SetGameModeText;
    }

    /// <summary>
    /// Only Challenge and Group set the labels; any other mode leaves the previous text in place.
    /// </summary>
    private void SetGameModeText()
    {
        switch (HeroListInfo.Instance.currentFightMode)
        {
            case FightMode.Challenge:
                gameModeText1.text = Multilingual.GetLanguage("Btn_Menu");
                gameModeText.text = "1     1";
                break;
            case FightMode.Group:
                gameModeText1.text = Multilingual.GetLanguage("Btn_Menu");
                gameModeText.text = "3     3";
                break;
        }
    }

    public void RegisterButtonEvent(Button button, Transform parent)
    {
        BoothManager.Instance.RegisterPushPanelButtonEvent(button, parent);
    }

    /// <summary>
    /// If a fade is running, the sprites are swapped immediately, and the running fade still swaps
    /// them again when it ends.
    /// </summary>
    public void ChangeBG()
    {
        Debug.Log("ChangeBG");
        if (isChange)
        {
            Sprite s = bottomBg.sprite;
            bottomBg.sprite = upBg.sprite;
            upBg.sprite = s;
        }
        else
            StartCoroutine(OnChangeBG());
    }

    /// <summary>
    /// The bottom image is shown beneath the upper one while the upper one's alpha drops by 5 per
    /// second, so a full fade from 1 takes about 0.2 s. At 60 fps that is 12 frames of about 0.083
    /// each. At zero the sprites are swapped, alpha goes back to 1 and the bottom image is hidden.
    /// </summary>
    IEnumerator OnChangeBG()
    {
        isChange = true;
        bottomBg.enabled = true;
        while (true)
        {
            Color col = upBg.color;
            col.a -= 5f * Time.deltaTime;
            upBg.color = col;
            if (col.a <= 0)
            {
                Sprite s = bottomBg.sprite;
                bottomBg.sprite = upBg.sprite;
                upBg.sprite = s;

                // Restoring full opacity after the swap makes the upper image show the new sprite,
                // so the result looks the same as the faded state.
                col.a = 1;
                upBg.color = col;
                isChange = false;
                bottomBg.enabled = false;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Scaling downBG to zero hides it while the menu is active; baike is activated and
    /// re-initialised.
    /// </summary>
    public override void OnPanelEnter()
    {
        IronSource.Agent.loadInterstitial();
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.TOP);
        ((MainBottomItem)mainBottom).SetHonor(promotionPanel);
        ((MainBottomItem)mainBottom).settitle();
        boxpanel.Setnormalbox();
        boxpanel.Setfreebox();
        downBG.transform.localScale = Vector3.zero;
        initbaike();
    }

 

    /// <summary>
    /// Moves the content 2000 units up out of view and stops it taking raycasts, shows downBG at
    /// full scale and hides baike.
    /// </summary>
    public override void OnPanelPause()
    {
        content.localPosition = new Vector3(0, 2000, 0);
        canvasGroup.blocksRaycasts = false;
        downBG.transform.localScale = Vector3.one;
        baike.SetActive(false);
    }

    /// <summary>
    /// Undoes OnPanelPause and refreshes the bottom item, including its pve content, and the box
    /// panel.
    /// </summary>
    public override void OnPanelResume()
    {
        Debug.Log("OnPanelResume");
        content.localPosition = Vector3.zero;
        canvasGroup.blocksRaycasts = true;
        downBG.transform.localScale = Vector3.zero;
        ((MainBottomItem)mainBottom).settitle();
        ((MainBottomItem)mainBottom).SetHonor(promotionPanel);
        ((MainBottomItem)mainBottom).setpvecontent();
        baike.SetActive(true);
        baike.GetComponent<MainBaikebutton>().initbaike();
        boxpanel.Setnormalbox();
        boxpanel.Setfreebox();
        Debug.Log("MainpanelResume");
    }

    /// <summary>
    /// Re-enables the down background image when the panel is left.
    /// </summary>
    public override void OnPanelExit()
    {
        downBG.enabled = true;
    }
    void initbaike()
    {
        baike.SetActive(true);
        baike.GetComponent<MainBaikebutton>().initbaike();
    }

}
