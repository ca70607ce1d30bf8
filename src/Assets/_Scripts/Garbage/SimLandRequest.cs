/*
 * On Start, posts a JSON login message as the LOGIN form field to Server and handles the reply. A
 * transport error shows an offline toast, while other replies are parsed into a status and a
 * payload. A successful payload is kept in the static userLandAllMsg, its account and password are
 * saved locally, and its OnlyCode is uploaded in a follow-up LOGIN request.
 */
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;

public class SimLandRequest : MonoBehaviour 
{
    public LandUI landUI;//主脚本类，用于获取登录界面中账号密码（电话和密码）后赋值到msg中
    /// <summary>
    /// Static, so the last parsed login result is shared across all instances.
    /// </summary>
    public static UserLandMessage userLandAllMsg;
    public string Server = "http://192.168.1.102";
	// Use this for initialization
	void Start () 
	{
        SendLandRequest();
    }
    /// <summary>
    /// 发送登录请求
    /// </summary>
    public void SendLandRequest()
    {
        // Without the login UI nothing is sent, since both reply paths write to it.
        if(landUI == null)
        {
            return;
        }
        string msg = JsonConvert.SerializeObject(new UserLandMessage { Account = "test01", Password = "11111111", ServerID = "0" });
        StartCoroutine(LandUpload(msg));
    }

    IEnumerator LandUpload(string Msg)
    {
        WWWForm form = new WWWForm();        
        form.AddField("LOGIN", Msg);

        WWW w = new WWW(Server, form);
        yield return w;

        if (!string.IsNullOrEmpty(w.error))
        {
            print(w.error);
            print(w.text);
            Toust.Pull(Language.GetText("Toust_Out_line"), 0.5f, 1f);
            // Both branches hide the loading effect and set isClickEnabled to false before any
            // parsing.
            landUI.loadingIconEff.SetActive(false);//隐藏登录flash特效
            landUI.isClickEnabled = false;
        }
        else
        {
            print("登录信息上传成功");
            landUI.loadingIconEff.SetActive(false);//隐藏登录flash特效
            landUI.isClickEnabled = false;
            LandBackHandle(w);//判断登录返回信息
        }
    }

    private void LandBackHandle(WWW w)
    {
        userLandAllMsg = SaveLandAgainMsg(w);
        // An empty account marks a rejected login from SaveLandAgainMsg, so nothing is stored or
        // uploaded.
        if(userLandAllMsg.Account != string.Empty)
        {
            LocalUserData.SetSelectedMsg(userLandAllMsg.Account, userLandAllMsg.Password);
            Define.AllInfo allInfo = new Define.AllInfo();
            allInfo.OnlyCode = userLandAllMsg.OnlyCode;
            StartCoroutine(UploadData.Upload("LOGIN", Define.DataZip.Serialize<Define.AllInfo>(allInfo)));
        }
    }
    public UserLandMessage SaveLandAgainMsg(WWW w)
    {
        string userMessage = w.text;
        ConfirmedUserMsg confirmedUserMsg = (ConfirmedUserMsg)JsonConvert.DeserializeObject(userMessage, typeof(ConfirmedUserMsg));
        // These four state codes mean failure, and value then holds a text key for the toast.
        if(confirmedUserMsg.stateCode == "REGISTERHAS" || confirmedUserMsg.stateCode == "UNKNOWNACCOUNT" || confirmedUserMsg.stateCode == "UNKNOWNPASSWORD" || confirmedUserMsg.stateCode == "ERROR")
        {
            Toust.Pull(Language.GetText(confirmedUserMsg.value));
            return new UserLandMessage { Account = string.Empty, Password = string.Empty };
        }
        else
        {
            // On success, value is itself a JSON string holding the user message, so it is parsed
            // a second time.
            UserLandMessage userLandMsg = (UserLandMessage)JsonConvert.DeserializeObject(confirmedUserMsg.value, typeof(UserLandMessage));
            return userLandMsg;
        }
    }

}
