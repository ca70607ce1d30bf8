/*
 * Sends login, registration, guest quick start, guest-to-account binding and visitor requests to
 * an HTTP server on port 8080 and handles the replies. Each Send method builds a UserLandMessage,
 * serializes it to JSON and starts a coroutine that posts it as a form field named LOGIN, REGISTER
 * or BIND. On a transport error the coroutine shows a toast and resets the LandUI loading icon and
 * click flag. On success a back handler runs. Each back handler parses the reply through
 * SaveLandAgainMsg and treats an empty Account as failure. The static instanse and userLandAllMsg
 * hold the shared state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Define;



public class UserMsgSendAndReceive : MonoBehaviour {

    /// <summary>
    /// Set in Start, so it is only usable after this component's first frame.
    /// </summary>
    public static UserMsgSendAndReceive instanse;

    private LandUI landUI;

    /// <summary>
    /// The latest message sent or received. It is overwritten by every reply handler and, before
    /// the reply arrives, by SendRegRequest.
    /// </summary>
    public static UserLandMessage userLandAllMsg;

    public string Server
    {
        get
        {
            // Rebuilt on each access, so a change to GameInit.Instance.Login takes effect on the
            // next request.
            return "http://"+GameInit.Instance.Login+":8080";
        }
    }

    private void ShowAlreadyMsg()
    {
    }

    private void Start()
    {
        instanse = this;
        // LandUI must sit on the same GameObject. Every Send method returns early while this is
        // still null, which is the case before Start has run.
        landUI = GetComponent<LandUI>();
        ShowAlreadyMsg();
    }

    /// <summary>
    /// Carries the validation result from the checks into the switch in RegCheckPrompt. It is reset
    /// to none on every failing path, so each call starts from none.
    /// </summary>
    private NotLegalType notLegalType;

    public IEnumerator LandUpload(string Msg)
    {
        WWWForm form = new WWWForm();

        form.AddField("LOGIN", Msg);

        WWW w = new WWW(Server, form);
        yield return w;

        if (!string.IsNullOrEmpty(w.error))
        {
            print(w.error);
            print(w.text);
            Toust.Pull(Language.GetText("Toust_Out_line"), 0.5f, 1);
            landUI.loadingIconEff.SetActive(false);
            // Clearing isClickEnabled on both branches lets the user press the button again
            // whether or not the request got through.
            landUI.isClickEnabled = false;
        }
        else
        {
            landUI.loadingIconEff.SetActive(false);
            landUI.isClickEnabled = false;
            LandBackHandle(w);
        }
    }

    void LandBackHandle(WWW w)
    {
        string byteStr = w.text;


        // A reply containing the text yet is handled before any JSON parsing: it only opens the
        // activation panel.
        if (byteStr.Contains("yet"))
        {
            Debug.Log(w.text);
            LoginManager.Instance.ActiveAccountPanel.SetActive(true);
            return;
        }
        else
        {

            userLandAllMsg = SaveLandAgainMsg(w);

           

            // An empty Account means SaveLandAgainMsg saw an error state code. In that case
            // nothing is stored and no follow-up request is sent.
            if (userLandAllMsg.Account != string.Empty)
            {
                LoginManager.Instance.ActiveAccountPanel.SetActive(false);
                LocalUserData.SetSelectedMsg(userLandAllMsg.Account, userLandAllMsg.Password);

                if (CrossScene.IsPhone)
                {
                    //登录统计
                    ReYunGame.Instance.Game_Login(userLandAllMsg.Account, ReYunGame.Gender.reyun_o, "0", "MainServer", 0, "");
                }

                // After a successful login, a serialized AllInfo carries the server's OnlyCode and
                // the device identifier. UploadData.Upload then posts it under LOGIN.
                AllInfo landData = new AllInfo();
                landData.OnlyCode = userLandAllMsg.OnlyCode;
                landData.OtherAttribute = SystemInfo.deviceUniqueIdentifier;
                byte[] data = Define.DataZip.Serialize<AllInfo>(landData);

                StartCoroutine(UploadData.Upload("LOGIN", data));

            }
        }
    }

    IEnumerator RegUpload(string Msg)
    {
        WWWForm form = new WWWForm();

        form.AddField("REGISTER", Msg);

        WWW w = new WWW(Server, form);
        print(Server);
        yield return w;

        // Uses the timeout toast, whereas the login and quick-start coroutines use the offline
        // toast.
        if (!string.IsNullOrEmpty(w.error))
        {
            print(w.error);
            print(w.text);

            Toust.Pull(Language.GetText("Toust_Connection_Timeout"), 0.5f, 1);         //连接超时
            landUI.loadingIconEff.SetActive(false);
            landUI.isClickEnabled = false;
        }
        else
        {
            print(w.text);
            print("注册信息上传成功");
            landUI.loadingIconEff.SetActive(false);
            landUI.isClickEnabled = false;
            RegBackHandle(w);
        }
    }

    void RegBackHandle(WWW w)
    {
        // Registration success stores the account in the local list as well as selecting it. The
        // login path only selects it.
        userLandAllMsg = SaveLandAgainMsg(w);

        if (userLandAllMsg.Account != string.Empty)
        {
            //保存账号信息
            LocalUserData.AddUserMsg(userLandAllMsg.Account, userLandAllMsg.Password);
            LocalUserData.SetSelectedMsg(userLandAllMsg.Account, userLandAllMsg.Password);

            // An empty OnlyCode in the reply leads to one of two outcomes. When IsBan is -1 the
            // activation panel opens; any other value returns the registration page through
            // OnPrBackClick.
            if (userLandAllMsg.OnlyCode == string.Empty)
            {
                //服务器判断激活账户

                Debug.Log("userLandAllMsg.IsBan" + userLandAllMsg.IsBan);
                if (userLandAllMsg.IsBan == "-1")
                {
                    //弹出账户激活界面
                    LoginManager.Instance.ActiveAccountPanel.SetActive(true);
                }
                else
                {
                    LandUI.Instance.OnPrBackClick(null);
                }
            }
            

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                //注册统计
                ReYunGame.Instance.Game_Register(userLandAllMsg.Account, ReYunGame.Gender.reyun_o, "0", "MainSrever", "UNKNOW", "");
            }

            // Reports the seconds elapsed since LandUI.regTime, truncated to an int.
            CMPlaySDKUtils.Instance.ReportFirstData("4", (int)(Time.time - LandUI.regTime));
        }

    }


    /// <summary>
    /// Decodes the reply as UTF-8 and parses it as a ConfirmedUserMsg envelope. Five state codes
    /// yield a message with an empty Account and Password, and four of them also show a toast.
    /// Example: ERROR shows no toast but still returns the empty message. Any other code
    /// deserializes the envelope's value string into the UserLandMessage that is returned.
    /// </summary>
    public UserLandMessage SaveLandAgainMsg(WWW w)
    {
        byte[] bytes = w.bytes;

        string str = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        ConfirmedUserMsg confirmMsg = Define.Json.Get<ConfirmedUserMsg>(str);
        switch (confirmMsg.stateCode)
        {
            case "REGISTERHAS":
                Toust.Pull(Language.GetText("Toust_Register_Exsit"), 0.5f, 1); break;
            case "UNKNOWNACCOUNT":
                Toust.Pull(Language.GetText("Toust_Account_Not_Exsit"), 0.5f, 1); break;
            case "UNKNOWNPASSWORD":
                Toust.Pull(Language.GetText("Toust_Password_Error"), 0.5f, 1); break;
            case "UNLOGIN":
                Toust.Pull(Language.GetText("Toust_Account_Out_Login"), 0.5f, 1); break;
            default: break;
        }

        if (confirmMsg.stateCode == "REGISTERHAS" || confirmMsg.stateCode == "UNKNOWNACCOUNT" || confirmMsg.stateCode == "UNKNOWNPASSWORD" || confirmMsg.stateCode == "ERROR" || confirmMsg.stateCode == "UNLOGIN")
        {
            UserLandMessage customize = new UserLandMessage
            {
                Account = string.Empty,
                Password = string.Empty,
            };
            return customize;

        }
        UserLandMessage getMsg = (UserLandMessage)JsonConvert.DeserializeObject(confirmMsg.value, typeof(UserLandMessage));
        return getMsg;
    }




   



    /// <summary>
    /// Returns the password when it passes the regex check and both entries match. Otherwise it
    /// returns the marker string none, which PasswordCheck turns into a bool.
    /// </summary>
    string TwoPasswordCheck(string passwordTxt, string confirmPasswordTxt)
    {
        string passwordPass = "none";
        if (!SG_VQCDataCollection.RalvitorRegex.IsEnOrNumOrLen(passwordTxt))
        {

            return passwordPass;
        }

        if (passwordTxt == confirmPasswordTxt)
        {
            passwordPass = passwordTxt;
        }
        return passwordPass;
    }

    bool AccountCheck(string account)
    {
        bool accountPass = false;
        if (SG_VQCDataCollection.RalvitorRegex.IsInitialOrNumOrEnOrLen(account))
        {
            accountPass = true;
        }
        return accountPass;
    }

    bool PasswordCheck(string passwordTxt, string confirmPasswordTxt, out string passwordPass)
    {
        bool passwordPassBool = false;
        string getPassword = TwoPasswordCheck(passwordTxt, confirmPasswordTxt);
        if (getPassword != "none")
        {
            passwordPassBool = true;
        }
        passwordPass = getPassword;
        return passwordPassBool;
    }

    bool RegCheckPrompt(string userNameTxt, string passwordTxt, string confirmPasswordTxt,out LocalAccountAndPassword clientPassMsg)
    {
        bool accountPass = AccountCheck(userNameTxt);
        string passwordPass;
        bool passwordPassBool = PasswordCheck(passwordTxt, confirmPasswordTxt, out passwordPass);

        // The three checks run in order and later ones overwrite earlier ones. If the account and
        // password both fail, the result is accountAndPassword, which shows the password toast.
        if (!accountPass)
        {
            notLegalType = NotLegalType.account;
        }
        if (!passwordPassBool)
        {
            notLegalType = NotLegalType.password;
        }
        if (!accountPass && !passwordPassBool)
        {
            notLegalType = NotLegalType.accountAndPassword;
        }

        // When notLegalType is none no case matches, and execution falls through to build the
        // accepted credentials.
        switch (notLegalType)
        {
            case NotLegalType.account:
                Toust.Pull(Language.GetText("Toust_Account_Illegal"), 0.5f, 1);
                notLegalType = NotLegalType.none;
                clientPassMsg = null;
                return false;
            case NotLegalType.password:
                Toust.Pull(Language.GetText("Toust_Password_Illegal"), 0.5f, 1);
                notLegalType = NotLegalType.none;
                clientPassMsg = null;
                return false;
            case NotLegalType.accountAndPassword:
                Toust.Pull(Language.GetText("Toust_Password_Illegal"), 0.5f, 1);
                notLegalType = NotLegalType.none;
                clientPassMsg = null;
                return false;
        }

        LocalAccountAndPassword getLocalPass = new LocalAccountAndPassword();
        getLocalPass.localAccount = userNameTxt;
        // Stores the password returned by PasswordCheck, which on this path equals passwordTxt.
        getLocalPass.localPassword = passwordPass;

        clientPassMsg = getLocalPass;
        return true;
    }
    private enum NotLegalType
    {
        none,
        account,
        password,
        accountAndPassword
    }


    //登录
    public void SendLandRequest()
    {
        if (landUI == null)
        {
            return;
        }
        UserLandMessage alllandMsg = new UserLandMessage();
        // Credentials come from the input fields when the login page is open, or from the saved
        // selected account on the quick-login page. If neither page is active, Account and
        // Password stay unset.
        if (landUI.pageLand.activeSelf)
        {
            alllandMsg.Account = landUI.plUserNameInputField.text;
            alllandMsg.Password = landUI.plPasswordInputField.text;
        }
        else if (landUI.pageQuickLand.activeSelf)
        {
            alllandMsg.Account = LocalUserData.GetSelectedMsg().localAccount;
            alllandMsg.Password = LocalUserData.GetSelectedMsg().localPassword;
        }
        alllandMsg.ServerID = "MainServer";

        // OnlyCode carries the device identifier on the outgoing login.
        alllandMsg.OnlyCode = SystemInfo.deviceUniqueIdentifier;

        string sendLandMsg = JsonConvert.SerializeObject(alllandMsg);

        StartCoroutine(LandUpload(sendLandMsg));

    }


    //注册
    public void SendRegRequest()
    {
        if (landUI == null)
        {
            return;
        }

        LocalAccountAndPassword clientPassMsg;

        bool regRight = RegCheckPrompt(landUI.prUserNameInputField.text, landUI.prPasswordInputField.text, landUI.prConfirmPasswordInputField.text, out clientPassMsg);

        if (regRight == false)
        {
            // On a validation failure the button is re-enabled and no request is sent. The toast
            // was already shown by RegCheckPrompt.
            landUI.isClickEnabled = false;
            return;
        }

        landUI.loadingIconEff.SetActive(true);


        UserLandMessage sendLandMsg = new UserLandMessage();

        sendLandMsg.Account = clientPassMsg.localAccount;
        sendLandMsg.Password = clientPassMsg.localPassword;
        sendLandMsg.ServerID = "MainServer";
        sendLandMsg.OnlyCode = SystemInfo.deviceUniqueIdentifier;


        string sendMsg = JsonConvert.SerializeObject(sendLandMsg);
        // Recorded before the reply arrives. RegBackHandle replaces it with the parsed reply.
        userLandAllMsg = sendLandMsg;



        StartCoroutine(RegUpload(sendMsg));
    }




    //游客登录
    IEnumerator QuickUpLoad(string Msg)
    {
        WWWForm form = new WWWForm();

        // A guest quick start is posted under the same REGISTER field as a normal registration.
        form.AddField("REGISTER", Msg);

        WWW w = new WWW(Server, form);
        print(Server);
        yield return w;

        if (!string.IsNullOrEmpty(w.error))
        {
            print(w.error);
            print(w.text);

            Toust.Pull(Language.GetText("Toust_Out_line"), 0.5f, 1);
            landUI.loadingIconEff.SetActive(false);
            landUI.isClickEnabled = false;
        }
        else
        {
            Umeng.Analytics.Event("10001");
            print(w.text);
            print("快速开始账号信息上传成功");
            landUI.loadingIconEff.SetActive(false);
            landUI.isClickEnabled = false;
            QuickStartBackHandle(w);
        }
    }

    void QuickStartBackHandle(WWW w)
    {
        userLandAllMsg = SaveLandAgainMsg(w);
        if (userLandAllMsg.Account != string.Empty)
        {
            landUI.BtnQuickStartHandle();
            // The random account is saved both as the visitor record and as the selected account.
            // The visible name is then built from the selected account.
            LocalUserData.SetVisiterMsg(userLandAllMsg.Account, userLandAllMsg.Password);
            LocalUserData.SetSelectedMsg(userLandAllMsg.Account, userLandAllMsg.Password);
            landUI.pqlUserNameWriteText.text = "游客@" + LocalUserData.GetSelectedMsg().localAccount;
        }
    }

    public void SendQuickRequest()
    {
        if (landUI == null)
        {
            return;
        }

        // LandUI supplies a random account and password. OnlyCode is left unset on this request.
        LocalAccountAndPassword localAccountAndPassword = landUI.RandomAccountPassword();


        UserLandMessage sendLandMsg = new UserLandMessage();

        sendLandMsg.Account = localAccountAndPassword.localAccount;
        sendLandMsg.Password = localAccountAndPassword.localPassword;
        sendLandMsg.ServerID = "MainServer";


        string sendMsg = JsonConvert.SerializeObject(sendLandMsg);

        StartCoroutine(QuickUpLoad(sendMsg));
    }


    IEnumerator BindingUpLoad(string Msg)
    {
        WWWForm form = new WWWForm();

        form.AddField("BIND", Msg);

        WWW w = new WWW(Server, form);
        print(Server);
        yield return w;

        if (!string.IsNullOrEmpty(w.error))
        {
            print(w.error);
            print(w.text);

            Toust.Pull(Language.GetText("Toust_Out_line"), 0.5f, 1);
            landUI.loadingIconEff.SetActive(false);
            landUI.isClickEnabled = false;
        }
        else
        {
            print(w.text);
            print("绑定账号信息上传成功");
            landUI.loadingIconEff.SetActive(false);
            landUI.isClickEnabled = false;
            BindingBackHandle(w);
        }
    }

    /// <summary>
    /// On success the new account is stored and selected, and the visitor record is cleared. The
    /// same AllInfo login upload as LandBackHandle follows.
    /// </summary>
    void BindingBackHandle(WWW w)
    {
        userLandAllMsg = SaveLandAgainMsg(w);
        if (userLandAllMsg.Account != string.Empty)
        {
            //保存账号信息
            LocalUserData.AddUserMsg(userLandAllMsg.Account, userLandAllMsg.Password);
            LocalUserData.SetSelectedMsg(userLandAllMsg.Account, userLandAllMsg.Password);

            LocalUserData.SetVisiterMsg("","");

            AllInfo landData = new AllInfo();
            landData.OnlyCode = userLandAllMsg.OnlyCode;
            landData.OtherAttribute = SystemInfo.deviceUniqueIdentifier;

            byte[] data = Define.DataZip.Serialize<AllInfo>(landData);
            StartCoroutine(UploadData.Upload("LOGIN", data));
        }

    }


    public void SendBindingRequest()
    {
        if (landUI == null)
        {
            return;
        }

        LocalAccountAndPassword clientPassMsg;

        // The new credentials go through the same validation as registration, using the binding
        // page's fields.
        bool regRight = RegCheckPrompt(landUI.pbUserNameInputField.text, landUI.pbPassWordInputField.text, landUI.pbConfirmPassWordInputField.text, out clientPassMsg);

        if (regRight == false)
        {
            landUI.isClickEnabled = false;
            return;
        }

        landUI.loadingIconEff.SetActive(true);


        UserLandMessage sendLandMsg = new UserLandMessage();

        // The request names the existing visitor credentials in Account and Password. The newly
        // entered account travels in OnlyCode and the new password in ServerID.
        LocalAccountAndPassword localINfo = LocalUserData.GetVisiterMsg();
        sendLandMsg.Account = localINfo.localAccount;
        sendLandMsg.Password = localINfo.localPassword;

        sendLandMsg.OnlyCode = clientPassMsg.localAccount;
        sendLandMsg.ServerID = clientPassMsg.localPassword;


        string sendMsg = JsonConvert.SerializeObject(sendLandMsg);


        StartCoroutine(BindingUpLoad(sendMsg));
    }


    public void VisitorEnter(UserLandMessage msg)
    {
        string Msg = JsonConvert.SerializeObject(msg);

        landUI.loadingIconEff.SetActive(true);
        StartCoroutine(VisitorReg(Msg, msg));
    }

    /// <summary>
    /// Registers the given message. On success it immediately logs in with the same message and
    /// stores it as the visitor record. The loading icon stays on until VisitorUpload finishes.
    /// </summary>
    IEnumerator VisitorReg(string Msg,UserLandMessage VisitorMsg)
    {
        WWWForm form = new WWWForm();

        form.AddField("REGISTER", Msg);

        WWW w = new WWW(Server, form);
        print(Server);
        yield return w;

        if (!string.IsNullOrEmpty(w.error))
        {
            print(w.error);
            print(w.text);

            Toust.Pull(Language.GetText("Toust_Connection_Timeout"), 0.5f, 1);         //连接超时
            landUI.loadingIconEff.SetActive(false);
            landUI.isClickEnabled = false;
        }
        else
        {
            Debug.Log("游客注册成功，等待处理");
            SendVisitorLandRequest(VisitorMsg);
            LocalUserData.SetVisiterMsg(VisitorMsg.Account, VisitorMsg.Password);
            
        }
    }


    public void SendVisitorLandRequest(UserLandMessage VisitorMsg)
    {

        
        string sendLandMsg = JsonConvert.SerializeObject(VisitorMsg);

        StartCoroutine(VisitorUpload(sendLandMsg));

    }

    /// <summary>
    /// Mirrors LandUpload and passes the reply to the same LandBackHandle.
    /// </summary>
    public IEnumerator VisitorUpload(string Msg)
    {
        Debug.Log("VisitorUpload");
        WWWForm form = new WWWForm();

        form.AddField("LOGIN", Msg);

        WWW w = new WWW(Server, form);
        yield return w;

        if (!string.IsNullOrEmpty(w.error))
        {
            print(w.error);
            print(w.text);

             Toust.Pull(Language.GetText("Toust_Out_line"), 0.5f, 1);
             landUI.loadingIconEff.SetActive(false);
             landUI.isClickEnabled = false;
        }
        else
        {
            landUI.loadingIconEff.SetActive(false);
            landUI.isClickEnabled = false;
            LandBackHandle(w);
        }
    }
}
