// The loot boxes from the main menu's box panel: the free box, a battle box unlocked, skipped with coins and opened,
// the hero box and a reopen, through BoxOpenPanel and the server stand-in's BOXSYSTEM.
using System;
using UnityEngine;
using Xunit;

public class BoxTests
{
    /// <summary>
    /// Path prefixes for the main menu's box area and the opened box panel; both end in a slash so
    /// child names can be appended directly.
    /// </summary>
    const string Box = "UIRoot/MainMenuPanel(Clone)/Content/Box/";
    const string Open = "UIRoot/BoxOpenPanel(Clone)/";

    /// <summary>A named player with these coins, the server's data set up before logging in, in the main menu.</summary>
    static Game InMainMenu(int coins, Action<Define.AllInfo> setUp)
    {
        // The account is registered and activated first so that its Players record exists and can
        // be edited before LogIn copies it to the client.
        var game = new Game().Register("boxer01", "secret12").Activate("CODE1");
        Define.AllInfo player = Server();
        player.Name = "Boxer";
        player.PlayerOwn.playerown[HeroType.Revolver.ToString()].isLock = false;
        player.GoldCoin = coins;
        // setUp runs after the defaults, so it can overwrite any of them, such as a box slot.
        setUp(player);
        return game.LogIn("boxer01", "secret12").Run("click Canvas/StartBtn", "wait 10");
    }

    static Define.AllInfo Server()
    {
        return Host.Server.Players[Host.Server.Accounts["boxer01"].UserCode];
    }

    // The box clock of the client and the server: milliseconds since 1970-01-01 08:00.
    static long Now()
    {
        // A tick is 100 ns, so dividing by TicksPerMillisecond (10000) gives whole milliseconds;
        // box StartTime values are compared against this count.
        return (DateTime.Now - new DateTime(1970, 1, 1, 8, 0, 0)).Ticks / TimeSpan.TicksPerMillisecond;
    }

    [Fact]
    public void TheFreeBoxIsOpenedAndItsPrizesAdded()
    {
        var game = Game.InMainMenu();
        var player = Host.Server.Players[CrossScene.AllInfo.OnlyCode];
        // The free box holds two prizes, shown one per click: 1/2 first with 100 coins, then
        // Energy; after the second click the result panel lists both.
        game.Run("click " + Box + "FreeBoxPanel/Btn-Receive", "wait 5");
        Assert.Equal("1/2", Game.TextAt(Open + "Item/Count/Text"));
        Assert.Equal("Coin", Game.TextAt(Open + "Item/Kind/Text"));
        Assert.Equal("100", Game.TextAt(Open + "Item/Info/Text"));
        game.Run("click " + Open + "Item");
        Assert.Equal("Energy", Game.TextAt(Open + "Item/Kind/Text"));
        game.Run("click " + Open + "Item");
        Assert.Equal(Vector3.one, Game.Find(Open + "BoxResult").transform.localScale);
        Assert.Equal(2, Game.Find(Open + "BoxResult/Content").transform.childCount);

        game.Run("click " + Open + "BoxResult/Btn-Sure", "wait 5");
        // Confirming adds the prizes to server and client: 8000 + 100 = 8100 coins, and energy
        // rises from 20 to 21. The receive button is then gone and the timer reads 00:14:.
        Assert.Equal(8100, player.GoldCoin);
        Assert.Equal(21, player.Pve.Engery);
        Assert.Equal(8100, CrossScene.AllInfo.GoldCoin);
        Assert.Null(Game.Find(Box + "FreeBoxPanel/Btn-Receive"));
        Assert.StartsWith("00:14:", Game.TextAt(Box + "FreeBoxPanel/TextTime"));
    }

    [Fact]
    public void TheFreeBoxIsNotOpenedBeforeItsCooldown()
    {
        // Setting the free box's StartTime one minute ago keeps it inside its cooldown, so no
        // receive button is shown.
        var game = InMainMenu(8000, p => p.box.blist[1].StartTime = Now() - 60000);
        var player = Server();
        Assert.Null(Game.Find(Box + "FreeBoxPanel/Btn-Receive"));
        // The panel is opened directly and asked to TIMEOPEN slot 1, to check that both the panel
        // and the server refuse: no boxProp is set, and gold and energy stay unchanged.
        BoothManager.Instance.PanelPush("BoxOpen", Game.Find("UIRoot").transform);
        ((BoxOpenPanel)BoothManager.Instance.GetPanel("BoxOpen")).showboxopen(1, Define.BoxControlState.TIMEOPEN, null);
        game.Run("wait 5");
        Assert.Null(((BoxOpenPanel)BoothManager.Instance.GetPanel("BoxOpen")).boxProp);
        Assert.Equal(8000, player.GoldCoin);
        Assert.Equal(20, player.Pve.Engery);
    }

