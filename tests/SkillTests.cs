// The heroes' skills in the local duel, cast by the skill buttons for energy and a cooldown, the heroes' charge-up
// while aiming and a skin's skill bonus; the heroes come from a seeded Random (GameController.CombatSceneStartGame draws
// them), one duel a seed.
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

    /// <summary>
    /// Builds a fresh Game, loads the JSON data and sets single-fight mode before seeding. Unity's
    /// Random is seeded last, just before the scene starts, so the scene's own draws
    /// (GameController.CombatSceneStartGame picks the heroes) follow the seed and each seed gives
    /// the same pair of heroes every run.
    /// </summary>
    static Game Duel(int seed)
    {
        var game = new Game();
        Singleton<JsonDateManager>.Instance.LoadInfo();
        HeroListInfo.Instance.standAloneFightMode = FightMode.Single;
        // Seeding must come after the other setup and before "scene", or the heroes drawn would no
        // longer match the seed constants above.
        Random.InitState(seed);
        // The wait lets the scene finish starting, so Left and Right are set before a test reads
        // them.
        return game.Run("scene daytime_nobody", "wait 120");
    }

    /// <summary>
    /// Read anew on each use, so Left and Right always point at the players of the duel that is
    /// running now.
    /// </summary>
    static MoveBehaviour Left { get { return GameController.Instance.leftPlayer; } }

    static MoveBehaviour Right { get { return GameController.Instance.rightPlayer; } }

    /// <summary>A shot as a player aims it: a touch on the side's field dragged towards the enemy's body or head.</summary>
    static string Shot(bool left, bool head = false)
    {
        ShootBehaviour me = (left ? Left : Right).shootBehaviour;
        ShootBehaviour enemy = (left ? Right : Left).shootBehaviour;
        Vector3 target = head ? enemy.headSpine.position : enemy.bodySpine.position;
        Vector3 from = me.firePoint.position;
        // The drag is 450 times the slope from the fire point to the target, as rise over
        // horizontal distance. For example, a target 2 units above and 9 units away gives 450·2/9
        // = 100, and a target below gives a negative drag.
        float drag = 450f * (target.y - from.y) / Mathf.Abs(target.x - from.x);
        // InvariantCulture writes the number with a dot on every machine, so 12.5 never turns into
        // 12,5 in the command text.
        return "press Canvas/UI/" + (left ? "Left" : "Right") + "PlayerOperation 10 0 " + drag.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>The skill button clicked: energy spent and the cooldown running on the button.</summary>
    static void Cast(Game game, bool left = true)
    {
        // Energy is read before the click, so the check below can prove that exactly the skill's
        // consume was taken. cDActive shows that the button's cooldown started.
        MoveBehaviour me = left ? Left : Right;
        int energy = me.currentMoveEnergy;
        game.Run("click Canvas/UI/" + (left ? "Left" : "Right") + "ButtonGroup/Skill");
        Assert.Equal(energy - me.shootBehaviour.heroSkill.skillInfo.consume, me.currentMoveEnergy);
        Assert.True(me.skillButton.cDActive);
    }

    [Fact]
    public void WithoutEnoughEnergyTheSkillIsRefused()
    {
        // Holding move for 200 drains the energy below 3, and the skill then reports that it
        // cannot trigger.
        var game = Duel(RevolverVsFiremagic).Run("hold Canvas/UI/LeftButtonGroup/Move 200");
        Assert.True(Left.currentMoveEnergy < 3);
        Assert.False(Left.shootBehaviour.IsTriggerSkill());
        // A refused click must leave no trace: no cooldown on the button and isTrigger still 0.
        game.Run("click Canvas/UI/LeftButtonGroup/Skill", "wait 2");
        Assert.False(Left.skillButton.cDActive);
        Assert.Equal(0, Left.shootBehaviour.heroSkill.isTrigger);
    }

    [Fact]
    public void TheSkillButtonComesBackWhenItsCooldownEnds()
    {
        // Full energy again before the cooldown ends: no energy change turns the button back on.
        var game = Duel(NinjiaVsRevolver);
        Cast(game);
        // The long wait refills energy to 10 and also outlasts the cooldown. The second Cast then
        // proves that the button became clickable again with no change in energy.
        game.Run("wait 400");
        Assert.Equal(10, Left.currentMoveEnergy);
        Cast(game);
    }

    [Fact]
    public void RevolverLocksTheEnemyAndWinsTheHpTrade()
    {
        var game = Duel(RevolverVsFiremagic);
        Cast(game);
        game.Run("wait 2");
        // While the lock holds, the marker sits under the right move button and the right side's
        // move input reads 0.
        Assert.NotNull(Game.Find("Canvas/UI/RightButtonGroup/Move/LockPos/cowboy_lock(Clone)"));
        Assert.Equal(0, Right.operation.move);
        // One body shot from the left lands during the lock and leaves the right hero on 80.
        game.Run("wait 30", Shot(true), "wait 50");
        Assert.Equal(80f, Right.shootBehaviour.currnetHp);
        // After param1 (2 s) the lock ends; the side that lost more HP pays param3 (1) energy to the other.
        int right = Right.currentMoveEnergy;
        // Waits one frame at a time, at most 100, until the left skill's isTrigger drops back to
        // 0, which marks the end of the lock. The bound keeps the test from spinning forever.
        for (int i = 0; i < 100 && Left.shootBehaviour.heroSkill.isTrigger != 0; i++) game.Run("wait 1");
        Assert.Null(Game.Find("Canvas/UI/RightButtonGroup/Move/LockPos/cowboy_lock(Clone)"));
        // Left ends on 8 after its cast plus the one energy it received, and right has paid
        // exactly 1.
        Assert.Equal(8, Left.currentMoveEnergy);
        Assert.Equal(right - 1, Right.currentMoveEnergy);
    }

    [Fact]
    public void NinjiasParrySendsTheBulletBack()
    {
        // The Revolver shoots first, and the parry is cast 30 later while that bullet is still in
        // flight. The HP checks then show which way the bullet went.
        var game = Duel(NinjiaVsRevolver).Run(Shot(false), "wait 30");
        Cast(game);
        game.Run("wait 80");
        Assert.Equal(90f, Left.shootBehaviour.currnetHp);
        Assert.Equal(80f, Right.shootBehaviour.currnetHp);
    }

    [Fact]
    public void BlackmansShieldTakesTheHitIntoHisNextShot()
    {
        var game = Duel(BlackmanVsBowman);
        float hp = Left.shootBehaviour.currnetHp;
        Cast(game);
        game.Run("key RightArrow 10", "wait 60");
        // HP is unchanged because the shield absorbed the hit. The skill is over (isTrigger 0),
        // and 25 is now held as addDamage for the next shot. RightArrow makes the right hero
        // shoot, as it also does in the Sniper test.
        Assert.Equal(hp, Left.shootBehaviour.currnetHp);
        Assert.Equal(0, Left.shootBehaviour.heroSkill.isTrigger);
        Assert.Equal(25f, Left.shootBehaviour.extraAttributes.addDamage);
        game.Run(Shot(true));
        BlackmanBullet ray = null;
        // Polls for up to 30 frames for the ray. The null test on Run's result only lets the wait
        // run inside the same expression as the search that follows it.
        for (int i = 0; i < 30 && ray == null; i++) ray = game.Run("wait 1") != null ? Object.FindObjectOfType<BlackmanBullet>() : null;
        // The ray's body damage is above 25, so the stored bonus rides on top of a base damage.
        // addDamage is spent back to 0.
        Assert.True(ray.bodyDamage > 25);
        Assert.Equal(0f, Left.shootBehaviour.extraAttributes.addDamage);
    }

    [Fact]
    public void FiremagicSilencesTheEnemy()
    {
        var game = Duel(FiremagicVsRevolver);
        Cast(game);
        // silentList counts the silences on the right hero. While it is 1, the right skill click
        // neither takes energy nor starts a cooldown.
        Assert.Equal(1, Right.shootBehaviour.silentList);
        game.Run("click Canvas/UI/RightButtonGroup/Skill");
        Assert.Equal(10, Right.currentMoveEnergy);
        Assert.False(Right.skillButton.cDActive);
        // After 130 the silence has lapsed, and Cast on the right side proves that a normal cast
        // works again.
        game.Run("wait 130");
        Assert.Equal(0, Right.shootBehaviour.silentList);
        Cast(game, false);
    }

    [Fact]
    public void PoliceEmptiesTheMagazine()
    {
        var game = Duel(PoliceVsQigong);
        int bullets = Left.shootBehaviour.currentBulletNum;
        Cast(game);
        game.Run("wait 40");
        // After 40 the magazine holds between 1 and two fewer than at the start, so the burst has
        // fired at least two rounds and not yet all of them.
        Assert.InRange(Left.shootBehaviour.currentBulletNum, 1, bullets - 2);
        game.Run("wait 60");
        // Another 60 later the burst has brought the enemy to 0 HP or below.
        Assert.True(Right.shootBehaviour.currnetHp <= 0);
    }

    [Fact]
    public void BazookasNextRocketSplitsInThree()
    {
        var game = Duel(BazookaVsSniper);
        Cast(game);
        Assert.False(Left.shootBehaviour.canNotHit);
        game.Run(Shot(true));
        int most = 0;
        for (int i = 0; i < 60; i++)
        {
            game.Run("wait 1");
            // Counts the rockets scaled below 1 in x, which are the small split pieces, and keeps
            // the largest count seen over 60 frames. A single frame might catch only some of the
            // pieces alive at once.
            most = Mathf.Max(most, Object.FindObjectsOfType<BazookaBullet>().Count(b => b.transform.localScale.x < 1f));
        }
        Assert.Equal(3, most);
    }

    [Fact]
    public void BazookasRocketHurtsTheEnemy()
    {
        var game = Duel(BazookaVsSniper);
        float hp = Right.shootBehaviour.currnetHp;
        // No cast here: a plain rocket to the body takes exactly 35, for comparison with the split
        // test.
        game.Run(Shot(true), "wait 80");
        Assert.Equal(hp - 35, Right.shootBehaviour.currnetHp);
    }

    [Fact]
    public void QigongsCloneAppearsBesideTheEnemyAndPunches()
    {
        var game = Duel(QigongVsPolice);
        float hp = Right.shootBehaviour.currnetHp;
        Cast(game);
        game.Run("wait 30");
        // Single throws unless exactly one QigongPunch exists, so this also checks that only one
        // clone spawns.
        QigongPunch clone = Object.FindObjectsOfType<QigongPunch>().Single();
        // The clone must stand with x inside [-11, -10], the spot this test treats as beside the
        // enemy.
        Assert.InRange(clone.transform.position.x, -11f, -10f);
        game.Run("wait 80");
        Assert.True(Right.shootBehaviour.currnetHp < hp);
        // The same reference still works after the punch, so the clone is deactivated rather than
        // destroyed.
        Assert.False(clone.gameObject.activeSelf);
    }

    [Fact]
    public void ClownsNextCardGrowsAndHitsTwiceAsHard()
    {
        // The same throw without the skill takes 18 of Blackman's 110.
        var game = Duel(ClownVsBlackman);
        Cast(game);
        game.Run("key K 30", "wait 20");
        ClownBullet card = Object.FindObjectsOfType<ClownBullet>().Single();
        // The grown card is scaled to 2 in x.
        Assert.Equal(2f, card.transform.localScale.x);
        game.Run("wait 60");
        // Worked number: the plain 18 doubled is 36, so Blackman's 110 falls to 74.
        Assert.Equal(110f - 2 * 18, Right.shootBehaviour.currnetHp);
    }

    [Fact]
    public void BowmansArrowRootsTheEnemy()
    {
        // The same arrow without the skill takes 25.
        var game = Duel(BowmanVsClown);
        Cast(game);
        game.Run("key K 5", "wait 45");
        Assert.Equal(30f, Right.shootBehaviour.currnetHp);
        // Rooting turns off the right hero's shooting and shows the same cowboy_lock marker the
        // Revolver uses. After 70 more, both are back to normal.
        Assert.False(Right.shootBehaviourEnabled);
        Assert.NotNull(Game.Find("Canvas/UI/RightButtonGroup/Move/LockPos/cowboy_lock(Clone)"));
        game.Run("wait 70");
        Assert.True(Right.shootBehaviourEnabled);
        Assert.Null(Game.Find("Canvas/UI/RightButtonGroup/Move/LockPos/cowboy_lock(Clone)"));
    }

    [Fact]
    public void SnipersBarrierSlowsTheEnemysBulletsForItsTime()
    {
        // The Sniper's last shot, aimed down, lands at x -3.7: the skill raises the barrier there (cut 0.5, 2 s).
        var game = Duel(SniperVsFiremagic).Run("key K 120", "wait 60");
        Cast(game);
        game.Run("wait 3", "key RightArrow 5");
        // Single with a predicate keeps only the barrier at y -3 and throws if there is none or
        // more than one. Other SniperParcloseEffect objects may exist, and the exact float match
        // needs the barrier placed at exactly -3.
        SniperParcloseEffect barrier = Object.FindObjectsOfType<SniperParcloseEffect>().Single(e => e.transform.position.y == -3f);
        FiremagicBullet ball = null;
        // Polls for up to 30 frames until the right hero's fireball exists, then records its speed
        // before the barrier.
        for (int i = 0; i < 30 && ball == null; i++) ball = game.Run("wait 1") != null ? Object.FindObjectOfType<FiremagicBullet>() : null;
        float speed = ball.currentSpeed, x = barrier.transform.position.x;
        // Steps until the ball reaches the barrier's x, at most 60 frames, and then expects half
        // speed. A speed of 10, for example, must read 5.
        for (int i = 0; i < 60 && ball.transform.position.x < x; i++) game.Run("wait 1");
        Assert.Equal(speed * 0.5f, ball.currentSpeed);
        // One unit past the barrier the speed must be back to the recorded value, so the slowdown
        // applies only inside it.
        for (int i = 0; i < 60 && ball.transform.position.x < x + 1; i++) game.Run("wait 1");
        Assert.Equal(speed, ball.currentSpeed);
        game.Run("wait 120");
        // After 120 no barrier is active in the hierarchy, and the skill's isTrigger has returned
        // to 0.
        Assert.DoesNotContain(Object.FindObjectsOfType<SniperParcloseEffect>(), e => e.gameObject.activeInHierarchy);
        Assert.Equal(0, Left.shootBehaviour.heroSkill.isTrigger);
    }

    /// <summary>The left aim key held (not yet released) for some frames.</summary>
    static HeroCharacter Charging(int seed, int frames)
    {
        // J is still pressed when this returns. The caller must release it before the next duel,
        // or the key would carry over.
        Duel(seed);
        Input.Press(KeyCode.J);
        Engine.Run(frames);
        return Left.shootBehaviour.heroCharacter;
    }

    [Fact]
    public void AimingChargesEachHerosLevel()
    {
        // The finally block releases J even when an assertion fails. Tests run one at a time
        // (parallelization is off for the assembly), so a held key would otherwise leak into the
        // next test.
        try
        {
            int level;
            float timer;
            // 200 frames of charging reach level 2 for Bowman, Firemagic, Blackman and Qigong.
            // Each reads its level its own way: through an index field or through GetIndex out
            // parameters.
            BowmanCharacter bowman = (BowmanCharacter)Charging(BowmanVsClown, 200);
            Assert.Equal(2, bowman.index);
            Assert.True(Game.Find("Canvas/ViceCanvas/StorageShow(Clone)").activeSelf);
            Input.Release(KeyCode.J);
            Assert.Equal(2, ((FiremagicCharacter)Charging(FiremagicVsRevolver, 200)).index);
            Input.Release(KeyCode.J);
            ((BlackmanCharacter)Charging(BlackmanVsBowman, 200)).GetIndex(out level, out timer);
            Assert.Equal(2, level);
            Input.Release(KeyCode.J);
            ((QigongCharacter)Charging(QigongVsPolice, 200)).GetIndex(out level);
            Assert.Equal(2, level);
            Input.Release(KeyCode.J);
            // The Sniper is measured by its timer. The aim line's x scale after 60 frames is the
            // baseline, and 30 more frames must lengthen the line and bring the timer to at least
            // 1, with 0.1 of slack above maxTime.
            SniperCharacter sniper = (SniperCharacter)Charging(SniperVsFiremagic, 60);
            float line = Left.shootBehaviour.aimLine.transform.localScale.x;
            Engine.Run(30);
            Assert.InRange(sniper.timer, 1f, sniper.maxTime + 0.1f);
            Assert.True(Left.shootBehaviour.aimLine.transform.localScale.x > line);
        }
        finally
        {
            Input.Release(KeyCode.J);
        }
    }

    [Fact]
    public void ANinjiaSkinsSkillCostsOneMarkLess()
    {
        // Skin_Ninjia_Saoqi in SkinPropertyInfo: SkillConsumeRate 100, SkillConsume 1.
        var game = Duel(NinjiaVsRevolver);
        Left.shootBehaviour.heroSkin = HeroSkinManager.Instance.GetNinjiaSkin("Saoqi", Left.shootBehaviour);
        // The click is sent directly, not through Cast, because Cast expects the unchanged
        // skillInfo cost. Here heroSkill.consume still reads 3 while the energy ends on 8.
        game.Run("click Canvas/UI/LeftButtonGroup/Skill");
        Assert.Equal(8, Left.currentMoveEnergy);
        Assert.Equal(3, Left.shootBehaviour.heroSkill.consume);
    }

    [Fact]
    public void AWhiteSnipersBonusesApplyAtTheSetUp()
    {
        // In Reward mode the AI's heroes take random skins: seed 13 puts a White Sniper in front (Skin_Sniper_White:
        // Hp +10, AimLine +10%), against the Sniper's 90 HP in the duel.
        var game = new Game();
        Singleton<JsonDateManager>.Instance.LoadInfo();
        Random.InitState(13);
        // No fight mode is set: the Reward scene makes its own setup, and the seed set just before
        // it decides the AI's skin.
        game.Run("scene Reward", "wait 60");
        ShootBehaviour sniper = GameController.Instance.rightPlayer.shootBehaviour;
        Assert.Equal("White", sniper.heroSkin.id);
        // The Sniper's 90 plus the skin's 10 gives the 100/100 label.
        Assert.Equal("100/100", Game.TextAt("Canvas/UI/RightHp/HpRatio"));
        // Hawkeye's +3 turns into 4 in the talent test, so the base scale is 1 and +10% gives 1.1.
        // The comparison uses 3 decimal places to absorb float error.
        Assert.Equal(1.1f, sniper.aimLine.transform.localScale.x, 3);
    }
}
