// The main menu's jobs from the start: the menu and its panel stack, the quit dialog, the game mode, titles, the
// studio, the settings language and the encyclopedia.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Every test starts in the main menu through Game.InMainMenu. Panels are clones under UIRoot,
/// while the quit dialog and the settings window live under DontDestroyCanvas.
/// </summary>
public class MainMenuTests
{
    const string Menu = "UIRoot/MainMenuPanel(Clone)";
    const string Top = Menu + "/Content/MainTopLeft/";
    const string Learn = "UIRoot/LearnPanel(Clone)";
    const string Title = "UIRoot/TitlePanel(Clone)";
    const string Studio = "UIRoot/StudioPanel(Clone)";

    [Fact]
    public void TheMenuShowsThePlayerAndPanelsPushAndPopAndTheQuitDialogCloses()
    {
        var game = Game.InMainMenu("Alice");
        // The menu's scene is named "New Scene".
        Assert.Equal("New Scene", SceneManager.GetActiveScene().name);
        Assert.Equal("Alice", Game.TextAt(Menu + "/Content/MainBottom/Bottom/Icon/PlayerName"));
        // The name shows at once, but the coin, level and rank texts are read only after a long
        // wait.
        game.Run("wait 1000");
        Assert.Equal("8000", Game.TextAt("UIRoot/CoinPanel/Coin/Text"));
        Assert.Equal("Lv.1", Game.TextAt(Menu + "/Content/MainBottom/Bottom/Icon/LableIcon/Level"));
        Assert.Equal("Bronze", Game.TextAt(Menu + "/Content/MainBottom/Bottom/Icon/LableIcon/Title"));

        game.Run("click " + Top + "Btn-Novice");
        // Panels push and pop by moving, not by being turned off: the learn panel comes to zero
        // while the menu content moves up to y 2000. Back parks the learn panel at y 4000 and
        // brings the content back.
        Assert.Equal(Vector3.zero, Game.Find(Learn).transform.localPosition);
        Assert.Equal(2000f, Game.Find(Menu + "/Content").transform.localPosition.y);
        game.Run("click " + Learn + "/Back");
        Assert.Equal(4000f, Game.Find(Learn).transform.localPosition.y);
        Assert.Equal(Vector3.zero, Game.Find(Menu + "/Content").transform.localPosition);

        game.Run("click " + Top + "Btn-Quit");
        Assert.Equal("Quit the game?", Game.TextAt("DontDestroyCanvas/QuitGamePanel/Bg/Text"));
        game.Run("click DontDestroyCanvas/QuitGamePanel/Bg/Btn-Cancel");
        // Cancel destroys the dialog, and QuitRequested, which each Game resets, stays false.
        Assert.Null(Game.Find("DontDestroyCanvas/QuitGamePanel"));
        Assert.False(Application.QuitRequested);
    }

    [Fact]
    public void TheGameModeKeepsGroupRefusesChallengeAndAnOfflineModeLoadsTheBattle()
    {
        var game = Game.InMainMenu();
        game.Run("click " + Menu + "/Content/MainBottom/PvpMode");
        // The mode panel shows and hides through its CanvasGroup's alpha.
        Assert.Equal(1f, Game.Find("UIRoot/GameModePanel(Clone)").GetComponent<CanvasGroup>().alpha);
        game.Run("click UIRoot/GameModePanel(Clone)/GameModeGround/Mode2");
        Assert.Equal(FightMode.Group, HeroListInfo.Instance.currentFightMode);
        // The mode button's text keeps its exact inner spaces.
        Assert.Equal("3     3", Game.TextAt(Menu + "/Content/MainBottom/PvpMode/Text"));
        Assert.Equal(0f, Game.Find("UIRoot/GameModePanel(Clone)").GetComponent<CanvasGroup>().alpha);

        game.Run("click " + Menu + "/Content/MainBottom/PvpMode", "click UIRoot/GameModePanel(Clone)/GameModeGround/Mode1");
        // Mode1 leaves the current fight mode at Group.
        Assert.Equal(FightMode.Group, HeroListInfo.Instance.currentFightMode);

        game.Run("click UIRoot/GameModePanel(Clone)/GameModeGround/Mode3", "wait 2");
        Assert.Equal(FightMode.Challenge, HeroListInfo.Instance.standAloneFightMode);
        // The battle load counts as done if the scene became active or if the engine logged that
        // it is not in the build, so the test holds either way.
        Assert.True(SceneManager.GetActiveScene().name == "daytime_nobody"
            || game.Log.Contains("[Engine] LoadScene(\"daytime_nobody\"): scene not in the build"));
    }

