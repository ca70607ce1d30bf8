// Runs the game as the start does: a fresh boot into the Login scene, typed commands, and what the game logged.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public class Game
{
    public readonly List<string> Log = new List<string>();
    readonly Shell shell = new Shell(new StringWriter());

    public Game()
    {
        // The statics go back to a fresh process's values before anything boots, so that no state
        // from an earlier game in the same process is carried into this one.
        ResetGameStatics();
        // Every line the game logs lands in Log. Tests search it for "Exception" lines and for the
        // game's own messages.
        Debug.Logged += (type, text) => Log.Add(text);
        // This is an assignment, not a subscription, so exceptions go only to the Log of the Game
        // built last.
        Engine.OnException = e => Log.Add("Exception: " + e);
        // The last test's socket to the match server closed, its threads ended, and no ping samples, as in a fresh
        // process (a thread still asleep would go on with the next test's socket).
        if (Host.Server != null)
        {
            // Quit comes before the joins because it is what ends the threads. Joining first would
            // only wait out the timeouts.
            CrossScene.Quit();
            foreach (System.Threading.Thread thread in new[] { Client.MainRecv_Thread, Client.Resend_Thread, Client.Ping_Thread })
            {
                // Each join waits at most 5 s, and a thread still running after that is left as it
                // is.
                if (thread != null) thread.Join(5000);
            }
            // Leftover samples would let a check such as "more than 3 ping samples" pass before
            // this game has pinged at all.
            ProcessMine.ResetPing();
        }
        // The server starts only after the old one's threads are gone, so no old thread reads the
        // new socket.
        Host.Start();
        // Inited is cleared so that the Init below runs as in a fresh process.
        SetStatic(typeof(Language), "Inited", false);
        Language.Init();
    }

    public Game Run(params string[] commands)
    {
        foreach (string c in commands) shell.Run(c);
        return this;
    }

    public static GameObject Find(string path) { return Shell.Find(path); }

    public static string TextAt(string path) { return Find(path).GetComponent<UnityEngine.UI.Text>().text; }

    /// <summary>What a fresh process starts with and one boot leaves behind: the persistent canvas kept once, the
    /// first entry to the main menu, the hero page's lineup and pooled effects, the settings window made once (and,
    /// after the boot, the language setting that the first boot writes to the fresh preferences), the rank worked
    /// out, the first promotion (not shown), the leaderboards and the achievements to load, the online match state,
    /// the local pick screen's heroes and teams, the last online opponents (kept by the game for the rest of the
    /// process), the duel's round wins.</summary>
    static void ResetGameStatics()
    {
        // If a field is renamed, SetStatic gets a null FieldInfo and the constructor throws, so no
        // reset is silently skipped.
        SetStatic(typeof(DontDestroyCanvas), "isDontDestroy", false);
        LoginUI.isLoginEnter = false;
        SetStatic(typeof(Setting.SettingManager), "MainSetting", null);
        SetStatic(typeof(Setting.Prefab), "Inited", false);
        SetStatic(typeof(RankFameManager), "instance", null);
        SetStatic(typeof(PromotionPanel), "isFirst", false);
        ShowRank.fs = ShowRank.win = null;
        CrossScene.achievementupdated = true;
        SetStatic(typeof(HeroListInfo), "instance", null);
        GenericityPool<Effect>.Clear();
        CrossScene.GameState = MatchState.Idle;
        CrossScene.AllInfo = new Define.AllInfo(); // the player's data, with the talents a battle hands on
        Net_in.isMatchAi = false;
        CrossScene.TempGGinfo = null;
        NetWorkingMove.IsDieFinished = false;
        NetWorkingShoot.IsChange = false;
        SetStatic(typeof(ResultManager), "instance", null);
        CrossScene.templeft = CrossScene.tempright = null;
        Loading.LED = false;
        Loading.allowSceneActivation = true;
        CrossScene.inited = false;
        CrossScene.RoleList.Clear();
        CrossScene.Left = new Define.Info();
        CrossScene.Right = new Define.Info();
        // There are three slots per side, one for each hero of a team.
        CrossScene.LeftTeam = new Define.Info[3];
        CrossScene.RightTeam = new Define.Info[3];
        CrossScene.isMPVP = false;
        // The quit dialog's Sure button sets this. It is put back so that later games do not start
        // already quitting.
        typeof(Application).GetProperty("QuitRequested").SetValue(null, false);
    }

    static void SetStatic(System.Type type, string field, object value)
    {
        // Static fields take a null target. Public and non-public fields are both found, so
        // private flags can be reset too.
        type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
    }

    /// <summary>A named player who has done the tutorial (as the server's INIT_USER leaves one: Revolver, Sniper and
    /// Bazooka unlocked, 8000 coins) logs in through the UI and clicks the start button into the main menu.</summary>
    public static Game InMainMenu(string name = "Alice", int coins = 8000)
    {
        const string account = "player01";
        // Registering opens the activation panel, so Activate has to follow Register.
        var game = new Game().Register(account, "secret12").Activate("CODE1");
        // The stored player is edited on the server before logging in, so the login hands these
        // values to the client.
        Define.AllInfo player = Host.Server.Players[Host.Server.Accounts[account].UserCode];
        player.Name = name;
        player.PlayerOwn.playerown[HeroType.Revolver.ToString()].isLock = false;
        player.PlayerOwn.playerown[HeroType.Sniper.ToString()].isLock = false;
        player.PlayerOwn.playerown[HeroType.Bazooka.ToString()].isLock = false;
        player.GoldCoin = coins;
        // The waits are frame counts run by the shell, not seconds.
        return game.LogIn(account, "secret12").Run("click Canvas/StartBtn", "wait 10");
    }

    /// <summary>The register page filled and sent.</summary>
    public Game Register(string account, string password)
    {
        return Run("click Canvas/LandUI/PageLand/RegisterBtn",
            "type Canvas/LandUI/PageRegister/UserName " + account,
            "type Canvas/LandUI/PageRegister/Password " + password,
            "type Canvas/LandUI/PageRegister/ConfirmPassword " + password,
            "click Canvas/LandUI/PageRegister/RegisterBtn", "wait 5");
    }

    /// <summary>The activation panel that registering opens: the code typed and confirmed.</summary>
    public Game Activate(string code)
    {
        return Run("type Canvas/ActiveAccountPanel/Image/InputField " + code,
            "click Canvas/ActiveAccountPanel/Image/ButtonConfirm", "wait 5");
    }

    public Game LogIn(string account, string password)
    {
        return Run("type Canvas/LandUI/PageLand/UserName " + account,
            "type Canvas/LandUI/PageLand/Password " + password,
            "click Canvas/LandUI/PageLand/LandBtn", "wait 10");
    }
}