    [Fact]
    public void ABattleBoxIsUnlockedSkippedWithCoinsAndOpened()
    {
        var game = Game.InMainMenu();
        var player = Host.Server.Players[CrossScene.AllInfo.OnlyCode];
        // Slot 3 is the first battle box; its entry panel shows Unlock and a skip price of 100
        // coins.
        game.Run("click " + Box + "NormalBoxShow/BoxShow0/Box");
        Assert.Equal(Vector3.one, Game.Find(Open + "NormalBoxEnter/Unlock").transform.localScale);
        Assert.Equal("100", Game.TextAt(Open + "NormalBoxEnter/SkipCoin/number"));
        game.Run("click " + Open + "NormalBoxEnter/Unlock", "wait 5");
        // Unlock stamps StartTime on the server within the last 10 s, and the client receives the
        // same value.
        Assert.True(Now() - player.box.blist[3].StartTime < 10000);
        Assert.Equal(player.box.blist[3].StartTime, CrossScene.AllInfo.box.blist[3].StartTime);
        Assert.StartsWith("00:14:", Game.TextAt(Open + "NormalBoxEnter/Time/Time"));

        game.Run("click " + Open + "NormalBoxEnter/SkipCoin", "wait 5");
        Assert.Equal("Coin", Game.TextAt(Open + "Item/Kind/Text"));
        int prize = int.Parse(Game.TextAt(Open + "Item/Info/Text"));
        // Worked: skipping costs 100, so gold becomes 8000 - 100 + prize; energy goes from 20 to
        // 22, and the server stores Cost -1 for the opened slot.
        Assert.Equal(8000 - 100 + prize, player.GoldCoin);
        Assert.Equal(22, player.Pve.Engery);
        Assert.Equal(-1, player.box.blist[3].Cost);

        game.Run("click " + Open + "Item/ShowAll", "click " + Open + "BoxResult/Btn-Sure", "wait 5");
        Assert.Equal(8000 - 100 + prize, CrossScene.AllInfo.GoldCoin);
        // After confirming, the first battle slot hides its box picture by scaling it to zero and
        // shows its blank.
        Assert.Equal(Vector3.one, Game.Find(Box + "NormalBoxShow/BoxShow0/Blank").transform.localScale);
        Assert.Equal(Vector3.zero, Game.Find(Box + "NormalBoxShow/BoxShow0/Box").transform.localScale);
    }

    // The tutorial's box (INIT_USER: GENERAL, Cost 0) skipped for nothing: the entry panel is hidden then, so its box
    // takes no click that would open it again, and the prizes shown are the ones added.
    [Fact]
    public void ASkippedBoxIsNotOpenedAgainFromItsHiddenEntryPanel()
    {
        // A fresh GENERAL box has the default Cost of 0, so its skip price reads 0.
        var game = InMainMenu(8000, p => p.box.blist[3] = new Define.Box { quality = Define.BoxQuality.GENERAL });
        var player = Server();
        game.Run("click " + Box + "NormalBoxShow/BoxShow0/Box");
        Assert.Equal("0", Game.TextAt(Open + "NormalBoxEnter/SkipCoin/number"));
        game.Run("click " + Open + "NormalBoxEnter/Unlock", "wait 5", "click " + Open + "NormalBoxEnter/SkipCoin", "wait 5");
        string prize = Game.TextAt(Open + "Item/Info/Text");
        // Clicking the box in the entry panel after the skip must not open it again: the same
        // prize stays on screen, and gold rises by that one prize only.
        game.Run("click " + Open + "NormalBoxEnter/BoxGround/Box", "wait 5");
        Assert.Equal(prize, Game.TextAt(Open + "Item/Info/Text"));
        game.Run("click " + Open + "Item/ShowAll", "click " + Open + "BoxResult/Btn-Sure", "wait 5");
        Assert.Equal(8000 + int.Parse(prize), player.GoldCoin);
        Assert.Equal(8000 + int.Parse(prize), CrossScene.AllInfo.GoldCoin);
    }

