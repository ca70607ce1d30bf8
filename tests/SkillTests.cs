// The heroes' skills in the local duel (J27), cast by the skill keys (L left, UpArrow right) for energy and a
// cooldown; the heroes come from a seeded Random (GameController.CombatSceneStartGame draws them), one duel a seed.
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class SkillTests
{
    // Seeds that give the left (and right) heroes of GameController.CombatSceneStartGame in the single duel.
    const int RevolverVsFiremagic = 11, SniperVsFiremagic = 1, BazookaVsSniper = 22, NinjiaVsRevolver = 19,
        FiremagicVsRevolver = 9, QigongVsPolice = 6, ClownVsBlackman = 3, BowmanVsClown = 27, BlackmanVsBowman = 0,
        PoliceVsQigong = 4;

    static Game Duel(int seed)
    {
        var game = new Game();
        Singleton<JsonDateManager>.Instance.LoadInfo();
        HeroListInfo.Instance.standAloneFightMode = FightMode.Single;
        Random.InitState(seed);
        return game.Run("scene daytime_nobody", "wait 120");
    }

    static MoveBehaviour Left { get { return GameController.Instance.leftPlayer; } }

    static MoveBehaviour Right { get { return GameController.Instance.rightPlayer; } }

    /// <summary>A shot as a player aims it: a touch on the side's field dragged towards the enemy's body or head.</summary>
    static string Shot(bool left, bool head = false)
    {
        ShootBehaviour me = (left ? Left : Right).shootBehaviour;
        ShootBehaviour enemy = (left ? Right : Left).shootBehaviour;
        Vector3 target = head ? enemy.headSpine.position : enemy.bodySpine.position;
        Vector3 from = me.firePoint.position;
        float drag = 450f * (target.y - from.y) / Mathf.Abs(target.x - from.x);
        return "press Canvas/UI/" + (left ? "Left" : "Right") + "PlayerOperation 10 0 " + drag.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>The skill button clicked: energy spent and the cooldown running on the button.</summary>
    static void Cast(Game game, bool left = true)
    {
        MoveBehaviour me = left ? Left : Right;
        int energy = me.currentMoveEnergy;
        game.Run("click Canvas/UI/" + (left ? "Left" : "Right") + "ButtonGroup/Skill");
        Assert.Equal(energy - me.shootBehaviour.heroSkill.skillInfo.consume, me.currentMoveEnergy);
        Assert.True(me.skillButton.cDActive);
    }

    [Fact]
    public void WithoutEnoughEnergyTheSkillIsRefused()
    {
        var game = Duel(RevolverVsFiremagic).Run("hold Canvas/UI/LeftButtonGroup/Move 200");
        Assert.True(Left.currentMoveEnergy < 3);
        Assert.False(Left.shootBehaviour.IsTriggerSkill());
        game.Run("click Canvas/UI/LeftButtonGroup/Skill", "wait 2");
        Assert.False(Left.skillButton.cDActive);
        Assert.Equal(0, Left.shootBehaviour.heroSkill.isTrigger);
    }

    [Fact]
    public void RevolverLocksTheEnemyAndWinsTheHpTrade()
    {
        var game = Duel(RevolverVsFiremagic);
        Cast(game);
        game.Run("wait 2");
        Assert.NotNull(Game.Find("Canvas/UI/RightButtonGroup/Move/LockPos/cowboy_lock(Clone)"));
        Assert.Equal(0, Right.operation.move);
        game.Run("wait 30", Shot(true), "wait 50");
        Assert.Equal(80f, Right.shootBehaviour.currnetHp);
        // After param1 (2 s) the lock ends; the side that lost more HP pays param3 (1) energy to the other.
        int right = Right.currentMoveEnergy;
        for (int i = 0; i < 100 && Left.shootBehaviour.heroSkill.isTrigger != 0; i++) game.Run("wait 1");
        Assert.Null(Game.Find("Canvas/UI/RightButtonGroup/Move/LockPos/cowboy_lock(Clone)"));
        Assert.Equal(8, Left.currentMoveEnergy);
        Assert.Equal(right - 1, Right.currentMoveEnergy);
    }
}