    [Fact]
    public void ATitleIsChosenTakenAtRandomClearedAndSaved()
    {
        var game = Game.InMainMenu();
        // The server's record is used to check what a save stores.
        var player = Host.Server.Players[CrossScene.AllInfo.OnlyCode];
        game.Run("click " + Menu + "/Content/MainBottom/Btn-Title/Title/Button");
        game.Run("click " + Title + "/TitleScroll/Viewport/Content/Titleitem(Clone)");
        Assert.Equal("Swift", Game.TextAt(Title + "/TitleBlank/Title0/Content/Text"));
        Assert.Equal("Swift", Game.TextAt(Title + "/Resulttitle/Text"));

        // Clear empties the result; Random picks one of the owned titles and marks the client's
        // title as random.
        game.Run("click " + Title + "/Btn-Clear");
        Assert.Equal("", Game.TextAt(Title + "/Resulttitle/Text"));
        game.Run("click " + Title + "/Random");
        Assert.Contains(Game.TextAt(Title + "/Resulttitle/Text"), new[] { "Swift", "Iron", "Wolves" });
        Assert.Equal(1, CrossScene.AllInfo.title.isRandom);

        string chosen = Game.TextAt(Title + "/Resulttitle/Text");
        // Saving puts the shown title in the server's first title slot with the random flag, and
        // the menu's title button shows it.
        game.Run("click " + Title + "/Btn-Sure", "wait 5");
        Assert.Equal(chosen, player.title.title[0]);
        Assert.Equal(1, player.title.isRandom);
        Assert.Equal(chosen, Game.TextAt(Menu + "/Content/MainBottom/Btn-Title/Title"));
    }

    [Fact]
    public void ATitleThePlayerDoesNotOwnIsNotSaved()
    {
        var game = Game.InMainMenu();
        var player = Host.Server.Players[CrossScene.AllInfo.OnlyCode];
        // "Cheat" is put at the top of the client's title set only, so the first list item is that
        // title; the server stores an empty title instead.
        CrossScene.AllInfo.titleSet.titleset.Insert(0, "Cheat");
        game.Run("click " + Menu + "/Content/MainBottom/Btn-Title/Title/Button",
            "click " + Title + "/TitleScroll/Viewport/Content/Titleitem(Clone)",
            "click " + Title + "/Btn-Sure", "wait 5");
        Assert.Equal("", player.title.title[0]);
    }

    [Fact]
    public void ATitleTakenBackWithBackIsNotKept()
    {
        var game = Game.InMainMenu();
        game.Run("click " + Menu + "/Content/MainBottom/Btn-Title/Title/Button",
            "click " + Title + "/TitleScroll/Viewport/Content/Titleitem(Clone)", "click " + Title + "/Btn-Back");
        Assert.Equal("", CrossScene.AllInfo.title.title[0]);
        game.Run("click " + Menu + "/Content/MainBottom/Btn-Title/Title/Button");
        Assert.Equal("", Game.TextAt(Title + "/Resulttitle/Text"));
    }

    [Fact]
    public void AStudioProjectIsResearchedWithCoins()
    {
        var game = Game.InMainMenu();
        var player = Host.Server.Players[CrossScene.AllInfo.OnlyCode];
        string project = Studio + "/ScrollView/Viewport/Content/Project1";
        // Opened twice: one research pays once.
        game.Run("click " + Top + "Btn-Studio", "click " + Studio + "/Btn-Back");
        game.Run("click " + Top + "Btn-Studio", "click " + project, "click " + Studio + "/Btn-Sure");
        Assert.Equal("Pay 1000 coins to raise Firepower to level 1?", Game.TextAt(Studio + "/Warning/Text"));
        game.Run("click " + Studio + "/Warning/Sure", "wait 5");
        Assert.Equal(7000, player.GoldCoin);
        // After the research, the project's name carries its new level, the next price reads 1900,
        // and its effect text is shown.
        Assert.Equal(1, player.Pve.Technologys[10001].Level);
        Assert.Equal(7000, CrossScene.AllInfo.GoldCoin);
        Assert.Equal("Firepower \u2160", Game.TextAt(project + "/Name"));
        Assert.Equal("1900", Game.TextAt(project + "/Price"));
        Assert.Equal("Hero attack +2%", Game.TextAt(project + "/ContentView/Viewport/Content"));
    }