    // No rewarded video is ever filled, so BoxEnter shows an interstitial; its end sends ADOPEN with the ad token.
    [Fact]
    public void ABattleBoxIsSkippedByAnAd()
    {
        var game = Game.InMainMenu();
        var player = Host.Server.Players[CrossScene.AllInfo.OnlyCode];
        // SkipAll opens the box through the ad path; the slot ends with Cost -1 and the shown
        // coins added.
        game.Run("click " + Box + "NormalBoxShow/BoxShow0/Box", "click " + Open + "NormalBoxEnter/Unlock", "wait 5",
            "click " + Open + "NormalBoxEnter/SkipAll", "wait 5");
        Assert.Equal("Coin", Game.TextAt(Open + "Item/Kind/Text"));
        Assert.Equal(8000 + int.Parse(Game.TextAt(Open + "Item/Info/Text")), player.GoldCoin);
        Assert.Equal(-1, player.box.blist[3].Cost);

        // A made-up ad token opens nothing.
        player.box.blist[4].Cost = 100;
        ((BoxOpenPanel)BoothManager.Instance.GetPanel("BoxOpen")).showboxopen(4, Define.BoxControlState.ADOPEN, "0#1");
        game.Run("wait 5");
        Assert.Equal(100, player.box.blist[4].Cost);
    }

    [Fact]
    public void SkippingABoxWithoutEnoughCoinsIsRefused()
    {
        // The player starts with 50 coins, less than the 100-coin skip price, so nothing is
        // charged, Cost stays 100 and the Item panel stays hidden.
        var game = Game.InMainMenu("Bob", 50);
        var player = Host.Server.Players[CrossScene.AllInfo.OnlyCode];
        game.Run("click " + Box + "NormalBoxShow/BoxShow0/Box", "click " + Open + "NormalBoxEnter/Unlock", "wait 5",
            "click " + Open + "NormalBoxEnter/SkipCoin", "wait 5");
        Assert.Equal(50, player.GoldCoin);
        Assert.Equal(100, player.box.blist[3].Cost);
        Assert.Equal(50, CrossScene.AllInfo.GoldCoin);
        Assert.Equal(Vector3.zero, Game.Find(Open + "Item").transform.localScale);

        // Still unlocking: opening it by time is refused by the box and by the server.
        game.Run("click " + Open + "NormalBoxEnter/BoxGround/Box");
        Assert.Equal(Vector3.one, Game.Find(Open + "NormalBoxEnter/Warning").transform.localScale);
        ((BoxOpenPanel)BoothManager.Instance.GetPanel("BoxOpen")).showboxopen(3, Define.BoxControlState.TIMEOPEN, null);
        game.Run("wait 5");
        Assert.Equal(100, player.box.blist[3].Cost);
        Assert.Equal(50, player.GoldCoin);
    }

    [Fact]
    public void TheHeroBoxOpensAtTenWins()
    {
        // Slot 2's Cost holds the hero box's win count; at 10 the panel reads 10/10 WINS and the
        // box can be received.
        var game = InMainMenu(8000, p => p.box.blist[2].Cost = 10);
        var player = Server();
        Assert.Equal("10/10 WINS", Game.TextAt(Box + "HeroBoxPanel/TextTime"));
        game.Run("click " + Box + "HeroBoxPanel/Btn-Receive", "wait 5");
        Assert.Equal("500", Game.TextAt(Open + "Item/Info/Text"));
        game.Run("click " + Open + "Item");
        Assert.Equal("Tower", Game.TextAt(Open + "Item/Kind/Text"));
        // The hero box pays 500 coins (8000 + 500) and a second tower, which the client receives
        // too; Cost becomes -1, and the panel later reads Opened.
        Assert.Equal(8500, player.GoldCoin);
        Assert.Equal(2, player.Towers.towers.Count);
        Assert.Equal(player.Towers.towers, CrossScene.AllInfo.Towers.towers);
        Assert.Equal(-1, player.box.blist[2].Cost);
        game.Run("click " + Open + "Item", "click " + Open + "BoxResult/Btn-Sure", "wait 5");
        Assert.Equal("Opened", Game.TextAt(Box + "HeroBoxPanel/TextTime"));
    }

