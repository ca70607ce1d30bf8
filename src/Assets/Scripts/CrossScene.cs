/*
 * Keeps game-wide state in static fields so it survives scene loads: match state, room and side,
 * player and round data, coin panels and a weapon transform table. `init` fills the role list, the
 * owned-role table and `WTR` once. `Quit` tells the server to leave whatever stage `GameState` is
 * in, then shuts the client down. `Restart` calls `Quit` and then loads the Login scene.
 * `JumpText` pools floating text objects under the scene's Canvas and places them over a world
 * position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Threading;
using System.Linq;
using Debug = UnityEngine.Debug;

public static class CrossScene
{

    public static string Version;
    public static bool IsPhone = true;//可手机可电脑
    public static GameObject BulletTail_;
    public static bool Matchable = true;
    public static string ForbidMatchMsg = "当前模式已禁用,服务器即将关闭";
    public static bool BulletScreen = false;
    /// <summary>
    /// Creates a new empty object tagged "BulletTail" whenever the cached one is null. Because of
    /// Unity's null check, that also covers an object destroyed by a scene change.
    /// </summary>
    public static GameObject BulletTail { get { if (BulletTail_ == null) { BulletTail_ = new GameObject("BulletTail");BulletTail_.tag = "BulletTail"; }return BulletTail_; } }
    public static Define.GGInfo TempGGinfo;
    public static DateTime MainStart;
    public static bool IsSingleTest = true;
    public static bool AIFight = false;
    public static string Confirmingstate;
    public static int ConfirmingHash;
    public static bool isLeft = true;


    public static TimeSpan Ping = new TimeSpan(0);

    public static EternalUI EternalUI;

    public static MatchState GameState = MatchState.Idle;

    public static DateTime GameStart;
    /// <summary>
    /// Seconds elapsed since `GameStart`, measured against `Define.XTime.Now` rather than
    /// `DateTime.Now`.
    /// </summary>
    public static float GameTime { get { return (float)(Define.XTime.Now - GameStart).TotalSeconds; } }

    public static int RoomID;
    public static bool Abletolostnet = false;
    public static bool achievementupdated = true;

    public static GameObject LoginPanel;

    public static bool BacktoMatch = false;
    public static PVPServer.Search_Match.ServerMatchInfo templeft;
    public static PVPServer.Search_Match.ServerMatchInfo tempright;

    /// <summary>
    /// Reads and writes through to `AllInfo.PlayerOwn.playerown`, so it follows whatever `AllInfo`
    /// instance `init` or later code installs.
    /// </summary>
    public static Dictionary<string, Define.RoleInfo> PlayerOwn { get { return AllInfo.PlayerOwn.playerown; } set { AllInfo.PlayerOwn.playerown = value; } }

    public static float OnlineCheckDelay = 3f;

    public static bool inited=false;
    public static bool isLocalBattle=false;
    /// <summary>
    /// Runs only on the first call, because `inited` is set before any work. A second run would
    /// also throw, since `RoleList.Add` rejects duplicate keys.
    /// </summary>
    public static void init()
    {
        if(!inited)
        {
            inited = true;
            HeroName heroname = new HeroName();
            string tempname=String.Empty;
            // Replaces the `AllInfo` created by the field initializer with a fresh instance whose
            // owned-role dictionary starts empty.
            AllInfo = new Define.AllInfo();
            AllInfo.PlayerOwn = new Define.PlayerOwn();
            AllInfo.PlayerOwn.playerown = new Dictionary<string, Define.RoleInfo>();
            // Covers the `HeroType` values 0 through 8. A number without an enum member would turn
            // into its digit string as the key.
            for (int i = 0; i < 9; i++)
            {

                tempname = ((HeroType)i).ToString();
                RoleList.Add(tempname, Define.Role.LoadRoleInfo(tempname));

                AllInfo.AddOwn(tempname);
            }
            // Each weapon-size entry writes three keys per hero: hero "X" gives "X_Pos", "X_Rot"
            // and "X_Sca". A repeated hero overwrites the earlier values through the indexer.
            foreach (WeaponModeSizelInfo size in (List<WeaponModeSizelInfo>)Singleton<JsonDateManager>.Instance.WeaponSize["content"].ToObject(typeof(List<WeaponModeSizelInfo>)))
            {
                WTR[size.hero + "_Pos"] = size.position;
                WTR[size.hero + "_Rot"] = size.rotation;
                WTR[size.hero + "_Sca"] = size.scale;
            }
        }
    }

    /// <summary>
    /// A zero change is ignored. Otherwise the amount is added to `GoldCoin` and every registered
    /// panel that is still non-null is told to refresh. Null entries are skipped, not removed.
    /// </summary>
    public static void CoinChange(int Change)
    {
        if (Change != 0)
        {
            AllInfo.GoldCoin += Change;
            for (int i = 0; i < CoinManager.Count; i++)
            {
                if (CoinManager[i] != null)
                    CoinManager[i].ChangeNum();
            }
        }
    }
    public static void CoinInit()
    {
        for (int i = 0; i < CoinManager.Count; i++)
        {
            if (CoinManager[i] != null)
                CoinManager[i].SetInit();
        }
    }

    /// <summary>
    /// Chooses the leave message from `GameState`. Matching sends `LeaveMatch` to the match server,
    /// and Confirming sends `CancelConfirm` with the confirm hash and the player UID. Loading,
    /// Gaming and SingleTesting send `QuitGame` to the sync server with the room ID and 1 for the
    /// left side or 0 for the right.
    /// </summary>
    public static void Quit()
    {
        try {
            switch (CrossScene.GameState)
            {
                case MatchState.Idle:
                    break;
                case MatchState.Matching:
                    Client.SendCorder_B(Client.Serverip, Corder.LeaveMatch, null);
                    break;
                case MatchState.Confirming:
                    Client.SendCorder_B(Client.Serverip, Corder.CancelConfirm, Define.DataZip.Serialize(new Nums { Int = CrossScene.ConfirmingHash, Lon = AllInfo.UID }));
                    break;
                case MatchState.Loading://Loading 至 Gaming都要经历
                    Client.SendCorder_B(Client.SyncIp, Corder.QuitGame, Define.DataZip.Serialize(new int[] { CrossScene.RoomID, CrossScene.isLeft ? 1 : 0 }));
                    break;
                case MatchState.Gaming:
                    Client.SendCorder_B(Client.SyncIp, Corder.QuitGame, Define.DataZip.Serialize(new int[] { CrossScene.RoomID, CrossScene.isLeft ? 1 : 0 }));
                    break;
                case MatchState.SingleTesting:
                    Client.SendCorder_B(Client.SyncIp, Corder.QuitGame, Define.DataZip.Serialize(new int[] { CrossScene.RoomID, CrossScene.isLeft ? 1 : 0 }));
                    break;
                default:
                    break;
            }
            // After the message, the client is flagged as quitting and the calling thread is
            // blocked for 100 ms before the socket is closed and `OM` is reset.
            Client.isQuit = true;
            Thread.Sleep(100);
            if (Client.Client_S != null) Client.Client_S.Close();
            Client.OM.ResetAll();
        }
        catch (Exception e)
        {
            // Any exception from sending or closing is logged and swallowed, so callers such as
            // `Restart` carry on.
            Debug.Log(e);
        }

    }
    public static void Restart()
    {
        Quit();
        SceneManager.LoadScene("Login");
    }

    /// <summary>
    /// Maps 1 to 11 onto single Unicode Roman numeral glyphs, so 4 gives "Ⅳ". Any other number
    /// gives an empty string.
    /// </summary>
    public static string inttoroma(int number)
    {
        switch (number)
        {
            case 1:
                return "Ⅰ";
            case 2:
                return "Ⅱ";
            case 3:
                return "Ⅲ";
            case 4:
                return "Ⅳ";
            case 5:
                return "Ⅴ";
            case 6:
                return "Ⅵ";
            case 7:
                return "Ⅶ";
            case 8:
                return "Ⅷ";
            case 9:
                return "Ⅸ";
            case 10:
                return "Ⅹ";
            case 11:
                return "Ⅺ";
            default:
                return String.Empty;
        }
    }
    public static Dictionary<string, Define.Role> RoleList = new Dictionary<string, Define.Role>();
    public static Dictionary<string, Sprite> RectHeadPic = new Dictionary<string, Sprite>();
    public static Dictionary<string, List<string>> RoleTalent = new Dictionary<string, List<string>>();
    public static List<CoinPanel> CoinManager = new List<CoinPanel>();

    public static Define.Info Left = new Define.Info();
    public static Define.Info Right = new Define.Info();

    public static Define.Info[] LeftTeam = new Define.Info[3];
    public static Define.Info[] RightTeam = new Define.Info[3];

    public static Define.AllInfo AllInfo = new Define.AllInfo();
    public static bool isMPVP = false;

    /// <summary>
    /// Weapon transform table filled by `init`, keyed by hero name plus "_Pos", "_Rot" or "_Sca".
    /// </summary>
    public static Dictionary<string, Vector3> WTR = new Dictionary<string, Vector3>();

    public static Define.IPGroup Self = new Define.IPGroup(null, null, null);
    public static Define.IPGroup Tar;

    public static List<Define.Round> roundlist = new List<Define.Round>();
    public static DateTime time;
    public static int CurrentRoundIndex = 0;
    /// <summary>
    /// An out-of-range index is caught: the list as JSON and the index are logged, and null is
    /// returned instead of the exception.
    /// </summary>
    public static Define.Round CurrentRound { get { try { return roundlist[CurrentRoundIndex]; } catch (Exception e) { Debug.Log(e);Debug.Log(Define.Json.GetJson(roundlist) + ":::::" + CurrentRoundIndex); return null; } } }
    /// <summary>
    /// Always the local player's side of the current round. When `isLeft` is false, the round's
    /// Right entry is returned, and `RightInfo` returns the opponent's entry.
    /// </summary>
    public static Define.BattleInfo LeftInfo { get { return isLeft ? CurrentRound.Left : CurrentRound.Right; } }
    public static Define.BattleInfo RightInfo { get { return isLeft ? CurrentRound.Right : CurrentRound.Left; } }
    public static List<int> ProcessedDIDList = new List<int>();//曾经处理过的技能ID（防止因为结果判定数据包丢失，而导致重复减血给双方造成理解偏差）
    public static Dictionary<BulletHeroType, List<XCollider>> XcolliderDic = new Dictionary<BulletHeroType, List<XCollider>>();
}


/// <summary>
/// The static constructor creates the pool list and loads the "JumpText" prefab from Resources
/// before first use.
/// </summary>
public static class JumpText
{
     static JumpText()
    {
        JumpTextList = new List<SingleJumpText>();
        JumpTextObj = Resources.Load("JumpText") as GameObject;
    }
    public static Transform canvas_;
    /// <summary>
    /// Looked up by the name "Canvas" on first access, and again whenever the cached transform has
    /// been destroyed.
    /// </summary>
    public static Transform canvas {get { if (canvas_ == null) canvas_ = GameObject.Find("Canvas").transform; return canvas_; } }
    public static GameObject JumpTextObj;
    public static List<SingleJumpText> JumpTextList;

    /// <summary>
    /// Takes entries from the front of the pool and discards null ones. The loop runs at most the
    /// starting count of times, since every pass removes one entry. If no live entry is found, a
    /// new prefab instance is created under the canvas. Nothing in this class adds entries to the
    /// list.
    /// </summary>
    public static SingleJumpText GetFreeJumpText()
    {
        if (JumpTextList.Count > 0)
        {
            for (int i = JumpTextList.Count, j = 0; j < i; j++)
            {
                if (JumpTextList[0] == null) JumpTextList.RemoveAt(0);
                else
                {
                    SingleJumpText temp = JumpTextList[0];
                    JumpTextList.RemoveAt(0);
                    return temp;
                }
            }
            GameObject obj = GameObject.Instantiate(JumpTextObj, canvas, false);
            return obj.GetComponent<SingleJumpText>();
        }
        GameObject Obj = GameObject.Instantiate(JumpTextObj, canvas, false);
        return Obj.GetComponent<SingleJumpText>();
    }


    public static void Pull(Vector3 TR, string Msg)
    {
        SingleJumpText instance = GetFreeJumpText();
        instance.Reset();
        instance.Text.text = Msg;
        // Converts the world point to screen pixels and shifts the origin to the screen centre. On
        // a 1920×1080 screen, a point at screen (960, 540) becomes (0, 0).
        instance.Pos = Camera.main.WorldToScreenPoint(TR) - new Vector3(Screen.width / 2, Screen.height / 2);
        instance.gameObject.SetActive(true);
    }
    /// <summary>
    /// Sets both the limit and the running counter for the stay time and the roll time, so each pop
    /// starts its timers fresh after `Reset`.
    /// </summary>
    public static void Pull(Transform TR, string Msg, float Stay,float Roll)
    {
        SingleJumpText instance = GetFreeJumpText();
        instance.Reset();
        instance.StayTimeLimit = Stay;
        instance.StayTimex = Stay;
        instance.TimeLimit = Roll;
        instance.Timex = Roll;
        instance.Text.text = Msg;
        instance.Pos = Camera.main.WorldToScreenPoint(TR.position) - new Vector3(Screen.width / 2, Screen.height / 2);
        instance.gameObject.SetActive(true);
    }
    /// <summary>
    /// Same as the timed overload, but also scales the text uniformly by `Scale`.
    /// </summary>
    public static void Pull(Transform TR, string Msg, float Stay, float Time,float Scale)
    {
        SingleJumpText instance = GetFreeJumpText();
        instance.Reset();
        instance.StayTimeLimit = Stay;
        instance.StayTimex = Stay;
        instance.TimeLimit = Time;
        instance.Timex = Time;
        instance.Text.text = Msg;
        instance.Rect.localScale = Vector3.one*Scale ;
        instance.Pos = Camera.main.WorldToScreenPoint(TR.position) - new Vector3(Screen.width / 2, Screen.height / 2);
        instance.gameObject.SetActive(true);
    }

}
