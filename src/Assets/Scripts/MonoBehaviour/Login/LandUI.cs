// Missing from the first commit: the account pages of the Login scene (log in, register, quick log-in with the
// saved account, bind a guest). Its buttons hand on to UserMsgSendAndReceive on the same object.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the Login scene's four account pages, showing one at a time, and passes each request
/// button on to the UserMsgSendAndReceive component on the same object. Awake wires every button,
/// then opens the quick-login page if a saved account is selected, otherwise the login page. The
/// four request handlers share isClickEnabled as a busy latch: the first click sets it and sends,
/// and later clicks return at once until it is set back to false. landTime and regTime record when
/// a request was sent.
/// </summary>
public class LandUI : MonoBehaviour
{
    public static LandUI Instance;

    public static float landTime;

    public static float regTime;

    public GameObject loadingIconEff;

    public bool isClickEnabled;

    public GameObject pageLand;

    public GameObject pageRegister;

    public GameObject pageQuickLand;

    public GameObject pageBind;

    public InputField plUserNameInputField;

    public InputField plPasswordInputField;

    public InputField prUserNameInputField;

    public InputField prPasswordInputField;

    public InputField prConfirmPasswordInputField;

    public InputField pbUserNameInputField;

    public InputField pbPassWordInputField;

    public InputField pbConfirmPassWordInputField;

    public Text pqlUserNameWriteText;

    private UserMsgSendAndReceive sender;

    void Awake()
    {
        Instance = this;
        sender = GetComponent<UserMsgSendAndReceive>();
        pageLand.transform.Find("LandBtn").GetComponent<Button>().onClick.AddListener(OnLandClick);
        pageLand.transform.Find("RegisterBtn").GetComponent<Button>().onClick.AddListener(() => ShowPage(pageRegister));
        pageLand.transform.Find("QuickStartBtn").GetComponent<Button>().onClick.AddListener(OnQuickStartClick);
        pageRegister.transform.Find("RegisterBtn").GetComponent<Button>().onClick.AddListener(OnRegisterClick);
        pageRegister.transform.Find("BackBtn").GetComponent<Button>().onClick.AddListener(() => OnPrBackClick(null));
        pageQuickLand.transform.Find("LandBtn").GetComponent<Button>().onClick.AddListener(OnLandClick);
        pageQuickLand.transform.Find("SwitchBtn").GetComponent<Button>().onClick.AddListener(() => ShowPage(pageLand));
        pageQuickLand.transform.Find("BindBtn").GetComponent<Button>().onClick.AddListener(() => ShowPage(pageBind));
        pageBind.transform.Find("BindBtn").GetComponent<Button>().onClick.AddListener(OnBindClick);
        pageBind.transform.Find("BackBtn").GetComponent<Button>().onClick.AddListener(() => ShowPage(pageQuickLand));
        // A null or empty saved account means there is no account to offer, so the player starts
        // on the full login page.
        LocalAccountAndPassword selected = LocalUserData.GetSelectedMsg();
        if (string.IsNullOrEmpty(selected.localAccount))
        {
            ShowPage(pageLand);
        }
        else
        {
            pqlUserNameWriteText.text = selected.localAccount;
            ShowPage(pageQuickLand);
        }
    }

    /// <summary>
    /// Each page is active only when it is the argument, so exactly one shows, and passing null
    /// hides all four.
    /// </summary>
    void ShowPage(GameObject page)
    {
        pageLand.SetActive(page == pageLand);
        pageRegister.SetActive(page == pageRegister);
        pageQuickLand.SetActive(page == pageQuickLand);
        pageBind.SetActive(page == pageBind);
    }

    void OnLandClick()
    {
        // True here means a request is still pending, so a double tap cannot send a second one.
        if (isClickEnabled)
        {
            return;
        }
        isClickEnabled = true;
        landTime = Time.time;
        loadingIconEff.SetActive(true);
        sender.SendLandRequest();
    }

    void OnRegisterClick()
    {
        if (isClickEnabled)
        {
            return;
        }
        isClickEnabled = true;
        regTime = Time.time;
        sender.SendRegRequest();
    }

    void OnQuickStartClick()
    {
        if (isClickEnabled)
        {
            return;
        }
        isClickEnabled = true;
        // Quick start stamps regTime, the same field that register uses, not a time of its own.
        regTime = Time.time;
        sender.SendQuickRequest();
    }

    void OnBindClick()
    {
        if (isClickEnabled)
        {
            return;
        }
        isClickEnabled = true;
        sender.SendBindingRequest();
    }

    public void OnPrBackClick(GameObject sender)
    {
        ShowPage(pageLand);
    }

    public void BtnQuickStartHandle()
    {
        ShowPage(pageQuickLand);
    }

    /// <summary>
    /// Builds guest credentials. The account is one lowercase letter followed by nine digits (for
    /// example "k402913587"). The password is nine characters drawn from letters and digits. Both
    /// fit the RalvitorRegex rules: the account is 10 characters starting with a letter, and the
    /// password is 9 alphanumeric characters.
    /// </summary>
    public LocalAccountAndPassword RandomAccountPassword()
    {
        const string letters = "abcdefghijklmnopqrstuvwxyz";
        const string digits = "0123456789";
        LocalAccountAndPassword msg = new LocalAccountAndPassword();
        // The integer Random.Range excludes its upper bound, so the index runs from 0 to 25 and
        // never goes past the string.
        msg.localAccount = letters[Random.Range(0, letters.Length)].ToString();
        msg.localPassword = string.Empty;
        for (int i = 0; i < 9; i++)
        {
            msg.localAccount += digits[Random.Range(0, digits.Length)];
            msg.localPassword += (letters + digits)[Random.Range(0, letters.Length + digits.Length)];
        }
        return msg;
    }
}
