/*
 * Drives the account flow end to end through the Game helper and checks three things: the client's
 * scene objects, the Host.Server account and player records, and the Log. The flows covered are
 * registering, refusing a taken or illegal name, activating with a code, logging in, quick-start
 * guests, binding a guest to a new account, and naming a new player. Each test chains Register,
 * Activate and LogIn, or scripted Run commands (click, type, wait), and then reads
 * Host.Server.Accounts, Host.Server.Players, CrossScene.AllInfo, the Log and scene objects found
 * by path.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AccountTests
{
    [Fact]
    public void RegisterMakesAnAccountAndATakenOneIsRefused()
    {
        var game = new Game().Register("alice01", "secret12");
        Assert.True(Host.Server.Accounts.ContainsKey("alice01"));
        // A second Register of the same name must leave the first password stored and put the
        // Register Exsit toast in the Log.
        game.Activate("CODE1").Register("alice01", "other123");
        Assert.Equal("secret12", Host.Server.Accounts["alice01"].Password);
        Assert.Contains("Toust: Register Exsit", game.Log);
    }

    [Fact]
    public void AnIllegalAccountIsNotSent()
    {
        // The name 1abc is refused before anything reaches the server: the account table stays
        // empty and only an Account toast is logged.
        var game = new Game().Register("1abc", "secret12");
        Assert.Empty(Host.Server.Accounts);
        Assert.Contains(game.Log, l => l.StartsWith("Toust: Account:"));
    }

    [Fact]
    public void ActivateTakesTheCode()
    {
        var game = new Game().Register("bob0001", "secret12");
        // Registration alone leaves the activation panel open; entering the code sets Active and
        // ActiveCode on the server record, closes the panel and shows the land page.
        Assert.NotNull(Game.Find("Canvas/ActiveAccountPanel"));
        game.Activate("CODE42");
        Assert.True(Host.Server.Accounts["bob0001"].Active);
        Assert.Equal("CODE42", Host.Server.Accounts["bob0001"].ActiveCode);
        Assert.Null(Game.Find("Canvas/ActiveAccountPanel"));
        Assert.NotNull(Game.Find("Canvas/LandUI/PageLand"));
    }

    [Fact]
    public void LogInLoadsThePlayerAndAsksANewOneForAName()
    {
        new Game().Register("carol01", "secret12").Activate("CODE1").LogIn("carol01", "secret12");
        // A successful login copies the account's UserCode into CrossScene.AllInfo.OnlyCode. A
        // player with no name gets the rename panel and start button instead of the land UI, and
        // the account is remembered in PlayerPrefs under selected_account.
        Assert.Equal(Host.Server.Accounts["carol01"].UserCode, CrossScene.AllInfo.OnlyCode);
        Assert.NotNull(Game.Find("Canvas/RenamePanel"));
        Assert.NotNull(Game.Find("Canvas/StartBtn"));
        Assert.Null(Game.Find("Canvas/LandUI"));
        Assert.Equal("carol01", PlayerPrefs.GetString("selected_account"));
    }

    [Fact]
    public void AWrongPasswordIsRefused()
    {
        var game = new Game().Register("dave001", "secret12").Activate("CODE1");
        // OnlyCode is captured first so the refused login can be shown to leave it unchanged.
        string before = CrossScene.AllInfo.OnlyCode;
        game.LogIn("dave001", "wrong123");
        Assert.Contains("Toust: Password Error", game.Log);
        Assert.Equal(before, CrossScene.AllInfo.OnlyCode);
        Assert.NotNull(Game.Find("Canvas/LandUI/PageLand"));
    }

    [Fact]
    public void QuickStartMakesAGuestThatLogsInFromTheSavedAccount()
    {
        // Quick start creates exactly one account, since Single throws on any other count; the
        // wait lets the server's reply arrive.
        var game = new Game().Run("click Canvas/LandUI/PageLand/QuickStartBtn", "wait 5");
        var guest = Host.Server.Accounts.Values.Single();
        // The quick land page labels the guest with its server-side Name behind a fixed prefix.
        Assert.Equal("游客@" + guest.Name, Game.Find("Canvas/LandUI/PageQuickLand/UserName").GetComponent<UnityEngine.UI.Text>().text);
        game.Run("click Canvas/LandUI/PageQuickLand/LandBtn", "wait 10");
        Assert.Equal(guest.UserCode, CrossScene.AllInfo.OnlyCode);
    }

    [Fact]
    public void BindTurnsTheGuestIntoTheNewAccount()
    {
        var game = new Game().Run("click Canvas/LandUI/PageLand/QuickStartBtn", "wait 5");
        // The guest's UserCode is kept to prove that binding re-keys the same account under
        // erin001 rather than adding a second one.
        string code = Host.Server.Accounts.Values.Single().UserCode;
        game.Run("click Canvas/LandUI/PageQuickLand/BindBtn",
            "type Canvas/LandUI/PageBind/UserName erin001",
            "type Canvas/LandUI/PageBind/Password secret12",
            "type Canvas/LandUI/PageBind/ConfirmPassword secret12",
            "click Canvas/LandUI/PageBind/BindBtn", "wait 10");
        Assert.Equal(code, Host.Server.Accounts["erin001"].UserCode);
        Assert.Single(Host.Server.Accounts);
        Assert.Equal(code, CrossScene.AllInfo.OnlyCode);
    }

    [Fact]
    public void NamingStoresTheNameAndATooLongOneIsRefused()
    {
        // The overlong name is typed first; the server must still hold no name for the player
        // before the valid one is tried.
        var game = new Game().Run("click Canvas/LandUI/PageLand/QuickStartBtn", "wait 5",
            "click Canvas/LandUI/PageQuickLand/LandBtn", "wait 10",
            "type Canvas/RenamePanel/Image/InputField AVeryLongPlayerName",
            "click Canvas/RenamePanel/Image/ButtonConfirm", "wait 5");
        string code = CrossScene.AllInfo.OnlyCode;
        Assert.Null(Host.Server.Players[code].Name);
        game.Run("type Canvas/RenamePanel/Image/InputField Alice", "click Canvas/RenamePanel/Image/ButtonConfirm", "wait 10");
        Assert.Equal("Alice", Host.Server.Players[code].Name);
        Assert.Equal("Alice", CrossScene.AllInfo.Name);
        // Once a name is stored, the client moves on to the NoviceGuide scene.
        Assert.Equal("NoviceGuide", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
