// Rank and renown, achievements: the leaderboards of the registered players and the player's info, an achievement's
// progress, its reward claimed and the next one shown, the promotion on the rank up it brings; an unfinished one refused.
using System.Text;
using Define;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RankTests
{
    /// <summary>
    /// Path prefixes that the tests join with child names to reach UI objects; the "(Clone)"
    /// segments are the instance names of panels created at run time.
    /// </summary>
    const string Menu = "UIRoot/MainMenuPanel(Clone)/Content/";
    const string Rank = "UIRoot/RankAndRenownPanel(Clone)/";
    const string Item = "UIRoot/AchievementPanel(Clone)/AchievementScroll/Grid/AchievementItem(Clone)/";

    /// <summary>Bob and then Alice register through the login page; the server holds their renown and wins (as
    /// battles would leave them); Alice, who has done the tutorial, logs in and enters the main menu.</summary>
    static Game AliceAndBob(int honor, int wins, int maxWin)
    {
        // Register and Activate return the same Game, so the calls chain, and Bob's account exists
        // before Alice's.
        var game = new Game().Register("bobby01", "secret12").Activate("CODE2");
        // Bob's record is fixed at 350 renown and 4 wins, so Alice's arguments decide the order on
        // each board; with 120 renown and 6 wins she is second on renown and first on wins.
        Stored("bobby01", "Bob", 350, 4, 1);
        game.Register("player01", "secret12").Activate("CODE1");
        // Stored changes the server's record in place and returns it, so the edits to alice below
        // reach the server before she logs in.
        AllInfo alice = Stored("player01", "Alice", honor, wins, maxWin);
        foreach (HeroType hero in new[] { HeroType.Revolver, HeroType.Sniper, HeroType.Bazooka })
        {
            // Unlocking these three heroes is what the info panel later shows as a hero count of
            // 3.
            alice.PlayerOwn.playerown[hero.ToString()].isLock = false;
        }
        // 8000 is the starting balance that the claimed reward raises to 8200 in the achievement
        // test.
        alice.GoldCoin = 8000;
        // Logging in only after the edits makes the client load the changed record; the start
        // button and the wait bring up the main menu.
        return game.LogIn("player01", "secret12").Run("click Canvas/StartBtn", "wait 10");
    }

    static AllInfo Stored(string account, string name, int honor, int wins, int maxWin)
    {
        // Accounts turns the login name into a user code and Players turns that code into the
        // record, so the account must already be registered.
        AllInfo player = Host.Server.Players[Host.Server.Accounts[account].UserCode];
        player.Name = name;
        player.Honor = honor;
        // These two statistics entries are what the info panel shows as winnings and max winning.
        player.Statistics.index_1["Summary"].index_2["Add"].index_3["Win"] = wins;
        player.Statistics.index_1["Summary"].index_2["Max"].index_3["MaxWin"] = maxWin;
        return player;
    }

    static string Row(string grid, int i, string field)
    {
        // Rows are read by child index, so index 0 is the first row the leaderboard grid lists.
        return Game.Find(grid).transform.GetChild(i).Find(field).GetComponent<Text>().text;
    }

    [Fact]
    public void TheLeaderboardsListThePlayersWithThePlayerInPlaceAndTheInfoShowsTheirNumbers()
    {
        var game = AliceAndBob(120, 6, 3);
        // The renown board is the one shown when the panel first opens.
        game.Run("click " + Menu + "MainBottom/Btn-RankAndRenown", "wait 5");
        string renown = Rank + "Toggle/RenownPanel/RenownScroll/Viewport/Grid";
        Assert.Equal("Bob", Row(renown, 0, "Name"));
        Assert.Equal("350", Row(renown, 0, "Number"));
        Assert.Equal("Alice", Row(renown, 1, "Name"));
        Assert.Equal("120", Row(renown, 1, "Number"));
        // The player line gives Alice's own place on the renown board: 120 is below Bob's 350, so
        // she is second.
        Assert.Equal("2", Game.TextAt(Rank + "Toggle/Player/Rank"));
        Assert.Equal("120", Game.TextAt(Rank + "Toggle/Player/number"));

        Assert.Equal("Alice", Game.TextAt(Rank + "PlayerPanel/Team/Name"));
        // The info panel repeats that place as its level text.
        Assert.Equal("Rank 2", Game.TextAt(Rank + "PlayerPanel/Renown/Level"));
        Assert.Equal("6", Game.TextAt(Rank + "PlayerPanel/Winnings/content"));
        Assert.Equal("3", Game.TextAt(Rank + "PlayerPanel/MaxWinning/content"));
        Assert.Equal("3", Game.TextAt(Rank + "PlayerPanel/HeroNum/content"));

        // Switching to the wins board reorders the rows (Alice's 6 above Bob's 4), and the player
        // line changes to place 1.
        game.Run("click " + Rank + "Toggle/ToggleRank", "wait 2");
        string wins = Rank + "Toggle/RankPanel/RankScroll/Viewport/Grid";
        Assert.Equal("Alice", Row(wins, 0, "Name"));
        Assert.Equal("6", Row(wins, 0, "Number"));
        Assert.Equal("Bob", Row(wins, 1, "Name"));
        Assert.Equal("1", Game.TextAt(Rank + "Toggle/Player/Rank"));

        // Back removes the panel, so looking it up afterwards finds nothing.
        game.Run("click " + Rank + "Back");
        Assert.Null(Game.Find("UIRoot/RankAndRenownPanel(Clone)"));
    }

    [Fact]
    public void AFinishedAchievementIsClaimedTheNextShowsAndTheRankUpPlaysThePromotion()
    {
        // With 1 win and 0 renown, the first achievement is complete (1/1) and the rank-up that
        // follows starts from the lowest rank.
        var game = AliceAndBob(0, 1, 0);
        // The client's OnlyCode is the key to the same record on the server, so the asserts below
        // check what the server changed.
        AllInfo alice = Host.Server.Players[CrossScene.AllInfo.OnlyCode];
        game.Run("click " + Menu + "MainTopLeft/Btn-Achievement");
        Assert.Equal("First win", Game.TextAt(Item + "AchieveName"));
        Assert.Equal("1/1", Game.TextAt(Item + "AchieveNum"));
        Assert.Equal("200", Game.TextAt(Item + "Reward/TextCoin"));

        // The claim adds 200 coins (8000 to 8200) and 100 renown on the server, records "Win_1"
        // and updates the client's copy of the balance.
        game.Run("click " + Item + "ButtonGet", "wait 5");
        Assert.Equal(8200, alice.GoldCoin);
        Assert.Equal(100, alice.Honor);
        Assert.Equal(new[] { "Win_1" }, alice.AchievementList.achievemnetlist);
        Assert.Equal(8200, CrossScene.AllInfo.GoldCoin);
        // The same slot now shows the next achievement in the chain at 1/10, and its button is
        // disabled because it is not finished.
        Assert.Equal("Veteran", Game.TextAt(Item + "AchieveName"));
        Assert.Equal("1/10", Game.TextAt(Item + "AchieveNum"));
        Assert.False(Game.Find(Item + "ButtonGet").GetComponent<Button>().interactable);

        // Clicking dismisses the reward; the renown gained (0 to 100) raises the level to 2 and
        // brings up the promotion panel, going from Renown_1 to Renown_2.
        game.Run("key Mouse0", "wait 2");
        Assert.Equal("Lv.2", Game.TextAt(Menu + "MainBottom/Bottom/Icon/LableIcon/Level"));
        Assert.Equal("100", Game.TextAt(Menu + "MainBottom/Bottom/Icon/Renown/Text"));
        GameObject promotion = Game.Find("UIRoot/PromotionPanel(Clone)");
        Assert.NotNull(promotion);
        Assert.Equal("Renown_1", promotion.transform.Find("Left").GetComponent<Image>().sprite.name);
        Assert.Equal("Renown_2", promotion.transform.Find("Right").GetComponent<Image>().sprite.name);
        Assert.Equal("You rose in rank!", Game.TextAt("UIRoot/PromotionPanel(Clone)/Text/Text"));
    }

    [Fact]
    public void AnUnfinishedAchievementIsNotClaimed()
    {
        var game = AliceAndBob(0, 1, 0);
        AllInfo alice = Host.Server.Players[CrossScene.AllInfo.OnlyCode];
        game.Run("click " + Menu + "MainTopLeft/Btn-Achievement");
        // The grid's second row is the streak achievement: at 0/3 its claim button is disabled.
        var streak = Game.Find("UIRoot/AchievementPanel(Clone)/AchievementScroll/Grid").transform.GetChild(1);
        Assert.Equal("0/3", streak.Find("AchieveNum").GetComponent<Text>().text);
        Assert.False(streak.Find("ButtonGet").GetComponent<Button>().interactable);

        // Sent all the same (as SetItemContent sends it): the server refuses, and adds nothing.
        var control = new GameControl();
        control.winer = CrossScene.AllInfo.OnlyCode;
        // winer carries the claimant's code and values carries the achievement id as UTF-8 bytes.
        control.values = new byte[][] { Encoding.UTF8.GetBytes("Streak_1") };
        var form = new WWWForm();
        // The form field name selects the server's achievement handler; the serialized control
        // travels inside a JSON request.
        form.AddField("ACHIEVEMENT", JsonUtility.ToJson(new Request { bys = DataZip.Serialize(control) }));
        var w = new WWW(UploadData.Server, form);
        while (!w.isDone) game.Run("wait 1");
        Assert.Equal(ResponseCode.GAMECONTROL_RESPONSE_ACHIEVEMENT_UNFINISHED, DataZip.DeSerialize<Response>(w.bytes).Code);
        // A refused claim awards nothing: no renown, no title and no entry in the achievement
        // list.
        Assert.Equal(0, alice.Honor);
        Assert.DoesNotContain("Unbeaten", alice.titleSet.titleset);
        Assert.Empty(alice.AchievementList.achievemnetlist);
    }
}