    // The wins come from the battles' settlements (ADDHONOR, as the AI battle's ResultManager sends it); the client
    // reads the count at its next login (TheHeroBoxOpensAtTenWins).
    [Fact]
    public void AWonBattleCountsTowardsTheHeroBox()
    {
        var game = Game.InMainMenu();
        var player = Host.Server.Players[CrossScene.AllInfo.OnlyCode];
        HeroListInfo.Instance.ConfirmCurrentSelectHero();
        foreach (bool won in new[] { true, false, true })
        {
            // Two wins and one loss give 2 on slot 2's Cost and on the Win statistic; the client's
            // copy stays 0 until its next login.
            Singleton<CoroutineManager>.Instance.StartCoroutine(UploadData.AIGameover(won, 0, 0));
            game.Run("wait 5");
        }
        Assert.Equal(2, player.box.blist[2].Cost);
        Assert.Equal(2, player.Statistics.index_1["Summary"].index_2["Add"].index_3["Win"]);
        Assert.Equal(0, CrossScene.AllInfo.box.blist[2].Cost);
    }

    [Fact]
    public void AnOpenedBoxIsReopenedWithCoins()
    {
        var game = Game.InMainMenu();
        var player = Host.Server.Players[CrossScene.AllInfo.OnlyCode];
        game.Run("click " + Box + "FreeBoxPanel/Btn-Receive", "wait 5", "click " + Open + "Item/ShowAll");
        // The first reopen costs 100, and the Warning must confirm it. Afterwards the client shows
        // 8000 - 100 = 7900, while the server record reads 8000 coins with energy 21.
        Assert.Equal("100", Game.TextAt(Open + "BoxResult/Btn-Reopen/Coin"));
        game.Run("click " + Open + "BoxResult/Btn-Reopen");
        Assert.Equal(Vector3.one, Game.Find(Open + "BoxResult/Warning").transform.localScale);
        game.Run("click " + Open + "BoxResult/Warning/Btn-Sure", "wait 5");
        Assert.Equal("1/2", Game.TextAt(Open + "Item/Count/Text"));
        Assert.Equal(7900, CrossScene.AllInfo.GoldCoin);
        Assert.Equal(8000, player.GoldCoin);
        Assert.Equal(21, player.Pve.Engery);

        game.Run("click " + Open + "Item/ShowAll");
        // The second reopen price is 200, double the first.
        Assert.Equal("200", Game.TextAt(Open + "BoxResult/Btn-Reopen/Coin"));
        game.Run("click " + Open + "BoxResult/Btn-Sure", "wait 5");
        Assert.Equal(8000, CrossScene.AllInfo.GoldCoin);
    }

    // The renown box's button is ToggleManager's, in the rank and renown panel (slot 0, every 30 minutes).
    [Fact]
    public void TheRenownBoxGivesCoinsAndATitle()
    {
        const string Reward = "UIRoot/RankAndRenownPanel(Clone)/Toggle/RewardPanel/";
        var game = Game.InMainMenu();
        var player = Host.Server.Players[CrossScene.AllInfo.OnlyCode];
        game.Run("click UIRoot/MainMenuPanel(Clone)/Content/MainBottom/Btn-RankAndRenown", "wait 5",
            "click " + Reward + "Box", "wait 5");
        // The renown box pays 300 coins (8000 + 300) and a title placed first in titleset on both
        // sides, making four titles; slot 0's StartTime is stamped with the current time.
        Assert.Equal("300", Game.TextAt(Open + "Item/Info/Text"));
        game.Run("click " + Open + "Item");
        Assert.Equal("Title", Game.TextAt(Open + "Item/Kind/Text"));
        string title = Game.TextAt(Open + "Item/Background/Text").Replace("\n", "");
        Assert.Equal(title, player.titleSet.titleset[0]);
        Assert.Equal(title, CrossScene.AllInfo.titleSet.titleset[0]);
        Assert.Equal(4, player.titleSet.titleset.Count);
        Assert.Equal(8300, player.GoldCoin);
        Assert.True(Now() - player.box.blist[0].StartTime < 10000);
        game.Run("click " + Open + "Item", "click " + Open + "BoxResult/Btn-Sure", "wait 5");
        // After confirming, the box button is hidden by a zero scale and RewardTime counts down
        // from 00:29:.
        Assert.Equal(Vector3.zero, Game.Find(Reward + "Box").transform.localScale);
        Assert.StartsWith("00:29:", Game.TextAt(Reward + "RewardTime"));
    }
}
