// Battle chat in the local duel: the taunt bubbles (Dialog, Localization/Wordofbubble), the bullet screen
// (Bulletscreen fed by Bullet.BS_*, lines from Localization/SimChinese), the quick chat's emoji (DialogSystem,
// EmojiShow) and a buff text handed on by the battle server (messagesystem); online, the emoji through the battle server.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChatTests
{
    /// <summary>Revolver (left) against Firemagic from the seed, as BattleTests.Duel; the language loaded first.</summary>
    static Game Duel(bool bulletScreen)
    {
        // The 30 frames let the language load before the duel is built.
        var game = new Game().Run("wait 30");
        Singleton<JsonDateManager>.Instance.LoadInfo();
        HeroListInfo.Instance.standAloneFightMode = FightMode.Single;
        // The setting is read while the scene loads, so it is set before the load.
        CrossScene.BulletScreen = bulletScreen;
        Random.InitState(11);
        return game.Run("scene daytime_nobody", "wait 120");
    }

    static ShootBehaviour Left { get { return GameController.Instance.leftPlayer.shootBehaviour; } }

    static List<string> Lines(string path)
    {
        GameObject go = Game.Find(path);
        // A missing object gives an empty list rather than null.
        return go == null ? new List<string>() : go.GetComponentsInChildren<Text>().Select(t => t.text).ToList();
    }

    [Fact]
    public void TwoHeadshotsInARowAndAKillRaiseTheShootersTaunts()
    {
        var game = Duel(false).Run("key J 10", "wait 80");
        // A single headshot raises no bubble; the second one in a row does.
        Assert.Null(Game.Find("Canvas/ViceCanvas/Hp/Bubble(Clone)"));
        game.Run("key J 10", "wait 60");
        Bubble bubble = Game.Find("Canvas/ViceCanvas/Hp/Bubble(Clone)").GetComponent<Bubble>();
        Assert.Same(bubble, BubblePool.InUse.Single());
        Assert.Equal("Two in the head. Want a third?", string.Concat(Lines("Canvas/ViceCanvas/Hp/Bubble(Clone)/Body")));
        Assert.Same(Left.gameObject, bubble.FollowTar);
        // The bubble follows the shooter at an offset of (-1, 1.2, 0).
        Assert.Equal(Left.transform.position + new Vector3(-1, 1.2f, 0), bubble.transform.position);

        game.Run("key B", "wait 5");
        // The kill adds a second bubble beside the first, also on the shooter.
        Assert.Equal(2, BubblePool.InUse.Count);
        Assert.Equal("Fastest gun on the field.", string.Concat(BubblePool.InUse[1].Lines.Select(l => l.text)));
        Assert.Same(Left.gameObject, BubblePool.InUse[1].FollowTar);
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void WithTheBulletScreenOnTheSecondHeadshotsLinesScrollAcrossAndGo()
    {
        // With the bullet screen off, the same two headshots produce no lines.
        Duel(false).Run("key J 10", "wait 80", "key J 10", "wait 60");
        Assert.Null(Game.Find("Canvas/BulletScreen/Screenbullet(Clone)"));

        var game = Duel(true).Run("key J 10", "wait 80");
        Assert.Null(Game.Find("Canvas/BulletScreen/Screenbullet(Clone)"));
        game.Run("key J 10", "wait 60");
        Screenbullet[] lines = Game.Find("Canvas/BulletScreen").GetComponentsInChildren<Screenbullet>();
        Assert.InRange(lines.Length, 6, 9);
        Assert.All(lines, l => Assert.Contains(l.text.text, new[] { "又爆头了！", "神枪手！", "666" }));
        float x = lines[0].text.rectTransform.anchoredPosition.x;
        game.Run("wait 10");
        // A smaller x means the lines scroll to the left.
        Assert.True(lines[0].text.rectTransform.anchoredPosition.x < x);
        game.Run("wait 300");
        Assert.Null(Game.Find("Canvas/BulletScreen/Screenbullet(Clone)"));
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void AQuickChatLineShowsOverThePlayerAndABuffTextFloatsOverItsHero()
    {
        // A logged-in player (the emoji goes out with the player's id) enters the offline duel from the game modes.
        var game = Game.InMainMenu().Run("click UIRoot/MainMenuPanel(Clone)/Content/MainBottom/PvpMode",
            "click UIRoot/GameModePanel(Clone)/GameModeGround/Mode3", "wait 150");
        // The quick-chat buttons stay hidden at zero scale until btnDialog is clicked.
        Assert.Equal(Vector3.zero, Game.Find("Canvas/UI/DialogSystem/Button1").transform.localScale);
        Assert.Equal("Chat", Game.TextAt("Canvas/UI/DialogSystem/btnDialog/Text"));
        game.Run("click Canvas/UI/DialogSystem/btnDialog");
        Assert.Equal("Nice shot", Game.TextAt("Canvas/UI/DialogSystem/Button1/Text"));
        game.Run("click Canvas/UI/DialogSystem/Button1", "wait 10");
        Transform emoji = Game.Find("Canvas/ViceCanvas/EmojiShow").transform;
        Assert.Equal("Nice shot!", Game.TextAt("Canvas/ViceCanvas/EmojiShow/Text"));
        Assert.NotEqual(Vector3.zero, emoji.localScale);
        Assert.Equal(GameController.Instance.leftPlayer.shootBehaviour.transform.position, emoji.position);
        // Chat stays disabled while the emoji shows; 150 frames later the emoji is hidden.
        Assert.False(Game.Find("Canvas/UI/DialogSystem/btnDialog").GetComponent<Button>().interactable);
        game.Run("wait 150");
        Assert.Equal(Vector3.zero, emoji.localScale);

        // A buff text that the battle server hands on floats over that side's hero.
        Net_in.Text(false, new List<Define.BuffText> { new Define.BuffText("Btn_Talent", 2) });
        game.Run("wait 2");
        Assert.Equal("TalentsⅡ", Game.TextAt("Canvas/ViceCanvas/MessageSystem/AnimateTest(Clone)"));
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void OnlineTheEmojiGoesThroughTheBattleServerBothWays()
    {
        // Alice (this client) paired with Bob (a plain socket, as in OnlineTests) and handed to the battle server.
        var game = Game.InMainMenu("Alice");
        Define.AllInfo bobInfo = ServerStandIn.NewPlayer.Create("bob-code", 99);
        using (var bob = new OnlineTests.Peer())
        {
            int[] battle = OnlineTests.InBattleWith(game, bob, bobInfo);
            Assert.True(OnlineTests.Until(() => Game.Find("Canvas/UI/DialogSystem/btnDialog") != null));
            game.Run("wait 150");

            // Alice's second line goes out as her emoji and the battle server hands it to Bob.
            game.Run("click Canvas/UI/DialogSystem/btnDialog", "click Canvas/UI/DialogSystem/Button1");
            // Button1 goes out as emoji 1.
            bob.Await(() => bob.Updates.Any(u => u.IsLeft == 0 && u.Emoji == 1));

            // Bob's emoji comes back to Alice's client as the other side's (Net_in.OnEmoji, which DialogSystem takes).
            int index = -1;
            bool mine = true;
            // The handler is attached before Bob's sync so the event cannot be missed.
            Net_in.OnEmoji += (left, i) => { mine = left; index = i; };
            bob.Sync(battle[2], bobInfo.UID, Define.SyncInfo.Emoji(1, 3));
            Assert.True(OnlineTests.Until(() => index == 3));
            // Bob's emoji arrives as the other side's, with left false.
            Assert.False(mine);
            game.Run("wait 5");
            Assert.Equal("Good game!", Game.TextAt("Canvas/ViceCanvas/EmojiShow/Text"));
        }
    }
}