    [Fact]
    public void ResearchWithoutEnoughCoinsIsRefused()
    {
        var game = Game.InMainMenu("Bob", 500);
        var player = Host.Server.Players[CrossScene.AllInfo.OnlyCode];
        // Sure is pressed without clicking a project; with 500 coins the warning refuses, and
        // confirming it leaves the coins and the research list unchanged.
        game.Run("click " + Top + "Btn-Studio", "click " + Studio + "/Btn-Sure");
        Assert.Equal("Not enough coins.", Game.TextAt(Studio + "/Warning/Text"));
        game.Run("click " + Studio + "/Warning/Sure", "wait 5");
        Assert.Equal(500, player.GoldCoin);
        Assert.Empty(player.Pve.Technologys);
    }

    [Fact]
    public void TheSettingsSwitchTheLanguage()
    {
        var game = Game.InMainMenu();
        // The settings window is a clone under DontDestroyCanvas; this path is its language toggle
        // group.
        string group = "DontDestroyCanvas/MainSetting(Clone)/MainPanel/Spage(Clone)/Scroll View/Viewport/Content/SToggleGroup(Clone)";
        game.Run("click " + Top + "Btn-System");
        Assert.Equal("Language:", Game.TextAt("UIRoot/SystemPanel(Clone)/Panel/Language"));
        game.Run("click UIRoot/SystemPanel(Clone)/Panel/Language");
        Assert.Equal("English", Game.TextAt(group + "/Label"));
        // Next switches to Simplified Chinese, and the choice is written to PlayerPrefs under
        // "Language" as the enum's int. Previous goes back to English.
        game.Run("click " + group + "/Next");
        Assert.Equal("简体中文", Game.TextAt(group + "/Label"));
        Assert.Equal(ENUM_LANGUAGE.SCN, Language.Current);
        Assert.Equal((int)ENUM_LANGUAGE.SCN, PlayerPrefs.GetInt("Language"));
        game.Run("click " + group + "/Previous");
        Assert.Equal("English", Game.TextAt(group + "/Label"));
        Assert.Equal(ENUM_LANGUAGE.EN, Language.Current);
        // A click on the window's root closes and destroys it.
        game.Run("click DontDestroyCanvas/MainSetting(Clone)");
        Assert.Null(Game.Find("DontDestroyCanvas/MainSetting(Clone)"));
    }

    [Fact]
    public void TheLearnAndBaikePanelsShowTheirTexts()
    {
        var game = Game.InMainMenu();
        game.Run("click " + Menu + "/Baike");
        // The encyclopedia panel is shown by a scale of one.
        Assert.Equal(Vector3.one, Game.Find(Menu + "/Baike/BaikePanel").transform.localScale);
        Assert.Equal("Main menu", Game.TextAt(Menu + "/Baike/BaikePanel/Baike_Menu_Title"));

        string titles = Learn + "/Title/Scroll View/Viewport/Content/";
        string kinds = Learn + "/Kind/Scroll View/Viewport/Content/";
        game.Run("click " + Top + "Btn-Novice");
        Assert.Equal("Heroes", Game.TextAt(titles + "Hero/Text"));
        Assert.Equal("Win matches to earn renown; renown raises your rank.", Game.TextAt(Learn + "/Content/Text"));
        game.Run("click " + titles + "Hero", "click " + kinds + "Kind2");
        Assert.Equal("Weapons", Game.TextAt(kinds + "Kind2/Text"));
        Assert.Equal("Upgrade a weapon with the ones you do not use.", Game.TextAt(Learn + "/Content/Text"));
        // Under the Hero title, Kind3 is hidden by a zero scale.
        Assert.Equal(Vector3.zero, Game.Find(kinds + "Kind3").transform.localScale);

        game.Run("click " + Learn + "/Guide", "wait 2");
        // Guide loads the NoviceGuide scene; as with the battle, a logged "not in the build"
        // counts as well.
        Assert.True(SceneManager.GetActiveScene().name == "NoviceGuide"
            || game.Log.Contains("[Engine] LoadScene(\"NoviceGuide\"): scene not in the build"));
    }
}
