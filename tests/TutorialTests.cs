// The tutorial (scene NoviceGuide) run from naming to the main menu through the UI, its step order, and the
// server's INIT_USER that ends it.
using System.Collections.Generic;
using System.Globalization;
using Define;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test, so texts holds only the lines seen by that test.
/// </summary>
public class TutorialTests
{
    const string Next = "click Canvas/ViceCanvas/Btn-StartStep/Text/Button";
    const string GotIt = "click Canvas/ViceCanvas/Btn-DownTips/Button";
    const string Move = "press Canvas/UI/LeftButtonGroup/Move ";

    readonly List<string> texts = new List<string>();

    /// <summary>
    /// Read anew on each use from the running NoviceGuideController.
    /// </summary>
    static NoviceGuideController.NoviceStep Step { get { return NoviceGuideController.Instance.CurrentStep; } }

    /// <summary>A new guest, logged in and named through the UI: the tutorial loads.</summary>
    static Game Named()
    {
        return new Game().Run("click Canvas/LandUI/PageLand/QuickStartBtn", "wait 5",
            "click Canvas/LandUI/PageQuickLand/LandBtn", "wait 10",
            "type Canvas/RenamePanel/Image/InputField Alice",
            "click Canvas/RenamePanel/Image/ButtonConfirm", "wait 10");
    }

    /// <summary>Runs the commands, noting each new text of the instructor's panel.</summary>
    Game Run(Game game, params string[] commands)
    {
        // After every command the panel's text is read. It is noted only when it differs from the
        // last one, so a line shown across many commands appears once, and commands with no panel
        // are skipped.
        foreach (string c in commands)
        {
            game.Run(c);
            GameObject panel = Game.Find("Canvas/ViceCanvas/Btn-StartStep/Text");
            if (panel == null) continue;
            string text = panel.GetComponent<Text>().text;
            if (texts.Count == 0 || texts[texts.Count - 1] != text) texts.Add(text);
        }
        return game;
    }

    /// <summary>A shot as the player aims it: a touch on the field dragged up or down towards the enemy's head or body.</summary>
    void Shoot(Game game, bool head)
    {
        ShootBehaviour me = GameController.Instance.leftPlayer.shootBehaviour;
        ShootBehaviour enemy = GameController.Instance.rightPlayer.shootBehaviour;
        Vector3 target = head ? enemy.headSpine.position : enemy.bodySpine.position;
        Vector3 from = me.firePoint.position;
        float drag = 450f * (target.y - from.y) / Mathf.Abs(target.x - from.x);
        // Sent through Run, so the panel's text after a shot is noted too.
        Run(game, "press Canvas/UI/LeftPlayerOperation 10 0 " + drag.ToString(CultureInfo.InvariantCulture), "wait 30");
    }

    void ShootUntilTheStepEnds(Game game, bool head)
    {
        // Stops on the first of three conditions: the step changes, isEnable leaves 0, or 40 shots
        // have been fired.
        NoviceGuideController.NoviceStep step = Step;
        for (int i = 0; i < 40 && Step == step && NoviceGuideController.Instance.isEnable == 0; i++)
        {
            Shoot(game, head);
        }
    }

