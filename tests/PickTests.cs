// The local two-player pick screen "MainScene" from the start: each side picks a hero (and a skin) on its carousel
// and Fight goes through "Loading" to the battle; in 3v3 both teams must be full.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PickTests
{
    /// <summary>The battle first (it loads the languages, and its hero-change button is the game's way here), then MainScene.</summary>
    static Game OnPickScreen()
    {
        // Each "wait" runs the named scene for frames, so the battle scene has run 50 frames
        // before MainScene is opened.
        return new Game().Run("scene daytime_nobody", "wait 50", "scene MainScene", "wait 20");
    }

    [Fact]
    public void EachSideTapsAHeroAndFightLoadsTheBattle()
    {
        var game = OnPickScreen();
        // Before any tap the left side already shows Revolver, the default pick that later fills
        // the first 3v3 slot.
        Assert.Equal("Revolver", CrossScene.Left.Role);
        game.Run("touch LeftGroup/Ninjia(Clone) 3", "wait 30", "touch RightGroup/Sniper(Clone) 3", "wait 30");
        Assert.Equal("Ninjia", CrossScene.Left.Role);
        Assert.Equal("Sniper", CrossScene.Right.Role);
        // The role key is "Ninjia" while the intro shows "Ninja", so the role and the shown name
        // are checked apart.
        Assert.StartsWith("<size=50><color=#FFD700>Ninja</color>", Game.TextAt("Canvas/Left/Intro/Text"));
        Assert.StartsWith("<size=50><color=#FFD700>Sniper</color>", Game.TextAt("Canvas/Right/Intro/Text"));

        game.Run("click Canvas/Fight", "wait 5");
        Assert.Equal("daytime_nobody", Loading.scene);
        Assert.Equal("daytime_nobody", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ASkinIsPickedOnTheSkinCarousel()
    {
        var game = OnPickScreen();
        game.Run("click Canvas/Left/Skin", "wait 5", "touch LeftSkinPos/Revolver(Clone)/Cowboy(Clone) 3", "wait 30");
        Assert.Equal("Cowboy", CrossScene.Left.Skin);
        // The chosen skin also replaces the look of the hero on the pick carousel.
        Assert.NotNull(Game.Find("LeftGroup/Revolver(Clone)/Cowboy(Clone)"));
    }

    [Fact]
    public void In3v3FightIsRefusedUntilBothTeamsAreFull()
    {
        var game = new Game().Run("scene daytime_nobody", "wait 50");
        // Set after the battle scene and before MainScene loads, so the pick screen opens in its
        // 3v3 layout.
        CrossScene.isMPVP = true;
        game.Run("scene MainScene", "wait 20");
        string left = "click Canvas/LeftMpvp/Btns/", right = "click Canvas/RightMpvp/Btns/";
        // A slot button stores the hero shown at that moment, so "1" takes the default Revolver,
        // "2" Ninjia and "3" Sniper.
        game.Run(left + "1", "touch LeftGroup/Ninjia(Clone) 3", "wait 30", left + "2", "touch LeftGroup/Sniper(Clone) 3", "wait 30", left + "3");
        // The right team stops at two of three slots, so Fight must be refused.
        game.Run(right + "1", "touch RightGroup/Bazooka(Clone) 3", "wait 30", right + "2");
        game.Run("click Canvas/Fight", "wait 5");
        Assert.Contains("Toust: 人没选完", game.Log);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);

        game.Run("touch RightGroup/Clown(Clone) 3", "wait 30", right + "3", "click Canvas/Fight", "wait 5");
        Assert.Equal(new[] { "Revolver", "Ninjia", "Sniper" }, System.Array.ConvertAll(CrossScene.LeftTeam, i => i.Role));
        Assert.Equal(new[] { "Revolver", "Bazooka", "Clown" }, System.Array.ConvertAll(CrossScene.RightTeam, i => i.Role));
        Assert.Equal("daytime_nobody", SceneManager.GetActiveScene().name);
    }
}
