// The PVE jobs from the start: the mission chosen and entered (a locked one or one without the energy refused), the
// "Pve" battle against waves of enemies and the boss, and Reward mode against AI heroes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PveTests
{
    const string Bottom = "UIRoot/MainMenuPanel(Clone)/Content/MainBottom/";
    const string Select = "UIRoot/MissionSelectPanel(Clone)/";

    /// <summary>
    /// The server-side record for this client, keyed by its OnlyCode; energy is checked on both
    /// this copy and the client's.
    /// </summary>
    static Define.AllInfo Player { get { return Host.Server.Players[CrossScene.AllInfo.OnlyCode]; } }

    /// <summary>
    /// Pass counts keyed by mission id; one win sets "100101" to 1, and a loss adds no key.
    /// </summary>
    static Dictionary<string, float> Passed { get { return Player.Statistics.index_1["Summary"].index_2["Add"].index_3; } }

    /// <summary>The menu switched to PVE and the mission panel opened.</summary>
    static Game AtMissions(Game game = null)
    {
        return (game ?? Game.InMainMenu()).Run("click UIRoot/MainMenuPanel(Clone)/Content/MainTopLeft/Btn-Pve", "click " + Bottom + "PveMode", "wait 2");
    }

    /// <summary>The first mission chosen and entered.</summary>
    static Game InPve()
    {
        // The waves and the towers' heights from known seeds.
        Random.InitState(5);
        // Both the seed and the current number are set, so XRandom restarts at the same point in
        // every test.
        Define.XRandom.RandomSeed = Define.XRandom.CurrentRandomNum = 5;
        return AtMissions().Run("click " + Select + "MainPanel/Mission/Mission0/Btn", "click " + Select + "Btn-Sure", "wait 2",
            "click " + Bottom + "PveStartButton", "wait 30");
    }

    [Fact]
    public void AnOpenMissionIsChosenAndEnteredForItsEnergy()
    {
        var game = AtMissions();
        // 20 energy with a cost of 2, so entering the mission leaves 18 on the server and the
        // client.
        Assert.Equal("20/20", Game.TextAt(Select + "MainPanel/Reward/Condition/Barrtey/Max"));
        Assert.Equal("Energy Cost2", Game.TextAt(Select + "MainPanel/Reward/Condition/Barrtey/Cost"));
        Assert.Equal("200", Game.TextAt(Select + "MainPanel/Reward/GameObject/FirstReward/Coin"));

        // The second mission waits for the first: refused, and Sure is off.
        game.Run("click " + Select + "MainPanel/Mission/Mission1/Btn");
        Assert.Contains("Toust: Level Cant Use", game.Log);
        Assert.False(Game.Find(Select + "Btn-Sure").GetComponent<UnityEngine.UI.Button>().interactable);

        game.Run("click " + Select + "MainPanel/Mission/Mission0/Btn", "click " + Select + "Btn-Sure", "wait 2");
        Assert.Equal("NHard0 Chapter1-1", Game.TextAt(Bottom + "PveMode/Text"));
        game.Run("click " + Bottom + "PveStartButton", "wait 30");
        Assert.Equal("Pve", SceneManager.GetActiveScene().name);
        Assert.Equal(18, Player.Pve.Engery);
        Assert.Equal(18, CrossScene.AllInfo.Pve.Engery);
        Assert.Equal(3, SinglePlayerMove.players.Length);
        Assert.Equal(HeroType.Revolver, SinglePlayerMove.players[0].shootBehaviour.hero.GetHero().HeroType);
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void AMissionWithoutTheEnergyOrStillLockedIsRefusedByTheServer()
    {
        var game = AtMissions().Run("click " + Select + "Btn-Sure", "wait 2");
        // Below the cost of 2, so the server refuses and the energy stays at 1; nothing is taken
        // on a refusal.
        Player.Pve.Engery = 1;
        game.Run("click " + Bottom + "PveStartButton", "wait 30");
        Assert.Contains("Toust: Level Energy Not Enough", game.Log);
        Assert.Equal("New Scene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Player.Pve.Engery);

        Player.Pve.Engery = 20;
        // The client claims a mission that is not yet open; only the server's check stops it, and
        // the 20 energy is kept.
        HeroListInfo.Instance.pveModelInfo.mission = 3;
        game.Run("click " + Bottom + "PveStartButton", "wait 30");
        Assert.Contains("Toust: Mission 100103 is locked", game.Log);
        Assert.Equal("New Scene", SceneManager.GetActiveScene().name);
        Assert.Equal(20, Player.Pve.Engery);
    }

    [Fact]
    public void InThePveBattleTheTowersShootTheWavesAndDeathBombsHurtOthers()
    {
        var game = InPve();
        EnemyManager manager = EnemyManager.Instance;
        // Up to 40 × 60 frames for tower 0 to score its first strike.
        for (int i = 0; i < 40 && !manager.strikeRecord.ContainsKey(0); i++)
        {
            game.Run("wait 60");
        }
        Assert.True(manager.strikeRecord[0] >= 1);
        Assert.True(manager.forceGiven >= 50);
        Assert.Equal(manager.forceGiven, SinglePlayerMove.players[1].currentMoveEnergy);
        // The pick-ups cross the field.
        for (int i = 0; i < 20 && Object.FindObjectOfType<MovingHeal>() == null && Object.FindObjectOfType<MovingBomb>() == null; i++)
        {
            game.Run("wait 60");
        }
        Assert.True(Object.FindObjectOfType<MovingHeal>() != null || Object.FindObjectOfType<MovingBomb>() != null);

        // A wave of ground enemies (Enemy2): the one killed blows up as a wall and hurts the ones beside it.
        List<Enemy> before = manager.enemyGroup.ToList();
        // Pushes the timed wave away, so the new wave below holds only Enemy2.
        manager.refreshTime = 1000; // no timed wave of a random kind in the same frame
        manager.SetEnemyType(1);
        manager.isRefresh = true;
        game.Run("wait 1");
        // Except leaves only the new wave; sorted by x from high to low, so wave[0] is the front
        // one and wave[1] stands beside it.
        List<Enemy> wave = manager.enemyGroup.Except(before).OrderByDescending(e => e.transform.position.x).ToList();
        Assert.All(wave, e => Assert.IsType<Enemy2>(e));
        Assert.True(wave.Count >= 3);
        // Read before the kill; the death blast takes exactly 50, so 120 hp would become 70.
        float full = wave[1].currnetHp;
        wave[0].TakeDamage(10000);
        game.Run("wait 60");
        Assert.True(wave[0].isDie);
        Assert.Equal(full - 50, wave[1].currnetHp);
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
    }

    /// <summary>The next wave is the boss's.</summary>
    static Boss BossComes(Game game)
    {
        EnemyManager manager = EnemyManager.Instance;
        // Setting bossRound to the current round makes the next refresh the boss wave.
        manager.bossRound = manager.roundNum;
        manager.isRefresh = true;
        game.Run("wait 2");
        return manager.Boss;
    }

    [Fact]
    public void TheBossComesUsesItsStatesAndItsDeathWinsTheMission()
    {
        var game = InPve();
        Boss boss = BossComes(game);
        Assert.NotNull(boss);
        var seen = new HashSet<string>();
        Animator animator = boss.GetComponent<Animator>();
        // Until it fires after a skill.
        for (int i = 0; i < 3000 && !(seen.Contains("skill_on") && animator.GetCurrentAnimatorStateInfo(0).IsName("fire")); i++)
        {
            game.Run("wait 1");
            foreach (string state in new[] { "fire", "skill_on" })
                if (animator.GetCurrentAnimatorStateInfo(0).IsName(state)) seen.Add(state);
        }
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
        Assert.Equal(2, seen.Count);
        Assert.True(boss.transform.position.x > -11f);
        // The head, shut in the skill state, takes hits again after it.
        Assert.True(boss.transform.Find("Head").GetComponent<Collider>().ColliderIsOpenSwitch());

        // Far over the boss's hp; the 60 frames give the settlement time to be logged.
        boss.TakeDamage(100000);
        game.Run("wait 60");
        Assert.Contains(game.Log, l => l.StartsWith("PVE结算 100101 WIN"));
        Assert.Equal(1f, Passed["100101"]);
        // The 150 frames give the result time to return to the menu scene.
        game.Run("wait 150");
        Assert.Equal("New Scene", SceneManager.GetActiveScene().name);
        // The next mission is open.
        AtMissions(game).Run("click " + Select + "MainPanel/Mission/Mission1/Btn");
        Assert.True(Game.Find(Select + "Btn-Sure").GetComponent<UnityEngine.UI.Button>().interactable);
    }

    /// <summary>A bullet in flight from an unselected tower (not a Bazooka rocket, which splits), if there is one.</summary>
    static Bullet TowerBullet()
    {
        return Object.FindObjectsOfType<Bullet>().FirstOrDefault(b => b.gameObject.activeInHierarchy && !(b is BazookaBullet));
    }

    [Fact]
    public void AHitOnTheBossVitalPartDoesDoubleDamage()
    {
        var game = InPve();
        Boss boss = BossComes(game);
        // Its head in the fire state, its body in the skill state; a bullet in flight in the same frame.
        Collider vital = null;
        Bullet bullet = null;
        // The bullet and the Vital collider must exist in the same frame before the bullet is
        // moved onto it.
        for (int i = 0; i < 1500 && (vital == null || bullet == null); i++)
        {
            game.Run("wait 1");
            vital = boss.GetComponentsInChildren<Collider>().FirstOrDefault(c => c.tag == "Vital");
            bullet = TowerBullet();
        }
        float hp = boss.currnetHp;
        bullet.transform.position = vital.transform.position;
        game.Run("wait 2");
        // Double the body damage: a bodyDamage of 15 takes 30 hp.
        Assert.Equal(hp - bullet.bodyDamage * 2, boss.currnetHp);
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void WhenAllThreeTowersFallTheMissionIsLostAndCanBePlayedAgain()
    {
        var game = InPve();
        BossFires(game);
        foreach (SinglePlayerMove player in SinglePlayerMove.players.ToList())
        {
            // 1000 damage to each of the three towers, so none survives.
            player.shootBehaviour.TakeDamage(1000, false, false, null, false);
        }
        game.Run("wait 60");
        Assert.Contains("全部阵亡", game.Log);
        Assert.Contains(game.Log, l => l.StartsWith("PVE结算 100101 LOSE"));
        Assert.False(Passed.ContainsKey("100101"));
        game.Run("wait 150");
        Assert.Equal("New Scene", SceneManager.GetActiveScene().name);

        // Again in the same run: the boss's bullets of the first mission went with its scene.
        AtMissions(game).Run("click " + Select + "Btn-Sure", "wait 2", "click " + Bottom + "PveStartButton", "wait 30");
        BossFires(game);
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
    }

    /// <summary>The boss comes and fires, until its bullet is gone.</summary>
    static void BossFires(Game game)
    {
        BossComes(game);
        bool fired = false;
        // Ends only when a bullet has been seen and none is left, or after 3000 frames.
        for (int i = 0; i < 3000 && !(fired && Object.FindObjectOfType<EnemyBullet>() == null); i++)
        {
            game.Run("wait 1");
            fired |= Object.FindObjectOfType<EnemyBullet>() != null;
        }
        Assert.True(fired);
    }

    [Fact]
    public void TheBossThatFiresTwiceInARowGoesBackToIdleEachTime()
    {
        var game = InPve();
        BossFires(game);
        Boss boss = EnemyManager.Instance.Boss;
        var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        // currentState and ChangeState are not public, so they are reached by name; a rename
        // breaks this test.
        System.Func<object> state = () => typeof(Boss).GetProperty("currentState", flags).GetValue(boss);
        for (int i = 0; i < 600 && !state().Equals(EnemyStateManager.EnemyBehavior.Idle); i++)
        {
            game.Run("wait 1");
        }
        // Its idle state's choice, fire, once more.
        typeof(Boss).GetMethod("ChangeState", flags).Invoke(boss, new object[] { EnemyStateManager.EnemyBehavior.Fire });
        game.Run("wait 90");
        Assert.Equal(EnemyStateManager.EnemyBehavior.Idle, state());
    }

    [Fact]
    public void ABombShotBesideTheSelectedTowerThatFellsItHandsOverToTheNext()
    {
        var game = InPve();
        ShootBehaviour first = SinglePlayerMove.players[0].shootBehaviour;
        // One hp, so the bomb's blast alone fells the selected tower.
        first.currnetHp = 1;
        Object.FindObjectOfType<MovingThingSpawn>().Spawn("MovingThing_Bomb");
        Bullet bullet = null;
        for (int i = 0; i < 300 && bullet == null; i++)
        {
            game.Run("wait 1");
            bullet = TowerBullet();
        }
        foreach (MovingBomb bomb in Object.FindObjectsOfType<MovingBomb>())
        {
            // The bombs and the bullet go onto the first tower, so the bullet sets off a bomb
            // beside it.
            bomb.transform.position = first.transform.position;
        }
        bullet.transform.position = first.transform.position;
        game.Run("wait 120");
        Assert.True(first.isDie);
        // Two of three towers left, and control has moved off the fallen one.
        Assert.Equal(2, SinglePlayerMove.survival);
        Assert.NotSame(first.moveBehaviour, GameController.Instance.leftPlayer);
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void InRewardModeKilledAiHeroesEarnGoldAndTheGambleDoublesThePotOnTheNextWin()
    {
        var game = new Game();
        // Reward is opened without the menu, so the JSON data is loaded here first.
        Singleton<JsonDateManager>.Instance.LoadInfo();
        // Seed 3 fixes the AI's heroes and the gold rolls that the bounds below allow for.
        Random.InitState(3);
        game.Run("scene Reward", "wait 150");
        var ai = (AiController)GameController.Instance.rightPlayer;
        Assert.Equal(new[] { HeroType.Bazooka, HeroType.Ninjia, HeroType.Revolver, HeroType.Sniper },
            ai.heroList.Select(h => h.hero.GetHero().HeroType).OrderBy(h => h.ToString()).ToArray());
        Assert.IsType<PlayerController>(GameController.Instance.leftPlayer);

        // The game's debug key kills the AI's hero in front; the next one comes in, the fourth death wins the round.
        for (int i = 0; i < 4; i++)
        {
            game.Run("key B", "wait 200");
        }
        RewardManager reward = RewardManager.Instance;
        Assert.Equal(4, reward.killNum);
        Assert.True(ai.heroList.All(h => h.isDie));
        int won = reward.gold;
        // Each of the 4 kills gives between 5 and 26 + 10 gold, so 20 to 144.
        Assert.InRange(won, 4 * 5, 4 * 26 + 4 * 10);
        Assert.Equal(won.ToString(), Game.TextAt("Canvas/Gold/Text"));

        // Gamble: the gold goes into the pot and the AI heroes come back.
        game.Run("click Canvas/Btn-Gamble", "wait 200");
        Assert.Equal(0, reward.gold);
        Assert.Equal(won, reward.recordDeposit);
        Assert.False(ai.shootBehaviour.isDie);
        for (int i = 0; i < 4; i++)
        {
            game.Run("key B", "wait 200");
        }
        // The doubled pot plus at least 5 for each of the 4 kills: 60 staked gives at least 140.
        Assert.True(reward.gold >= 2 * won + 4 * 5);
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void InRewardModeTheGambleCoinsCountTheGoldAndPotTextsToTheRealGoldAndPot()
    {
        var game = new Game();
        Singleton<JsonDateManager>.Instance.LoadInfo();
        Random.InitState(3);
        game.Run("scene Reward", "wait 150", "key B", "wait 200", "key B", "wait 200", "key B", "wait 200", "key B", "wait 200");
        RewardManager reward = RewardManager.Instance;
        int won = reward.gold;

        // The coins fly from the gold to the pot one by one: half way both texts are between.
        game.Run("click Canvas/Btn-Gamble", "wait 50");
        // After 50 frames some coins have moved, so the pot is between 1 and won − 1 and the two
        // texts still add up to won.
        Assert.InRange(int.Parse(Game.TextAt("Canvas/Gamble/Text")), 1, won - 1);
        Assert.Equal(won, int.Parse(Game.TextAt("Canvas/Gold/Text")) + int.Parse(Game.TextAt("Canvas/Gamble/Text")));
        game.Run("wait 150");
        Assert.Equal("0", Game.TextAt("Canvas/Gold/Text"));
        Assert.Equal(won.ToString(), Game.TextAt("Canvas/Gamble/Text"));

        // The win sends the doubled pot back to the gold; go on then stakes 10 from an empty pot.
        game.Run("key B", "wait 200", "key B", "wait 200", "key B", "wait 200", "key B", "wait 200");
        Assert.Equal(reward.gold.ToString(), Game.TextAt("Canvas/Gold/Text"));
        Assert.Equal("0", Game.TextAt("Canvas/Gamble/Text"));
        game.Run("click Canvas/Btn-GoOn", "wait 200");
        // The pot is empty after the win, so going on stakes 10.
        Assert.Equal("10", Game.TextAt("Canvas/Gamble/Text"));
    }

    [Fact]
    public void InRewardModeTheAiHeroGoesThroughItsStatesAndAimsAtThePlayer()
    {
        var game = new Game();
        Singleton<JsonDateManager>.Instance.LoadInfo();
        // Seed 2: the AI's Revolver gets the Cowboy skin; its Idle state turns to Aim at the second look (5 s).
        Random.InitState(2);
        game.Run("scene Reward", "wait 90");
        var ai = (AiController)GameController.Instance.rightPlayer;
        Assert.Contains(ai.heroList, h => h.hero.heroSkin == "Cowboy");
        // At 90 frames the AI is still off; by 300 frames it must be aiming.
        Assert.False(ai.enabled);
        game.Run("wait 210");
        Assert.Equal(PlayerState.Aim, ai.playerState);
        Assert.True(ai.shootBehaviour.aimLine.activeSelf);
        float aim = ai.shootBehaviour.aimValue;
        game.Run("wait 20");
        // The player's tower is lower: the AI aims down.
        Assert.True(ai.shootBehaviour.aimValue > aim);
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void InRewardModeGoOnStakesTenGoldThatTheNextWinGivesBack()
    {
        var game = new Game();
        Singleton<JsonDateManager>.Instance.LoadInfo();
        Random.InitState(3);
        game.Run("scene Reward", "wait 150");
        var ai = (AiController)GameController.Instance.rightPlayer;
        for (int i = 0; i < 4; i++)
        {
            game.Run("key B", "wait 200");
        }
        RewardManager reward = RewardManager.Instance;
        int won = reward.gold;

        game.Run("click Canvas/Btn-GoOn", "wait 200");
        // Going on moves 10 from the gold into the pot.
        Assert.Equal(won - 10, reward.gold);
        Assert.Equal(10, reward.recordDeposit);
        Assert.Equal("10", Game.TextAt("Canvas/Gamble/Text"));
        Assert.False(ai.shootBehaviour.isDie);
        for (int i = 0; i < 4; i++)
        {
            game.Run("key B", "wait 200");
        }
        Assert.Contains("GoOn", game.Log);
        Assert.Equal(0, reward.recordDeposit);
        // The stake of 10 comes back and each of the 4 kills adds at least 5: won − 10 + 10 + 20.
        Assert.True(reward.gold >= won + 4 * 5);
        Assert.Equal(reward.gold.ToString(), Game.TextAt("Canvas/Gold/Text"));
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
    }
}
