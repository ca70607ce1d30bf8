/*
 * Static coroutines that send the player's actions to the game server through Unity's WWW class
 * and react to the replies. The actions covered are login data, purchases, talent page changes,
 * loadout and PVE socket settings, renames and match results. Most build a Define.Business or
 * GameControl object, then either JSON-encode it into a named form field or serialize it with
 * DataZip into a Request that is itself JSON-encoded. Each posts to Server (ActiveAccount uses
 * another address) and yields until the reply arrives. Upload fills CrossScene.AllInfo on a
 * successful login, and most other methods read the player's OnlyCode from it. Being iterators,
 * they must be run with StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Define;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Umeng;
using System.Linq;

public static class UploadData
{
    /// <summary>
    /// Set from outside this class; CloseAccountPanel calls it after a successful login when the
    /// player already has a name, so it must be assigned by then.
    /// </summary>
    public static LoginUI loginUi;

	/// <summary>
	/// Built once, when the class is first used, from GameInit.Instance.Data. GameInit must exist
	/// by then, and later changes to Data do not reach this string.
	/// </summary>
	public static string Server = "http://" + GameInit.Instance.Data + ":80";

	/// <summary>
	/// Posts a raw body made of the UTF-8 text Order followed by "=" and then the Msg bytes. For
	/// example, Order "LOGIN" gives "LOGIN=" followed by Msg. The reply is then handled as a login
	/// response.
	/// </summary>
	public static IEnumerator Upload(string Order, byte[] Msg)
	{
		var headers = new Hashtable();
		headers.Add("Content-Type", "application/x-www-form-urlencoded");

		var name = System.Text.Encoding.UTF8.GetBytes(Order + "=");
		var form = new WWWForm();
		var w = new WWW(Server, name.Concat(Msg).ToArray());
		yield return w;
		if (!string.IsNullOrEmpty(w.error))
		{
			Debug.Log("服务器未响应");
		}
		else
		{
			// The reply body is a DataZip-serialized Response. On success its bys field holds a
			// second serialized object, the full AllInfo.
			var lrbm=DataZip.DeSerialize<Response>(w.bytes);
			switch (lrbm.Code) {
			case ResponseCode.LOGIN_RESPONSE_SUCCESS:
				Debug.Log(w.bytes.Length);
				CrossScene.AllInfo = DataZip.DeSerialize<AllInfo>(lrbm.bys);
				Dictionary<string, string> umengTest = new Dictionary<string, string>();
                // The profile id is the first two characters of OnlyCode followed by ID, so
                // "AB123" with ID 7 gives "AB7". Substring throws if OnlyCode is shorter than two
                // characters.
                GA.ProfileSignIn(CrossScene.AllInfo.OnlyCode.Substring(0, 2) + CrossScene.AllInfo.ID);
				
				Analytics.Event("10002");
				Debug.LogError("GA.Event");
				// Copies the nested Statistics index_1 → index_2 → index_3 maps into a plain
				// three-level dictionary stored in AllInfo.Statistic.Statistic. Second-level
				// entries whose index_3 is null are skipped, so their keys are absent from the
				// copy.
				Dictionary<string,Dictionary<string,Dictionary<string,float>>> sts=new Dictionary<string, Dictionary<string,Dictionary<string,float>>>();
				var sts_=CrossScene.AllInfo.Statistics.index_1;
				foreach(KeyValuePair<string,Statistics_2> st1 in sts_)
				{
					Dictionary<string,Dictionary<string,float>> d1=new Dictionary<string, Dictionary<string,float>>();
					var k1=st1.Key;
					foreach(KeyValuePair<string,Statistics_3> st2 in st1.Value.index_2)
					{
						var k2=st2.Key;
						var d2=new Dictionary<string,float>();
						if(st2.Value.index_3==null){
							continue;
                        }

						foreach(KeyValuePair<string,float> st3 in st2.Value.index_3)
						{
							d2.Add(st3.Key,st3.Value);
						}
						d1.Add(st2.Key,d2);
					}
					sts.Add(st1.Key,d1);
				}
				Debug.LogError(Define.Json.GetJson(CrossScene.AllInfo.ShopFlushTime));
				CrossScene.AllInfo.Statistic.Statistic=sts;
                Debug.Log(Json.GetJson(sts));
                // Reports the seconds since LandUI.landTime, truncated to an int. For example,
                // Time.time 12.8 and landTime 3.1 give 9.
                CMPlaySDKUtils.Instance.ReportFirstData(5, (int)(Time.time - LandUI.landTime));

                // A player whose Revolver is still locked and who already has a name goes to the
                // novice guide scene; everyone else gets the start button and coin setup. The
                // indexer throws if playerown has no Revolver entry.
                if (CrossScene.AllInfo.PlayerOwn.playerown[HeroType.Revolver.ToString()].isLock && (!string.IsNullOrEmpty(CrossScene.AllInfo.Name)))
                {
                    SceneManager.LoadScene("NoviceGuide");
                }
                else
                {
                    if (TalentPanelManager.TPM!=null)
                        TalentPanelManager.TPM.Active();
                    LoginManager.Instance.startbtn.SetActive(true);
                    CrossScene.CoinInit();
                }
                // Runs on both branches, after the scene load has been requested.
                CloseAccountPanel();
                break;
			// An unknown error shows a toast for 2 seconds. ACCOUNT_LOGIN and any other code do
			// nothing.
			case ResponseCode.LOGIN_RESPONSE_UNKONW_ERROR:
					Toust.Pull("0x00009812 错误", 2f);
				break;
			case ResponseCode.LOGIN_RESPONSE_ACCOUNT_LOGIN:
				break;
			}
		}
	}

	public static void Return(string order, WWW w)
	{
		if (!string.IsNullOrEmpty(w.error))
		{
			var asdda = w.error;
			
			Debug.Log("服务器未响应");
		}
	}

	/// <summary>
	/// Sends the selected local account and the given password as JSON in the "ACTIVE" field, to
	/// UserMsgSendAndReceive's server rather than Server. On error, the response text is shown as a
	/// toast.
	/// </summary>
	public static IEnumerator ActiveAccount( string text)
	{
		var form = new WWWForm();

		var control = new UserLandMessage();
		control.Account = LocalUserData.GetSelectedMsg().localAccount;
		control.Password = text;
		form.AddField("ACTIVE",
			Define.Json.GetJson(control));
		var w = new WWW(UserMsgSendAndReceive.instanse.Server, form);
		yield return w;
		if (!string.IsNullOrEmpty(w.error))
		{
			Toust.Pull(w.text);
		}
		else
		{
			Debug.Log("XXXXXXXXXXXXX");
		}
	}

	/// <summary>
	/// Hides the landing UI, then opens the rename panel if the player has no name yet, otherwise
	/// the novice button through loginUi.
	/// </summary>
	private static void CloseAccountPanel()
	{
		LandUI.Instance.gameObject.SetActive(false);
		if (string.IsNullOrEmpty(CrossScene.AllInfo.Name))
		{
			LoginManager.Instance.RenamePanel.SetActive(true);
		}
		else
		{
			loginUi.OpenNoviceBtn();
		}
	}

	/// <summary>
	/// Buys one good by ID. Only on success is the item added locally through Purchease.AddSNW,
	/// before the purchase window is told. The window may be null when none is open, hence the
	/// checks.
	/// </summary>
	public static IEnumerator BuySNW(string ID)
	{
		var BS = new Define.Business();
		BS.user = CrossScene.AllInfo.OnlyCode;
		BS.goodID = new List<string>();
		BS.goodID.Add(ID);
		var form = new WWWForm();
		form.AddField("BUSINESS", Define.Json.GetJson(BS));
		var w = new WWW(Server, form);
		yield return w;

        if (!string.IsNullOrEmpty(w.error))
		{
            if (Purchease.PW!=null)
            {
                Purchease.PW.PurcheaseFail();
            }
			
		}
        else
        {
            Purchease.AddSNW(ID);
            if (Purchease.PW != null)
            {
                Purchease.PW.PurcheaseSuccess();
            }
        }
	}

	/// <summary>
	/// winer is always the local player's OnlyCode, and loser is "1" when the player won and "0"
	/// otherwise. No reply is read.
	/// </summary>
	public static IEnumerator AIGameover(bool isplayerWin, int coin, int fame)
	{
		var GC = new GameControl();
        GC.winer = CrossScene.AllInfo.OnlyCode;
        GC.loser = "0";
		if (isplayerWin) GC.loser = "1";
		GC.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;


        Dictionary<string, Dictionary<string, Dictionary<string, float>>> statistica = new Dictionary<string, Dictionary<string, Dictionary<string, float>>>();

        // The statistics hold "Summary"→"Add"→"Win" as 1 or 0, plus "Add"→"Total" = 1 for each
        // selected hero. Add throws if a hero appears twice in the list or its name is "Summary".
        statistica.Add("Summary", new Dictionary<string, Dictionary<string, float>>());
        statistica["Summary"].Add("Add", new Dictionary<string, float>());
        statistica["Summary"]["Add"].Add("Win", isplayerWin ? 1 : 0);

      
        var list = HeroListInfo.Instance.SelectHeroInfoList;
        for (int i = 0; i < list.heroInfoList.Count; ++i)
        {
            statistica.Add(list.heroInfoList[i].hero.ToString(), new Dictionary<string, Dictionary<string, float>>());
            statistica[list.heroInfoList[i].hero.ToString()].Add("Add", new Dictionary<string, float>());
            statistica[list.heroInfoList[i].hero.ToString()]["Add"].Add("Total", 1);
        }



        // Positional slots: fame, empty, coin, empty, match statistics JSON, hero statistics JSON.
        // Numbers go as decimal text, so coin 150 becomes the bytes of "150".
        GC.values = new byte[][] {
			//荣耀
			System.Text.Encoding.UTF8.GetBytes(fame + string.Empty),
			//EXP
            new byte[0],
			//金钱
			System.Text.Encoding.UTF8.GetBytes(coin + string.Empty),
            //平均TTK
            new byte[0],
			//统计
            System.Text.Encoding.UTF8.GetBytes(Json.GetJson(statistica)),
           //统计
            System.Text.Encoding.UTF8.GetBytes(Json.GetJson(StatisticaManager.Instance.heroStatistica))
        };

        var form = new WWWForm();

        var request=new Request();
		request.bys = DataZip.Serialize(GC);
        // Two layers: DataZip serializes GameControl into Request.bys, and JsonUtility then turns
        // the Request into the "ADDHONOR" field value.
        form.AddField("ADDHONOR", JsonUtility.ToJson(request));
        var w = new WWW(Server, form);
		yield return w;
	}

	/// <summary>
	/// Same request as BuySNW, but only failure is handled; success does nothing here.
	/// </summary>
	public static IEnumerator BuyTalent(string ID, string Role)
	{
        var BS = new Define.Business();
        BS.user = CrossScene.AllInfo.OnlyCode;
        BS.goodID = new List<string>();
        BS.goodID.Add(ID);
        var form = new WWWForm();
        form.AddField("BUSINESS", Define.Json.GetJson(BS));
        var w = new WWW(Server, form);
        yield return w;

        if (!string.IsNullOrEmpty(w.error))
		{
			if (Purchease.PW != null)
			{
				Purchease.PW.PurcheaseFail();
			}
		}
	}

    public static IEnumerator BuyTalent_(string ID, string Role)
    {
        var BS = new Define.Business();
        BS.user = CrossScene.AllInfo.OnlyCode;
        BS.goodID = new List<string>();
        BS.goodID.Add(ID);
        var form = new WWWForm();
        form.AddField("BUSINESS", Define.Json.GetJson(BS));
        var w = new WWW(Server, form);
        yield return w;

        if (!string.IsNullOrEmpty(w.error))
        {
            if (Purchease.PW != null)
            {
                Purchease.PW.PurcheaseFail();
            }
        }
    }

    /// <summary>
    /// goodID is never set, so the Business goes out with its default goodID.
    /// </summary>
    public static IEnumerator BuyTalent_Auto(string ID, string Role)
    {
        Debug.Log("BuyTalent_Auto");
        var BS = new Define.Business();
        BS.user = CrossScene.AllInfo.OnlyCode;
        var form = new WWWForm();
        form.AddField("BUSINESS", Define.Json.GetJson(BS));
        var w = new WWW(Server, form);
        yield return w;

        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log("自动升级失败");
        }
    }

    /// <summary>
    /// SubState picks the main or vice page, num carries the role, SocketNum the slot and value the
    /// talent name. The request is sent wrapped in a Request under "CONTROL".
    /// </summary>
    public static IEnumerator EquipTalent(bool isMain, int SocketNum, string Role, string TalentName)
	{
		Debug.Log("AddTalent");
		var GC = new GameControl();
		GC.user.OnlyCode = CrossScene.AllInfo.OnlyCode;
		if (isMain)
		{
			GC.SubState = "MAINPAGE";
		}
		else
		{
			GC.SubState = "VICEPAGE";
		}
		GC.SocketNum = SocketNum;
        GC.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        GC.num = Role;
		GC.state = Define.ControlState.READY;
		GC.value = TalentName;
        var form = new WWWForm();


        var request = new Request();
        request.bys = DataZip.Serialize(GC);
        form.AddField("CONTROL", JsonUtility.ToJson(request));

        Debug.Log(Define.Json.GetJson(GC));
		var w = new WWW(Server, form);
		yield return w;
		if (!string.IsNullOrEmpty(w.error))
		{
			Debug.Log("天赋装备失败");
		}
	}

	/// <summary>
	/// Same as EquipTalent but without a socket or talent, so only the page and role are sent.
	/// </summary>
	public static IEnumerator SwitchTPage(bool isMain, string Role)
	{
		Debug.Log("AddTalent");
		var GC = new GameControl();
		GC.user.OnlyCode = CrossScene.AllInfo.OnlyCode;
		if (isMain)
		{
			GC.SubState = "MAINPAGE";
		}
		else
		{
			GC.SubState = "VICEPAGE";
		}
        GC.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        GC.num = Role;

		GC.state = Define.ControlState.READY;

        var form = new WWWForm();

        var request = new Request();
        request.bys = DataZip.Serialize(GC);
        form.AddField("CONTROL", JsonUtility.ToJson(request));

        Debug.Log(Define.Json.GetJson(GC));
		var w = new WWW(Server, form);
		yield return w;
		if (!string.IsNullOrEmpty(w.error))
		{
			Debug.Log("天赋切换失败");
		}
	}

	/// <summary>
	/// RoleSets.GetValue must fill sets before it is JSON-encoded into value under SubState
	/// "ROLESETS".
	/// </summary>
	public static IEnumerator SwitchPageAndSkinWeapon()
	{
		var GC = new GameControl();
		GC.user.OnlyCode = CrossScene.AllInfo.OnlyCode;

		GC.SubState = "ROLESETS";
		GC.state = Define.ControlState.READY;
        GC.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        RoleSets sets = new RoleSets();
		sets.GetValue();
		GC.value = Define.Json.GetJson(sets);

        var form = new WWWForm();

        var request = new Request();
        request.bys = DataZip.Serialize(GC);
        form.AddField("CONTROL", JsonUtility.ToJson(request));
        var w = new WWW(UploadData.Server, form);
		yield return w;
		if (!string.IsNullOrEmpty(w.error))
		{
			Debug.Log("上传配置失败");
		}
	}

	/// <summary>
	/// Sends the current PVESocket data as JSON under SubState "SOCKET".
	/// </summary>
	public static IEnumerator UpLoadSocket()
	{
		var GC = new GameControl();
		GC.user.OnlyCode = CrossScene.AllInfo.OnlyCode;
        GC.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        GC.SubState = "SOCKET";
		GC.state = Define.ControlState.READY;

		GC.value = Define.Json.GetJson(CrossScene.AllInfo.PVESocket);
        var form = new WWWForm();

        var request = new Request();
        request.bys = DataZip.Serialize(GC);
        form.AddField("CONTROL", JsonUtility.ToJson(request));
        var w = new WWW(UploadData.Server, form);
		yield return w;
		if (!string.IsNullOrEmpty(w.error))
		{
			Debug.Log("PVE配置失败");
		}
	}

	/// <summary>
	/// Only the user's OnlyCode is sent. Failure is logged and the purchase window, if open, is
	/// told.
	/// </summary>
	public static IEnumerator UnLockVicePage(string Role)
	{
        var BS = new Define.Business();
        BS.user = CrossScene.AllInfo.OnlyCode;
        var form = new WWWForm();
        form.AddField("BUSINESS", Define.Json.GetJson(BS));
        Debug.Log(Define.Json.GetJson(BS));
        var w = new WWW(Server, form);
        yield return w;

        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log("解锁副天赋页失败");
            if (Purchease.PW!=null)
            {
                Purchease.PW.PurcheaseFail();
            }
            
        }
	}

	/// <summary>
	/// isMain only chooses the wording of the failure log; the request carries just the user.
	/// </summary>
	public static IEnumerator ResetTalentPage(bool isMain, string Role)
	{
        var BS = new Define.Business();
        BS.user = CrossScene.AllInfo.OnlyCode;


        var form = new WWWForm();

        form.AddField("BUSINESS", Define.Json.GetJson(BS));
        Debug.Log(Define.Json.GetJson(BS));
        var w = new WWW(Server, form);
        yield return w;

        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log("重置" + (isMain ? "主" : "副") + "天赋页失败");
            if (Purchease.PW != null)
            {
                Purchease.PW.PurcheaseFail();
            }
        }
	}

	/// <summary>
	/// The new name travels as UTF-8 in values[0], with the player's OnlyCode in winer and state
	/// RENAME.
	/// </summary>
	public static IEnumerator ReName(string Name)
	{
		var BS = new Define.GameControl();
		BS.winer = CrossScene.AllInfo.OnlyCode;
        BS.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
		var objs = new byte[1][];
		objs[0] = System.Text.Encoding.UTF8.GetBytes(Name);
		BS.values = objs;
		BS.state = Define.ControlState.RENAME;
		var form = new WWWForm();
        
        var request = new Request();
        request.bys = DataZip.Serialize(BS);
        form.AddField("CONTROL", JsonUtility.ToJson(request));
        Debug.Log(Define.Json.GetJson(BS));
		var w = new WWW(Server, form);
		yield return w;

		if (!string.IsNullOrEmpty(w.error))
		{
			Toust.Pull(Language.GetText("Toust_Name_Failed"));
		}
		else
		{
			var msg = w.text;
            var lrbm = DataZip.DeSerialize<Response>(w.bytes);
            // The local name changes only after the server confirms with RENAME, which also sets
            // the success flag, shows a toast for 2 seconds and reports step 6. An illegal name
            // only shows a toast, and other codes do nothing.
            switch (lrbm.Code)
			{
			case ResponseCode.GAMECONTROL_RESPONSE_RENAME:
				CrossScene.AllInfo.Name = Name;
				MakeNamePanel.RenameSuccess = true;
				Toust.Pull(Language.GetText("Toust_Name_Success") + Name, 2f);
				CMPlaySDKUtils.Instance.ReportFirstData(6, 0);
				break;
			case ResponseCode.GAMECONTROL_RESPONSE_RENAME_ILLEGAL:
				Toust.Pull(Language.GetText("Toust_Name_Illegal"));
				break;
			}
		}
	}

	/// <summary>
	/// Posts each dictionary pair as a form field and logs either the error or the response text.
	/// </summary>
	private static IEnumerator Post(string url, Dictionary<string, string> postData)
	{
		WWWForm form = new WWWForm();
		foreach (var post in postData)
		{
			form.AddField(post.Key, post.Value);
		}

		WWW www = new WWW(url, form);
		yield return www;
		if (www.error != null)
		{
			Debug.Log("error is :" + www.error);
		}
		else
		{
			//成功发送请求之后的动作
			Debug.Log("request result :" + www.text);
		}
	}

	/// <summary>
	/// Adds an empty RoleInfo for Role only when none exists; an existing entry is never replaced.
	/// </summary>
	public static void AskPlayerOwn(string Role)
	{
		if (!CrossScene.PlayerOwn.ContainsKey(Role))
		{
			CrossScene.PlayerOwn.Add(Role, new Define.RoleInfo());
		}
	}

	/// <summary>
	/// Splits on '#'. With no '#' the whole message is returned, otherwise the second piece. For
	/// example, "t#hello#x" gives "hello" and "abc#" gives an empty string.
	/// </summary>
	public static string CutTime(string Msg)
	{
		var ASD = Msg.Split(char.Parse("#"));
		if (ASD.Length == 1)
		{
			return Msg;
		}
		return ASD[1];
	}
}
