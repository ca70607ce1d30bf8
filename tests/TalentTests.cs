// Talents in battle and the battle's gold, tower buffs and the buff engine.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TalentTests
{
    /// <summary>
    /// The left hero is the player's own, so the cast to PlayerShoot gives access to its talents
    /// and hp. The cast throws if the left hero is any other kind.
    /// </summary>
    static PlayerShoot Left { get { return (PlayerShoot)GameController.Instance.leftPlayer.shootBehaviour; } }

    static ShootBehaviour Right { get { return GameController.Instance.rightPlayer.shootBehaviour; } }

    /// <summary>The talents socketed on every hero's main page as the hero page's talent panel leaves them.</summary>
    static void Equip(params string[] talents)
    {
        // Changes every owned role. Each entry such as "Refit_3" splits into ID Refit and level 3,
        // socket i gets the i-th entry, and the page is marked active. An entry without an
        // underscore would throw on id[1].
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

    /// <summary>
    /// Next advances the instructor's panel, and GotIt dismisses the tip at the bottom.
    /// </summary>
    const string Next = "click Canvas/ViceCanvas/Btn-StartStep/Text/Button";
    const string GotIt = "click Canvas/ViceCanvas/Btn-DownTips/Button";
    /// <summary>
    /// Move ends in a space so that a press length can be appended.
    /// </summary>
    const string Move = "press Canvas/UI/LeftButtonGroup/Move ";
    const string Coins = "Canvas/ViceCanvas/FightCoin/CoinPanel/";

    /// <summary>A shot as the player aims it: the field touched and dragged towards the enemy's head or body.</summary>
    static void Shoot(Game game, bool head)
    {
        ShootBehaviour me = GameController.Instance.leftPlayer.shootBehaviour;
        Vector3 target = head ? Right.headSpine.position : Right.bodySpine.position;
        Vector3 from = me.firePoint.position;
        // Drag = 450 × rise / horizontal distance. A target 1 unit below and 9 away, for example,
        // gives -50. The wait of 30 after each shot lets it land before the next.
        float drag = 450f * (target.y - from.y) / Mathf.Abs(target.x - from.x);
        game.Run("press Canvas/UI/LeftPlayerOperation 10 0 " + drag.ToString(System.Globalization.CultureInfo.InvariantCulture), "wait 30");
    }

    /// <summary>A new player's tutorial, played through the UI up to its headshot step (the one that counts gold).</summary>
    static Game TutorialAtTheHeadshotStep()
    {
        // Seeded first, so the tutorial's random draws repeat on every run.
        Random.InitState(1);
        var game = new Game().Run("click Canvas/LandUI/PageLand/QuickStartBtn", "wait 5",
            "click Canvas/LandUI/PageQuickLand/LandBtn", "wait 10",
            "type Canvas/RenamePanel/Image/InputField Alice",
            "click Canvas/RenamePanel/Image/ButtonConfirm", "wait 10");
        // The intro, the move step to the top and bottom, and the Fire1 step's six plain presses,
        // as in TutorialTests.
        game.Run(Next, "wait 110", Next, Next, Move + "70", Move + "130", "wait 100", Move + "130", Next, Next, Next);
        for (int i = 0; i < 6; i++) game.Run("press Canvas/UI/LeftPlayerOperation 20", "wait 30");
        game.Run(GotIt, "wait 150", Next, "wait 5", GotIt, "wait 5", Next);
        // Body shots repeat, at most 40, until isEnable leaves 0. The three Nexts then open the
        // head-shot step, where gold is counted.
        for (int i = 0; i < 40 && NoviceGuideController.Instance.isEnable == 0; i++) Shoot(game, false);
        return game.Run(Next, Next, Next, "wait 5");
    }

    [Fact]
    public void TheTalentsEquippedOnTheHeroPageWorkInTheDuel()
    {
        // Refit 3 (+2 bullets) and Hawkeye 5 (+3 aim line) when the hero comes in, Vampire 5 (every third hit +50%).
        var game = Game.InMainMenu();
        Equip("Refit_3", "Hawkeye_5", "Vampire_5");
        // Seed 18, set after Equip and right before the PvP click, gives Revolver against Ninjia,
        // as asserted below.
        Random.InitState(18);
        game.Run("click UIRoot/MainMenuPanel(Clone)/Content/MainBottom/PvpMode",
            "click UIRoot/GameModePanel(Clone)/GameModeGround/Mode3", "wait 120");
        Assert.Equal(HeroType.Revolver, Left.hero.GetHero().HeroType);
        Assert.Equal(HeroType.Ninjia, Right.hero.GetHero().HeroType);
        // The talents appear in socket order.
        Assert.Equal(new[] { "RefitTalent", "HawkeyeTalent", "VampireTalent" }, Left.talentList.Select(t => t.GetType().Name));
        Assert.Equal(Left.playerProperty.BulletCapacity + 2, Left.bulletCapacity);
        // The base aim scale of 1 plus Hawkeye's 3 gives 4.
        Assert.Equal(4f, Left.aimLine.transform.localScale.x);
        Assert.Empty(Right.talentList);

        // Revolver's body shots on Ninjia (90 HP): 20, 20, then 30.
        game.Run("key J 10", "wait 80", "key J 10", "wait 80");
        // 90 − 20 − 20 = 50 after two body shots. The third gets Vampire's +50%, 20 × 1.5 = 30,
        // which leaves 20.
        Assert.Equal(50f, Right.currnetHp);
        game.Run("key J 10", "wait 80");
        Assert.Equal(20f, Right.currnetHp);
        // Three shots were fired, so the magazine is three short of its capacity, which Refit has
        // raised.
        Assert.Equal(Left.bulletCapacity - 3, Left.currentBulletNum);
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void AHeadshotInTheTutorialEarnsGoldShownByAReminderAndTheCoinPanels()
    {
        var game = TutorialAtTheHeadshotStep();
        // Gold is counted only while statistics are switched on, which they are at this step.
        Assert.True(StatisticaManager.Instance.isStatistica);
        Shoot(game, true);
        game.Run("wait 60");
        // One headshot earns 12. It shows in a reminder on the left, in the left coin count and in
        // the panel total, while the right stays at 0.
        Assert.Equal("Headshot", Game.TextAt(Coins + "FightRemindPos/LeftPos/FightRemindItem(Clone)/Text"));
        Assert.Equal("12", Game.TextAt(Coins + "FightRemindPos/LeftPos/FightRemindItem(Clone)/Icon/CoinText"));
        Assert.Equal("12", Game.TextAt(Coins + "LeftCoin/Text"));
        Assert.Equal("0", Game.TextAt(Coins + "RightCoin/Text"));
        Assert.Equal("12", Game.TextAt(Coins + "CoinPanel/Text"));
        Assert.Equal(12, StatisticaManager.Instance.Gold);
        // The same 12 is recorded under key true and HeadHit in the hero statistics.
        Assert.Equal(12, StatisticaManager.Instance.heroStatistica.StatisticaDataDict[true][BonesType.HeadHit].Gold);
        // Besides exceptions, no log line may contain the given text.
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception") || l.Contains("金币"));
    }

    [Fact]
    public void HeadshotsAndHitsInARowEarnMoreAndAMissBreaksTheRow()
    {
        // The counters write into the shared manager, so it is reset first.
        StatisticaManager.Instance.Reset();
        var head = new HeadshotStatistica();
        var row = new ContinuityStatistica();
        // Headshots in a row step up: the first pays 12 as HeadHit, the next 14 as MuiltHeadHit.
        Assert.Equal(12, head.GetGold(true, HeroType.Revolver));
        Assert.Equal(BonesType.HeadHit, head.type);
        Assert.Equal(14, head.GetGold(true, HeroType.Revolver));
        Assert.Equal(BonesType.MuiltHeadHit, head.type);
        // Hits in a row pay 0 for the first, then 9 and 11. The third consecutive hit records a
        // best run of 3 at index 0.
        Assert.Equal(0, row.GetGold(true, HeroType.Revolver));
        Assert.Equal(9, row.GetGold(true, HeroType.Revolver));
        Assert.Equal(11, row.GetGold(true, HeroType.Revolver));
        Assert.Equal(3, StatisticaManager.Instance.heroStatistica.maxContinuity[0]);
        // Reset breaks both rows: the next headshot pays 12 again and the next hit 0.
        head.Reset();
        row.Reset();
        Assert.Equal(12, head.GetGold(true, HeroType.Revolver));
        Assert.Equal(0, row.GetGold(true, HeroType.Revolver));
        // These counters pay within a range, so only the bounds are asserted.
        Assert.Equal(15, new MoveHeadshotStatistica().GetGold(true, HeroType.Revolver));
        Assert.InRange(new MoveFireStatistica().GetGold(true, HeroType.Revolver), 3, 4);
        Assert.InRange(new LimitKillStatistica().GetGold(false, HeroType.Sniper), 45, 59);
    }

    [Fact]
    public void OnlyLearntTalentsInTheActivePageGoToBattle()
    {
        // Replaces the global player data with one Sniper role, so Equip writes only that role.
        CrossScene.AllInfo = new Define.AllInfo { PlayerOwn = new Define.PlayerOwn() };
        CrossScene.PlayerOwn = new System.Collections.Generic.Dictionary<string, Define.RoleInfo> { { "Sniper", new Define.RoleInfo() } };
        Equip("Nerve_2", "Drift_1", "Blind_4");
        Define.RoleInfo sniper = CrossScene.PlayerOwn["Sniper"];
        // With LearnTime set, Nerve comes out at level 1 instead of the socketed 2.
        sniper.TalentList["Nerve"].LearnTime = 1000;
        // Emptying socket 1 drops Drift, and Blind in socket 2 keeps level 4.
        sniper.MainTPage.Sockets[1] = new Define.TalentSocket();
        Assert.Equal(new[] { "Nerve 1", "Blind 4" }, EquippedTalents.Of("Sniper").Select(t => t.Name + " " + t.Level));
        // A hero with no role gives an empty list, and so does an inactive page.
        Assert.Empty(EquippedTalents.Of("Bowman"));
        sniper.MainTPage.isActive = false;
        Assert.Empty(EquippedTalents.Of("Sniper"));
    }

    [Fact]
    public void TheTutorialsTowerBuffGivesItsAttackForItsTime()
    {
        var game = TutorialAtTheHeadshotStep();
        // Head shots until the head-shot step ends.
        for (int i = 0; i < 40 && NoviceGuideController.Instance.isEnable == 0; i++) Shoot(game, true);
        // The rest of the tutorial's commands, as in TutorialTests, up to the Buff step.
        game.Run(GotIt, "wait 5", Next, Next, Next, "wait 5", "click Canvas/UI/LeftSwitchBtn/Hero1", "wait 30", Next, Next, "wait 5",
            "click Canvas/UI/LeftButtonGroup/Skill", "wait 350", Move + "10", "wait 50", "click Canvas/UI/LeftButtonGroup/Skill", "wait 100",
            Next, "wait 5", Next, "wait 5", Next, "wait 5", Next, "wait 5", GotIt, "wait 5", GotIt, "wait 200", Next, "wait 5");
        Assert.Equal(NoviceGuideController.NoviceStep.Buff, NoviceGuideController.Instance.CurrentStep);
        Transform tower = GameController.Instance.leftPlayer.transform.Find("tower_01");
        // The attack buff icon hangs on the left tower and is stored in towerBuffDict under key 0.
        Buff icon = tower.Find("Tower_BuffIcon_Atk_1(Clone)").GetComponent<Buff>();
        Assert.Equal(BuffType.Atk, icon.buffType);
        Assert.Same(icon, TowerManager.Instance.towerBuffDict[0]);

        // Wrath takes the buff: the icon hides, the effect shows, addDamage becomes 5, and a
        // level-2 icon becomes active on the tower.
        game.Run("click Canvas/UI/LeftButtonGroup/Wrath", "wait 30");
        ShootBehaviour me = GameController.Instance.leftPlayer.shootBehaviour;
        Assert.False(icon.gameObject.activeSelf);
        GameObject shown = GameObject.Find("Tower_Buff_Atk_1(Clone)");
        Assert.True(shown.activeSelf);
        Assert.Equal(5f, me.extraAttributes.addDamage);
        Assert.True(tower.Find("Tower_BuffIcon_Atk_2(Clone)").gameObject.activeSelf);
        // After 150 the buff has run out: addDamage is 0 again and the effect is hidden.
        game.Run("wait 150");
        Assert.Equal(0f, me.extraAttributes.addDamage);
        Assert.False(shown.activeSelf);
    }

    [Fact]
    public void AServersTowerBuffAndTheBuffItGaveLastTheirTime()
    {
        // The duel is set up as in SkillTests' Duel, but with no seed.
        var game = new Game();
        Singleton<JsonDateManager>.Instance.LoadInfo();
        HeroListInfo.Instance.standAloneFightMode = FightMode.Single;
        game.Run("scene daytime_nobody", "wait 120");

        // As NetWorkingMove hands on the battle server's buffs: an aim buff, level 2, in the middle of the right tower.
        TowerManager.Instance.GenerateBuffIcon(false, new PVPServer.share.Logic.NetTowerBuff(true, 7, "Tbuff_Aim", false, 1, 2, 0.3f, Define.XTime.Now));
        Buff icon = GameController.Instance.rightPlayer.transform.Find("tower_01/Tower_BuffIcon_Aim_2(Clone)").GetComponent<Buff>();
        Assert.Equal(BuffType.Aim, icon.buffType);
        Assert.Equal("Buff", icon.tag);
        // And the buff a hit on one gave: the server's heal shown on the left for its time.
        Define.EffShow heal = new Define.EffShow(true, Define.XTime.Now, 5, 0.3f, EffShowType.Tbuff_Heal, 1);
        EffectManager.Instance.DealEffect(true, heal);
        Assert.True(heal.effect.gameObject.activeSelf);
        // The heal effect is placed at (9.5, -2, 0).
        Assert.Equal(new Vector3(9.5f, -2, 0), heal.effect.transform.position);
        game.Run("wait 5");
        Assert.True(icon.gameObject.activeSelf);
        // Both buffs carry a start from Define.XTime.Now, so they expire with real time. After the
        // first wait they are still up, and after 400 ms of sleep and another wait both are gone
        // and the dictionary is empty.
        System.Threading.Thread.Sleep(400);
        game.Run("wait 5");
        Assert.False(icon.gameObject.activeSelf);
        Assert.Empty(TowerManager.Instance.towerBuffDict);
        Assert.False(heal.effect.gameObject.activeSelf);
    }

    [Fact]
    public void TheBuffEngineKeepsRefreshesCancelsAndTimesOutBuffsByTheirCompeteRule()
    {
        // One empty sub-buff table, shared by all four rows.
        var none = new System.Collections.Generic.Dictionary<string, Define.Buff.SubBuffData>();
        // The global buff table is replaced, so only these four rows exist.
        Define.Buff.BuffsData.Buffs = new System.Collections.Generic.Dictionary<string, Define.Buff.BuffData>();
        foreach (var row in new[]
        {
            new Define.Data_Buff { BuffID = "Rage", DisPlay = "1", BuffCompete = Define.Buff.BuffCompete.Refresh, MaxDegree = 1, Time = "5" },
            new Define.Data_Buff { BuffID = "Shield", DisPlay = "1", BuffCompete = Define.Buff.BuffCompete.Cancel, MaxDegree = 1, Time = "5" },
            new Define.Data_Buff { BuffID = "Mark", DisPlay = "0", BuffCompete = Define.Buff.BuffCompete.Indie, MaxDegree = 1, Time = "5" },
            new Define.Data_Buff { BuffID = "Flash", DisPlay = "0", BuffCompete = Define.Buff.BuffCompete.Refresh, MaxDegree = 1, Time = "0" },
        })
        {
            Define.Buff.BuffsData.Buffs.Add(row.BuffID, new Define.Buff.BuffData(row, none));
        }
        var manager = new Define.Buff.HeroBuffManager(null);
        // Rage added twice under Refresh stays one entry, while Mark under Indie keeps both adds.
        manager.Add("Rage", null);
        manager.Add("Rage", null);
        manager.Add("Mark", null);
        manager.Add("Mark", null);
        Assert.Equal(new[] { "Rage", "Mark", "Mark" }, manager.AllBuff.Select(b => b.BuffID));
        // Uniqbuffs holds the single Rage with the life of 5 from its row's Time.
        Assert.Equal(5f, manager.Uniqbuffs["Rage"].LifeTime);
        manager.Add("Shield", null);
        Assert.True(manager.IsBuffExist("Shield"));
        // Under Cancel, adding Shield while it exists removes it.
        manager.Add("Shield", null);
        Assert.False(manager.IsBuffExist("Shield"));
        // Flash has Time 0, so Clean drops it.
        manager.Add("Flash", null);
        manager.Clean();
        Assert.False(manager.IsBuffExist("Flash"));
        // Remove takes both Mark entries at once.
        manager.Remove("Mark");
        Assert.Equal(new[] { "Rage" }, manager.AllBuff.Select(b => b.BuffID));
    }

    [Fact]
    public void HotheadTradesHpForDamage()
    {
        var game = Game.InMainMenu();
        Equip("Hothead_5");
        Random.InitState(18);
        game.Run("click UIRoot/MainMenuPanel(Clone)/Content/MainBottom/PvpMode",
            "click UIRoot/GameModePanel(Clone)/GameModeGround/Mode3", "wait 120", "key J 10", "wait 80");
        // With Hothead 5 the left hero's HP is set to 90, which the label also shows. One body
        // shot takes Ninjia from 90 to 60: 30 instead of the plain 20 in the duel test.
        Assert.Equal(90f, Left.hp);
        Assert.Equal("90/90", Game.TextAt("Canvas/UI/LeftHp/HpRatio"));
        Assert.Equal(60f, Right.currnetHp);
    }

    [Fact]
    public void EveryTalentRowMakesItsTalentWithItsTrigger()
    {
        // LoadInfo fills the talent rows that LoadTalentData reads.
        Singleton<JsonDateManager>.Instance.LoadInfo();
        var trigger = new System.Collections.Generic.Dictionary<string, TalentType>
        {
            { "MagicBullet", TalentType.Bullet }, { "Hawkeye", TalentType.Initialize }, { "Nerve", TalentType.Initialize },
            { "Thrift", TalentType.Skill }, { "Refit", TalentType.Initialize }, { "Epinephrine", TalentType.Hit },
            { "Blind", TalentType.Bullet }, { "Hothead", TalentType.Initialize }, { "LastResort", TalentType.Hit },
            { "StrongWill", TalentType.Hit }, { "Vampire", TalentType.Bullet }, { "Surgeon", TalentType.Bullet },
            { "PeopleOfGod", TalentType.Hit }, { "FollowUp", TalentType.Bullet }, { "Drift", TalentType.Initialize },
        };
        foreach (var name in trigger.Keys)
        {
            for (int level = 1; level <= 5; level++)
            {
                // 15 names × 5 levels gives 75 talents. Each class name is the talent's name plus
                // "Talent", and its talentType must match the table.
                Talent row = Singleton<TalentManager>.Instance.LoadTalentData(name + "_" + level)[0];
                TalentBase talent = Singleton<TalentManager>.Instance.AddTalent(null, row);
                Assert.Equal(name + "Talent", talent.GetType().Name);
                Assert.Equal(trigger[name], talent.talentType);
            }
        }
        // Assert.Throws demands exactly System.Exception, not a subclass, for an ID with no talent
        // class.
        Assert.Throws<System.Exception>(() => Singleton<TalentManager>.Instance.AddTalent(null, new Talent { ID = "Talent_Curse_1" }));
    }
}
