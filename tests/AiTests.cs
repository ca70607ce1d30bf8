// The battle against the AI (scene "networking", FightAiMove on the right tower) reached from the main menu's start
// button, its settlement (ADDHONOR) and finish panel; the 3v3 group battle; the AI's state transitions.
using System;
using System.Reflection;
using System.Threading;
using AI;
using AI.FightAI;
using Define;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AiTests
{
    const string Finish = "Canvas/UI/FinishPanel";

    /// <summary>A logged-in player in the main menu clicks the start button; left alone, the match server offers the
    /// AI match (MatchAI) and the battle loads; then the frames of the first frame (the AI starts 2 s later, InitAimManager).</summary>
    static Game InAiBattle(bool oneHero = false, string seed = null)
    {
        // Every battle starts from a logged-in main menu, so each test sees the same server
        // account and must check its gold and honor against values read before the battle.
        var game = Game.InMainMenu();
        if (seed != null)
        {
            // The seed makes the AI's random rolls repeat, so a test can depend on one particular
            // roll, such as the quick shot with seed 2 or the Blackman hero with seed 6.
            game.Run("seed " + seed);
        }
        if (oneHero)
        {
            // What GameModePanel's Mode1 (challenge) sets; its button is not interactable in this build.
            HeroListInfo.Instance.currentFightMode = FightMode.Challenge;
        }
        // A short match wait makes the server offer the AI match after 300 ms instead of waiting
        // longer for a human opponent.
        Host.Server.Match.AiWaitMilliseconds = 300;
        game.Run("click UIRoot/MainMenuPanel(Clone)/Content/MainBottom/GameStartButton");
        // The deadline and the sleep use real time, because the server's 300 ms wait runs on the
        // clock and not on engine frames. Stepping the engine lets the scene switch complete; if
        // it never does, the assert below fails after 10 seconds.
        DateTime end = DateTime.Now.AddSeconds(10);
        while (SceneManager.GetActiveScene().name != "networking" && DateTime.Now < end)
        {
            Engine.Step();
            Thread.Sleep(2);
        }
        Assert.Equal("networking", SceneManager.GetActiveScene().name);
        // Two frames let the battle scene finish its first frame. From here, the AI manager stays
        // stopped for about 97 more frames (see the idle test).
        return game.Run("wait 2");
    }

    /// <summary>
    /// The cast assumes the right tower is the AI. If another mover is there, this throws
    /// InvalidCastException.
    /// </summary>
    static FightAiMove Ai { get { return (FightAiMove)GameController.Instance.rightPlayer; } }

    static AIStateBase StateBase
    {
        get
        {
            // The state is read through reflection from a private field. If that field is renamed,
            // GetField returns null and the next line throws NullReferenceException.
            FieldInfo f = typeof(FightAIManager).GetField("currentAiStateBase", BindingFlags.Instance | BindingFlags.NonPublic);
            return (AIStateBase)f.GetValue(Ai.aiStateManager);
        }
    }

    /// <summary>The AI's state, null while its manager is stopped.</summary>
    static AIState? State { get { return StateBase == null ? (AIState?)null : StateBase.CurrentAiState; } }

    /// <summary>Runs frames until the condition holds, at most the frames given.</summary>
    static bool Until(Game game, Func<bool> done, int frames)
    {
        // The condition is checked before each frame, and once more on return, so a condition that
        // first holds after the last allowed frame still passes. A condition that already holds
        // runs no frames.
        for (int i = 0; i < frames && !done(); i++) game.Run("wait 1");
        return done();
    }

    /// <summary>
    /// int.Parse throws if the label is empty or not a plain integer, which fails the test.
    /// </summary>
    static int Number(string path) { return int.Parse(Game.TextAt(path)); }

    [Fact]
    public void TheStartButtonOpensTheAiBattleTheAiFightsAndBeatingItsThreeHeroesPaysCoinsAndFame()
    {
        Game game = InAiBattle();
        Assert.Equal(FightMode.Group, GameController.Instance.fightMode);
        Assert.Equal(3, Ai.heroList.Count);
        Assert.Equal(Ai.heroList[0].hero.GetHero().HeroType.ToString(), AiMatching.Instance.AiHerotypeArray[0]);
        bool aimed = false;
        // The compound assignment binds looser than the `||`, so `aimed` becomes true once Aim or
        // MoveAim has been seen. The whole condition then holds only when Fire comes after an aim,
        // not when Fire comes first.
        Assert.True(Until(game, () => (aimed |= State == AIState.Aim || State == AIState.MoveAim) && State == AIState.Fire, 1500));
        // The shot leaves the gun as the fire animation plays (ShootBullet).
        Assert.True(Until(game, () => Ai.shootBehaviour.currentBulletNum < Ai.shootBehaviour.bulletCapacity, 50));

        string code = CrossScene.AllInfo.OnlyCode;
        int honor = Host.Server.Players[code].Honor;
        for (int i = 0; i < 3; i++)
        {
            // Each "key B" fells the AI's current hero, and the 150 frames let the next one take
            // its place. After three of these, all three of its heroes are dead.
            game.Run("key B", "wait 150");
        }
        Assert.True(Ai.isDeadAll);
        Assert.True(Game.Find(Finish).activeSelf);
        Assert.Equal("胜利", Game.TextAt(Finish + "/Result"));
        int coins = Number(Finish + "/Coin");
        int fame = Number(Finish + "/Fame");
        // Index 0 of Fames is the fame for a win and index 1 the fame for a loss (see the
        // group-battle loss test). Here both arguments are the player's own honor.
        Assert.Equal(GGInfo.Fames(CrossScene.AllInfo.Honor, CrossScene.AllInfo.Honor)[0], fame);
        // The account holds 8000 gold before the battle, so the server's total must grow by
        // exactly the coins the panel shows.
        Assert.Equal(8000 + coins, Host.Server.Players[code].GoldCoin);
        Assert.Equal(honor + fame, Host.Server.Players[code].Honor);

        // The finish button leaves for "New Scene". The gold carried across scenes must match the
        // server's total.
        game.Run("click " + Finish + "/Button", "wait 10");
        Assert.Equal("New Scene", SceneManager.GetActiveScene().name);
        Assert.Equal(8000 + coins, CrossScene.AllInfo.GoldCoin);
    }

    [Fact]
    public void InTheGroupBattleThePlayerSwitchesHeroesADeadOneIsReplacedAndTheLastDeathEndsIt()
    {
        Game game = InAiBattle();
        MoveBehaviour me = GameController.Instance.leftPlayer;
        // The 60 frames let the first hero settle before the second switch button (heroList[1]) is
        // clicked.
        game.Run("wait 60", "click Canvas/UI/LeftSwitchBtn/SwitchChildBtn2", "wait 20");
        Assert.Same(me.heroList[1], me.shootBehaviour);
        Assert.True(me.heroList[1].gameObject.activeSelf);
        Assert.False(me.heroList[0].gameObject.activeSelf);

        string code = CrossScene.AllInfo.OnlyCode;
        int honor = Host.Server.Players[code].Honor;
        // 10000 damage fells the hero outright, and the switch button's Die mark is shown at once
        // at full scale.
        me.shootBehaviour.TakeDamage(10000, false, false);
        Assert.Equal(Vector3.one, Game.Find("Canvas/UI/LeftSwitchBtn/SwitchChildBtn2/Die").transform.localScale);
        game.Run("wait 120");
        // With heroList[1] dead, the hand-over skips ahead to heroList[2].
        Assert.Same(me.heroList[2], me.shootBehaviour);
        Assert.True(me.heroList[2].gameObject.activeSelf);
        Assert.Null(Game.Find(Finish));

        me.shootBehaviour.TakeDamage(10000, false, false);
        game.Run("wait 120");
        // After heroList[2] falls, the hand-over wraps back to heroList[0], the only one still
        // alive.
        Assert.Same(me.heroList[0], me.shootBehaviour);
        Assert.Null(Game.Find(Finish));
        me.shootBehaviour.TakeDamage(10000, false, false);
        game.Run("wait 10");
        Assert.True(me.isDeadAll);
        Assert.Equal("失败", Game.TextAt(Finish + "/Result"));
        int fame = Number(Finish + "/Fame");
        Assert.Equal(GGInfo.Fames(CrossScene.AllInfo.Honor, CrossScene.AllInfo.Honor)[1], fame);
        // The honor change reaches the server some frames later, so it is polled. A loss adds no
        // coins, so gold stays at 8000.
        Assert.True(Until(game, () => Host.Server.Players[code].Honor == honor + fame, 100));
        Assert.Equal(8000, Host.Server.Players[code].GoldCoin);
    }

    [Fact]
    public void InTheOneHeroBattleEachDeathIsARoundAndTheSecondWinSettles()
    {
        Game game = InAiBattle(true);
        Assert.Equal(1, Ai.heroList.Count);

        // In the one-hero mode, felling the AI's only hero ends a round, not the battle. The
        // manager stops, and the player's win count rises to 1 with no finish panel.
        game.Run("wait 150", "key B");
        Assert.Null(State);
        Assert.Equal(1, ResultManager.Instance.LeftWinCount);
        Assert.Null(Game.Find(Finish));
        // Fireworks, the black transition, both heroes back at full health and the AI again from Idle.
        Assert.True(Until(game, () => !Ai.shootBehaviour.isDie && State == AIState.Idle, 600));
        Assert.Equal(Ai.shootBehaviour.hp, Ai.shootBehaviour.currnetHp);

        string code = CrossScene.AllInfo.OnlyCode;
        // The 60 frames give the AI's revived hero time before the second "key B". That second win
        // reaches the two rounds that settle the battle.
        game.Run("wait 60", "key B", "wait 10");
        Assert.Equal(2, ResultManager.Instance.LeftWinCount);
        Assert.Equal("胜利", Game.TextAt(Finish + "/Result"));
        // This settlement sends the coins with no fame (ADDHONOR's fame 0), though its panel shows some.
        int coins = Number(Finish + "/Coin");
        Assert.True(Until(game, () => Host.Server.Players[code].GoldCoin == 8000 + coins, 100));
        // Honor stays 0, because this settlement sends fame 0.
        Assert.Equal(0, Host.Server.Players[code].Honor);
    }

    [Fact]
    public void TheAiStartsIdleTwoSecondsInAimsFiresAndTheShotsEndBringsItBackToIdle()
    {
        Game game = InAiBattle();
        // After 2 + 95 frames the manager is still stopped; it enters Idle within the next 5.
        game.Run("wait 95");
        Assert.Null(State);
        game.Run("wait 5");
        Assert.Equal(AIState.Idle, State);
        Assert.True(Until(game, () => State == AIState.Aim || State == AIState.MoveAim, 100));
        Assert.True(Until(game, () => State == AIState.Fire, 300));
        // Leaving bullets in the magazine keeps the end of the shot from leading to Reload, so the
        // AI returns to Idle. Its slider is reset to DEFAULT.
        Ai.shootBehaviour.currentBulletNum = 5;
        Assert.True(Until(game, () => State != AIState.Fire, 100));
        Assert.Equal(AIState.Idle, State);
        Assert.Equal((int)SHOOTSTATE.DEFAULT, Ai.shootBehaviour.slider);
    }

    [Fact]
    public void WhenTheRollOnItsFirstAimSaysFireTheAiFiresAtOnce()
    {
        // With seed 2 the roll on entering aim chooses the quick shot: the fire comes within 0.3 s, not after the aim time.
        Game game = InAiBattle(seed: "2");
        Assert.True(Until(game, () => State == AIState.Aim || State == AIState.MoveAim, 300));
        // Twenty frames is far shorter than the usual aim time, so a Fire this soon shows the
        // quick-shot roll was taken.
        Assert.True(Until(game, () => State == AIState.Fire, 20));
    }

    [Fact]
    public void AHitSendsTheAimingAiToHitAndTheHitsEndBackToIdle()
    {
        Game game = InAiBattle();
        Assert.True(Until(game, () => State == AIState.Aim || State == AIState.MoveAim, 300));
        // A 1-damage hit with the second argument true moves the aiming AI into Hit at once. It
        // also resets the slider.
        Ai.shootBehaviour.TakeDamage(1, true, false);
        Assert.Equal(AIState.Hit, State);
        Assert.Equal((int)SHOOTSTATE.DEFAULT, Ai.shootBehaviour.slider);
        Assert.True(Until(game, () => State != AIState.Hit, 60));
        Assert.Equal(AIState.Idle, State);
    }

    [Fact]
    public void TheLastBulletFiredSendsTheAiToReloadAndTheFullMagazineBackToIdle()
    {
        Game game = InAiBattle();
        Assert.True(Until(game, () => State == AIState.Aim || State == AIState.MoveAim, 300));
        // One bullet left means the next shot empties the magazine, which sends the AI to Reload
        // instead of Idle.
        Ai.shootBehaviour.currentBulletNum = 1;
        Assert.True(Until(game, () => State == AIState.Reload, 300));
        Assert.Equal(0, Ai.shootBehaviour.currentBulletNum);
        Assert.True(Until(game, () => State != AIState.Reload, 200));
        Assert.Equal(AIState.Idle, State);
        Assert.Equal(Ai.shootBehaviour.bulletCapacity, Ai.shootBehaviour.currentBulletNum);
    }

    [Fact]
    public void OnlyTheStatesListedAreTakenButDeathIsTakenFromAnyAndStopsTheAiTillTheNextHero()
    {
        Game game = InAiBattle();
        Assert.True(Until(game, () => State == AIState.Fire, 400));
        // Transitions not listed for Fire are refused with false, and the state is left as it was.
        Assert.False(Ai.aiStateManager.Transition(AIState.Aim, TransitionState.Action));
        Assert.False(Ai.aiStateManager.Transition(AIState.MoveAim, TransitionState.Action));
        Assert.Equal(AIState.Fire, State);

        ShootBehaviour first = Ai.shootBehaviour;
        // Felling the current hero stops the manager, so State reads null. While stopped, even
        // Idle is refused.
        game.Run("key B");
        Assert.Null(State);
        Assert.False(Ai.aiStateManager.Transition(AIState.Idle, TransitionState.Action));
        game.Run("wait 90");
        Assert.Null(State);
        Assert.True(Until(game, () => State == AIState.Idle, 60));
        // Idle returns only after the next hero has taken over, so the AI's shooter is a different
        // object.
        Assert.NotSame(first, Ai.shootBehaviour);
    }

    [Fact]
    public void WhenBothSidesHeroesFallWithinTheHandOverBothHandOverAndTheLastDeathEndsTheBattle()
    {
        Game game = InAiBattle();
        MoveBehaviour me = GameController.Instance.leftPlayer;
        game.Run("wait 60");
        // The player's hero falls first. Thirty frames later the AI's hero falls while the
        // player's next hero is not yet in.
        me.shootBehaviour.TakeDamage(10000, false, false);
        // The AI's hero falls while the player's next hero is not yet in (and has no Dialog yet).
        game.Run("wait 30", "key B", "wait 150");
        // No exception in the log shows that the overlapping hand-overs did not throw.
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
        Assert.Same(me.heroList[1], me.shootBehaviour);
        Assert.True(me.heroList[1].gameObject.activeSelf);
        Assert.Same(Ai.heroList[1], Ai.shootBehaviour);
        Assert.True(Ai.heroList[1].gameObject.activeSelf);

        game.Run("key B", "wait 150", "key B", "wait 10");
        Assert.Equal("胜利", Game.TextAt(Finish + "/Result"));
    }

    [Fact]
    public void AnAiBlackmanChargesAndFiresItsShot()
    {
        Game game = InAiBattle(seed: "6");
        Assert.Equal("Blackman", AiMatching.Instance.AiHerotypeArray[0]);
        // Seed 6 makes the AI's first hero a Blackman. A drop below bulletCapacity shows that its
        // charged shot left the gun.
        Assert.True(Until(game, () => Ai.shootBehaviour.currentBulletNum < Ai.shootBehaviour.bulletCapacity, 1500));
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
    }
}