    [Fact]
    public void TheTutorialRunsFromNamingToTheMainMenu()
    {
        Game game = Named();
        Assert.Equal("NoviceGuide", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The player's id, read now so the server's stored record can be looked up at the end.
        string code = CrossScene.AllInfo.OnlyCode;

        Run(game, Next, "wait 110", Next, Next);
        Assert.Equal(NoviceGuideController.NoviceStep.Move, Step);
        Run(game, Move + "70", Move + "130", "wait 100", Move + "130");
        Run(game, Next, Next, Next);
        Assert.Equal(NoviceGuideController.NoviceStep.Fire1, Step);
        // Fire1 takes plain presses with no drag value.
        for (int i = 0; i < 6; i++) Run(game, "press Canvas/UI/LeftPlayerOperation 20", "wait 30");
        Run(game, GotIt, "wait 150", Next, "wait 5", GotIt, "wait 5", Next);
        Assert.Equal(NoviceGuideController.NoviceStep.Fire2, Step);
        ShootUntilTheStepEnds(game, false);
        Run(game, Next, Next, Next, "wait 5");
        Assert.Equal(NoviceGuideController.NoviceStep.Fire3, Step);
        ShootUntilTheStepEnds(game, true);
        Run(game, GotIt, "wait 5", Next, Next, Next, "wait 5");
        Assert.Equal(NoviceGuideController.NoviceStep.ExChangeHero, Step);
        Run(game, "click Canvas/UI/LeftSwitchBtn/Hero1", "wait 30", Next, Next, "wait 5");
        // After the switch the left hero is Ninjia.
        Assert.Equal(HeroType.Ninjia, GameController.Instance.leftPlayer.shootBehaviour.hero.GetHero().HeroType);
        Assert.Equal(NoviceGuideController.NoviceStep.Skill, Step);
        Run(game, "click Canvas/UI/LeftButtonGroup/Skill", "wait 350", Move + "10", "wait 50",
            "click Canvas/UI/LeftButtonGroup/Skill", "wait 100");
        Run(game, Next, "wait 5", Next, "wait 5", Next, "wait 5", Next, "wait 5", GotIt, "wait 5", GotIt, "wait 200");
        Assert.Equal(NoviceGuideController.NoviceStep.Buff, Step);
        Run(game, Next, "wait 5", "click Canvas/UI/LeftButtonGroup/Wrath", "wait 30");
        // The wrath button's text reads 2 after the buff is taken.
        Assert.Equal("2", Game.Find("Canvas/UI/LeftButtonGroup/Wrath/Text").GetComponent<Text>().text);
        ShootUntilTheStepEnds(game, false);
        Assert.True(GameController.Instance.rightPlayer.shootBehaviour.isDie);
        Run(game, Next, "wait 20");

        // The instructor's full script, in order and each line once.
        Assert.Equal(new[]
        {
            "Start", "Your tower can rise and sink.", "Hold the move button to ride to the top and the bottom.",
            "Well moved! Moving costs energy; standing still refills it.", "Now shoot.", "Touch the field and let go to fire.",
            "Good shooting! An empty gun reloads by itself.", "Aim at the enemy and hit him three times.",
            "Three hits! Now aim for the head.", "A shot to the head does more harm.", "Hit the enemy in the head.",
            "Headshot! Hits earn you gold in battle.", "You lead three heroes.", "Tap the second hero to switch.",
            "Every hero has a skill.", "Tap the skill button to cast it.", "A skill costs energy: watch the bar.",
            "This bar is your energy.", "Energy moves your tower, switches heroes and casts skills.", "Now fight! Beat the enemy.",
            "You won! Take the attack buff with the wrath button.", "You have learned it all. Good luck!"
        }, texts);
        // The server's record: three heroes unlocked, Ninjia still locked, 8000 gold, box 3
        // GENERAL and newbox 3. CrossScene shows the same unlocks and gold.
        AllInfo stored = Host.Server.Players[code];
        foreach (HeroType hero in new[] { HeroType.Revolver, HeroType.Sniper, HeroType.Bazooka })
        {
            Assert.False(stored.PlayerOwn.playerown[hero.ToString()].isLock);
            Assert.False(CrossScene.AllInfo.PlayerOwn.playerown[hero.ToString()].isLock);
        }
        Assert.True(stored.PlayerOwn.playerown[HeroType.Ninjia.ToString()].isLock);
        Assert.Equal(8000, stored.GoldCoin);
        Assert.Equal(8000, CrossScene.AllInfo.GoldCoin);
        Assert.Equal(BoxQuality.GENERAL, stored.box.blist[3].quality);
        Assert.Equal(3, stored.newbox);
        Assert.Equal("New Scene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheMoveStepWaitsForTheTowerToReachTheTopAndTheBottom()
    {
        // Waiting and firing between the move presses does not finish the Move step; only reaching
        // the top and the bottom does.
        Game game = Run(Named(), Next, "wait 110", Next, Next, "wait 200", "press Canvas/UI/LeftPlayerOperation 20", "wait 30", Move + "70");
        Assert.Equal(NoviceGuideController.NoviceStep.Move, Step);
        Assert.Equal("Hold the move button to ride to the top and the bottom.", texts[texts.Count - 1]);
        Run(game, Move + "130", "wait 100", Move + "130");
        Assert.Equal("Well moved! Moving costs energy; standing still refills it.", texts[texts.Count - 1]);
        Run(game, Next);
        Assert.Equal(NoviceGuideController.NoviceStep.Fire1, Step);
    }

    [Fact]
    public void InitUserIsRefusedForAPlayerAlreadyInitialised()
    {
        Named();
        string code = CrossScene.AllInfo.OnlyCode;
        // Only named, the tutorial unplayed: the first INIT_USER is accepted and grants 8000, the
        // second is refused, and the gold stays 8000.
        Assert.Equal(ResponseCode.GAMECONTROL_RESPONSE_INIT_USER, InitUser(code));
        Assert.Equal(ResponseCode.GAMECONTROL_RESPONSE_INIT_USER_NOT_NEW_PLAYER, InitUser(code));
        Assert.Equal(8000, Host.Server.Players[code].GoldCoin);
    }

    /// <summary>CONTROL INIT_USER sent as NoviceGuideController.NoviceEnd sends it; the answer's code.</summary>
    static ResponseCode InitUser(string code)
    {
        // Serializes the request with DataZip into Request.bys, posts it as JSON in the CONTROL
        // form field, and polls up to 500 × 10 ms = 5 s before reading the Response code.
        var control = new GameControl();
        control.state = ControlState.INIT_USER;
        control.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        control.winer = code;
        var request = new Request();
        request.bys = DataZip.Serialize(control);
        var form = new WWWForm();
        form.AddField("CONTROL", JsonUtility.ToJson(request));
        var www = new WWW(UploadData.Server, form);
        for (int i = 0; i < 500 && !www.isDone; i++) System.Threading.Thread.Sleep(10);
        return DataZip.DeSerialize<Response>(www.bytes).Code;
    }
}
