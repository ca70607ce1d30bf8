// The local duel in scene "daytime_nobody", driven by the game's own input: the move button held, the aim keys
// pressed and released, the debug kill key; the heroes come from a seeded Random so that each test knows its pair.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests
{
    /// <summary>The duel loaded as GameModePanel's offline buttons load it, heroes from the seed, past the 2 s ready time.</summary>
    static Game Duel(int seed, FightMode mode)
    {
        var game = new Game();
        // The JSON data is loaded, and the mode and Random seed are set, before the scene load,
        // because the scene picks the heroes from them.
        Singleton<JsonDateManager>.Instance.LoadInfo();
        HeroListInfo.Instance.standAloneFightMode = mode;
        Random.InitState(seed);
        // 120 frames carry the duel past its ready time, so the towers take input.
        return game.Run("scene daytime_nobody", "wait 120");
    }

    static PlayerShoot Left { get { return (PlayerShoot)GameController.Instance.leftPlayer.shootBehaviour; } }

    static ShootBehaviour Right { get { return GameController.Instance.rightPlayer.shootBehaviour; } }

    static string Text(string path) { return Game.Find(path).GetComponent<Text>().text; }

    [Fact]
    public void TheDuelBootsWithTwoTowersAndTheirHeroes()
    {
        // Seed 11 gives Revolver on the left and Firemagic on the right, with the towers at x 12
        // and -12.
        var game = Duel(11, FightMode.Single);
        Assert.Equal("daytime_nobody", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(HeroType.Revolver, Left.hero.GetHero().HeroType);
        Assert.Equal(HeroType.Firemagic, Right.hero.GetHero().HeroType);
        Assert.Equal(12f, GameController.Instance.leftPlayer.transform.position.x);
        Assert.Equal(-12f, GameController.Instance.rightPlayer.transform.position.x);
        Assert.Equal("100/100", Text("Canvas/UI/LeftHp/HpRatio"));
        Assert.True(GameController.Instance.leftPlayer.shootBehaviourEnabled);
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void TheMoveButtonSlidesTheTowerOnEnergyThatComesBack()
    {
        var game = Duel(11, FightMode.Single);
        MoveBehaviour left = GameController.Instance.leftPlayer;
        float y = left.transform.position.y;
        // Holding Move for 40 frames must change the tower's height while keeping it within 0.5 of
        // minHeigh and maxHeigh.
        game.Run("hold Canvas/UI/LeftButtonGroup/Move 40");
        Assert.NotEqual(y, left.transform.position.y);
        Assert.InRange(left.transform.position.y, left.minHeigh - 0.5f, left.maxHeigh + 0.5f);
        int spent = left.currentMoveEnergy;
        Assert.True(spent < 10);
        // currentMoveEnergy is what remains of 10. Each used unit is shown as a left indicator
        // whose on object is scaled to zero, so 7 remaining means 3 hidden; 600 frames refill it
        // to 10.
        Assert.Equal(10 - spent, Singleton<TalouEnergyManager>.Instance.leftList.Count(e => e.on.transform.localScale == Vector3.zero));
        game.Run("wait 600");
        Assert.Equal(10, left.currentMoveEnergy);
    }

    [Fact]
    public void AHeadshotTakesMoreThanABodyHit()
    {
        // Revolver (body 20, head x2) against Firemagic: aimed a little up, the bullet takes the head.
        Duel(11, FightMode.Single).Run("key J 10", "wait 80");
        // Worked numbers: Firemagic starts at 100, and the head hit takes 20 x 2 = 40, leaving 60;
        // the shot uses one bullet.
        Assert.Equal(60f, Right.currnetHp);
        Assert.Equal("60/100", Text("Canvas/UI/RightHp/HpRatio"));
        Assert.Equal(Left.bulletCapacity - 1, Left.currentBulletNum);

        // Revolver against Ninjia, lower: the same aim takes the body.
        Duel(18, FightMode.Single).Run("key J 10", "wait 80");
        // Ninjia starts at 90, so a 20-point body hit leaves 70/90.
        Assert.Equal(70f, Right.currnetHp);
        Assert.Equal("70/90", Text("Canvas/UI/RightHp/HpRatio"));
    }

    [Fact]
    public void ABulletAimedDownHitsTheGround()
    {
        // Holding K for 150 frames aims low enough that the bullet strikes the ground. The right
        // hero stays at 100, and the bullet skin's ScreenHit clone appears under Ground.
        Duel(11, FightMode.Single).Run("key K 150", "wait 80");
        Assert.Equal(100f, Right.currnetHp);
        Assert.NotNull(GameObject.Find("Ground").transform.Find(Left.bulletSkin.ScreenHit + "(Clone)"));
    }

    [Fact]
    public void WhenTheOneHeroDiesTheOtherSideWinsAndANewDuelLoads()
    {
        // In Challenge mode one death ends the duel: the winning tower gets a WinnerIcon clone,
        // and 200 frames later a new duel replaces the towers with full health.
        var game = Duel(11, FightMode.Challenge).Run("key B", "wait 60");
        Assert.Equal("0/100", Text("Canvas/UI/RightHp/HpRatio"));
        MoveBehaviour winner = GameController.Instance.leftPlayer;
        Assert.NotNull(winner.transform.Find("WinnerIcon(Clone)"));
        game.Run("wait 200");
        Assert.NotSame(winner, GameController.Instance.leftPlayer);
        Assert.Equal(Right.hp + "/" + Right.hp, Text("Canvas/UI/RightHp/HpRatio"));
    }

    [Fact]
    public void InTheGroupDuelTheNextHeroComesInAndTheLastDeathEndsTheMatch()
    {
        var game = Duel(11, FightMode.Group);
        MoveBehaviour right = GameController.Instance.rightPlayer;
        // In Group mode, the first death brings in heroList[1] within 150 frames. The third death
        // ends the match, logs the all-dead message and marks the winner; 120 frames later a new
        // duel loads with live heroes.
        game.Run("key B", "wait 150");
        Assert.True(right.heroList[0].isDie);
        Assert.Same(right.heroList[1], right.shootBehaviour);
        Assert.True(right.shootBehaviour.gameObject.activeSelf);
        game.Run("key B", "wait 150", "key B", "wait 30");
        Assert.True(right.heroList.All(h => h.isDie));
        Assert.Contains("全部阵亡", game.Log);
        Assert.NotNull(GameController.Instance.leftPlayer.transform.Find("WinnerIcon(Clone)"));
        game.Run("wait 120");
        Assert.NotSame(right, GameController.Instance.rightPlayer);
        Assert.False(GameController.Instance.rightPlayer.shootBehaviour.isDie);
    }
}
