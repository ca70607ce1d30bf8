// Talents in battle and the battle's gold (J28), tower buffs and the buff engine (J29).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TalentTests
{
    static PlayerShoot Left { get { return (PlayerShoot)GameController.Instance.leftPlayer.shootBehaviour; } }

    static ShootBehaviour Right { get { return GameController.Instance.rightPlayer.shootBehaviour; } }

    /// <summary>The talents socketed on every hero's main page as the hero page's talent panel leaves them.</summary>
    static void Equip(params string[] talents)
    {
        foreach (Define.RoleInfo role in CrossScene.PlayerOwn.Values)
        {
            role.MainTPage.isActive = true;
            for (int i = 0; i < talents.Length; i++)
            {
                string[] id = talents[i].Split('_');
                role.MainTPage.Sockets[i] = new Define.TalentSocket { ID = id[0], isLock = false };
                role.TalentList[id[0]] = new Define.TalentX { Level = int.Parse(id[1]) };
            }
        }
    }

    const string Next = "click Canvas/ViceCanvas/Btn-StartStep/Text/Button";
    const string GotIt = "click Canvas/ViceCanvas/Btn-DownTips/Button";
    const string Move = "press Canvas/UI/LeftButtonGroup/Move ";
    const string Coins = "Canvas/ViceCanvas/FightCoin/CoinPanel/";

    /// <summary>A shot as the player aims it: the field touched and dragged towards the enemy's head or body.</summary>
    static void Shoot(Game game, bool head)
    {
        ShootBehaviour me = GameController.Instance.leftPlayer.shootBehaviour;
        Vector3 target = head ? Right.headSpine.position : Right.bodySpine.position;
        Vector3 from = me.firePoint.position;
        float drag = 450f * (target.y - from.y) / Mathf.Abs(target.x - from.x);
        game.Run("press Canvas/UI/LeftPlayerOperation 10 0 " + drag.ToString(System.Globalization.CultureInfo.InvariantCulture), "wait 30");
    }

    /// <summary>A new player's tutorial, played through the UI up to its headshot step (the one that counts gold).</summary>
    static Game TutorialAtTheHeadshotStep()
    {
        var game = new Game().Run("click Canvas/LandUI/PageLand/QuickStartBtn", "wait 5",
            "click Canvas/LandUI/PageQuickLand/LandBtn", "wait 10",
            "type Canvas/RenamePanel/Image/InputField Alice",
            "click Canvas/RenamePanel/Image/ButtonConfirm", "wait 10");
        game.Run(Next, "wait 110", Next, Next, Move + "70", Move + "130", "wait 100", Move + "130", Next, Next, Next);
        for (int i = 0; i < 6; i++) game.Run("press Canvas/UI/LeftPlayerOperation 20", "wait 30");
        game.Run(GotIt, "wait 150", Next, "wait 5", GotIt, "wait 5", Next);
        for (int i = 0; i < 40 && NoviceGuideController.Instance.isEnable == 0; i++) Shoot(game, false);
        return game.Run(Next, Next, Next, "wait 5");
    }

    [Fact]
    public void TheTalentsEquippedOnTheHeroPageWorkInTheDuel()
    {
        // Refit 3 (+2 bullets) and Hawkeye 5 (+3 aim line) when the hero comes in, Vampire 5 (every third hit +50%).
        var game = Game.InMainMenu();
        Equip("Refit_3", "Hawkeye_5", "Vampire_5");
        Random.InitState(18);
        game.Run("click UIRoot/MainMenuPanel(Clone)/Content/MainBottom/PvpMode",
            "click UIRoot/GameModePanel(Clone)/GameModeGround/Mode3", "wait 120");
        Assert.Equal(HeroType.Revolver, Left.hero.GetHero().HeroType);
        Assert.Equal(HeroType.Ninjia, Right.hero.GetHero().HeroType);
        Assert.Equal(new[] { "RefitTalent", "HawkeyeTalent", "VampireTalent" }, Left.talentList.Select(t => t.GetType().Name));
        Assert.Equal(Left.playerProperty.BulletCapacity + 2, Left.bulletCapacity);
        Assert.Equal(4f, Left.aimLine.transform.localScale.x);
        Assert.Empty(Right.talentList);

        // Revolver's body shots on Ninjia (90 HP): 20, 20, then 30.
        game.Run("key J 10", "wait 80", "key J 10", "wait 80");
        Assert.Equal(50f, Right.currnetHp);
        game.Run("key J 10", "wait 80");
        Assert.Equal(20f, Right.currnetHp);
        Assert.Equal(Left.bulletCapacity - 3, Left.currentBulletNum);
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void AHeadshotInTheTutorialEarnsGoldShownByAReminderAndTheCoinPanels()
    {
        var game = TutorialAtTheHeadshotStep();
        Assert.True(StatisticaManager.Instance.isStatistica);
        Shoot(game, true);
        game.Run("wait 60");
        Assert.Equal("Headshot", Game.TextAt(Coins + "FightRemindPos/LeftPos/FightRemindItem(Clone)/Text"));
        Assert.Equal("12", Game.TextAt(Coins + "FightRemindPos/LeftPos/FightRemindItem(Clone)/Icon/CoinText"));
        Assert.Equal("12", Game.TextAt(Coins + "LeftCoin/Text"));
        Assert.Equal("0", Game.TextAt(Coins + "RightCoin/Text"));
        Assert.Equal("12", Game.TextAt(Coins + "CoinPanel/Text"));
        Assert.Equal(12, StatisticaManager.Instance.Gold);
        Assert.Equal(12, StatisticaManager.Instance.heroStatistica.StatisticaDataDict[true][BonesType.HeadHit].Gold);
    }

    [Fact]
    public void HeadshotsAndHitsInARowEarnMoreAndAMissBreaksTheRow()
    {
        StatisticaManager.Instance.Reset();
        var head = new HeadshotStatistica();
        var row = new ContinuityStatistica();
        Assert.Equal(12, head.GetGold(true, HeroType.Revolver));
        Assert.Equal(BonesType.HeadHit, head.type);
        Assert.Equal(14, head.GetGold(true, HeroType.Revolver));
        Assert.Equal(BonesType.MuiltHeadHit, head.type);
        Assert.Equal(0, row.GetGold(true, HeroType.Revolver));
        Assert.Equal(9, row.GetGold(true, HeroType.Revolver));
        Assert.Equal(11, row.GetGold(true, HeroType.Revolver));
        Assert.Equal(3, StatisticaManager.Instance.heroStatistica.maxContinuity[0]);
        head.Reset();
        row.Reset();
        Assert.Equal(12, head.GetGold(true, HeroType.Revolver));
        Assert.Equal(0, row.GetGold(true, HeroType.Revolver));
        Assert.Equal(15, new MoveHeadshotStatistica().GetGold(true, HeroType.Revolver));
        Assert.InRange(new MoveFireStatistica().GetGold(true, HeroType.Revolver), 3, 4);
        Assert.InRange(new LimitKillStatistica().GetGold(false, HeroType.Sniper), 45, 59);
    }

    [Fact]
    public void OnlyLearntTalentsInTheActivePageGoToBattle()
    {
        CrossScene.AllInfo = new Define.AllInfo { PlayerOwn = new Define.PlayerOwn() };
        CrossScene.PlayerOwn = new System.Collections.Generic.Dictionary<string, Define.RoleInfo> { { "Sniper", new Define.RoleInfo() } };
        Equip("Nerve_2", "Drift_1", "Blind_4");
        Define.RoleInfo sniper = CrossScene.PlayerOwn["Sniper"];
        sniper.TalentList["Nerve"].LearnTime = 1000;
        sniper.MainTPage.Sockets[1] = new Define.TalentSocket();
        Assert.Equal(new[] { "Nerve 1", "Blind 4" }, EquippedTalents.Of("Sniper").Select(t => t.Name + " " + t.Level));
        Assert.Empty(EquippedTalents.Of("Bowman"));
        sniper.MainTPage.isActive = false;
        Assert.Empty(EquippedTalents.Of("Sniper"));
    }
}
