// The hero page's jobs from the start: browse the heroes and see one's info, unlock one with coins, save the lineup
// or go back, pick a skin and a tower, choose a talent, and pick, upgrade and dismantle a weapon.
using UnityEngine;
using Xunit;

/// <summary>
/// Every test boots through Game.InMainMenu, so the player starts with Revolver, Sniper and Bazooka
/// unlocked and 8000 coins unless the call says otherwise. The tests then drive the hero page by
/// clicking scene paths and check both the page's texts and the player record held by Host.Server.
/// </summary>
public class HeroPageTests
{
    const string Menu = "UIRoot/MainMenuPanel(Clone)";
    /// <summary>
    /// Open is a whole click command on the first hero slot of the menu's hero show, and Sure
    /// likewise; Top and Info are path prefixes that end in a slash, so child names are appended
    /// directly.
    /// </summary>
    const string Open = "click " + Menu + "/Content/HeroShow/HeroShow0/0";
    const string Top = Menu + "/Content/HeroTopLeft/";
    const string Info = Top + "Panel/HeroInfo/";
    const string Sure = "click " + Menu + "/Content/HeroBottom/MainBottom/Btn-Sure";

    /// <summary>
    /// This reads the server's own record, found by the client's OnlyCode, so asserts on it show
    /// what the server stored rather than the client's CrossScene.AllInfo copy.
    /// </summary>
    static Define.AllInfo Player { get { return Host.Server.Players[CrossScene.AllInfo.OnlyCode]; } }

    [Fact]
    public void AnotherHeroIsBrowsedUnlockedWithCoinsAndSavedInTheLineup()
    {
        var game = Game.InMainMenu();
        game.Run(Open, "wait 30", "click " + Top + "List/HeroList/Content/Ninjia");
        Assert.Equal("Ninja", Game.TextAt(Info + "NameGround/Name"));
        Assert.Equal(" (locked)", Game.TextAt(Info + "NameGround/Locked"));
        Assert.Equal("\u201cA shadow with knives.\u201d", Game.TextAt(Info + "BackGround/Text"));
        Assert.Equal("3000", Game.TextAt(Info + "Unlock/Text"));
        // While the shown hero is still locked, the save button stays off.
        Assert.False(Game.Find(Menu + "/Content/HeroBottom/MainBottom/Btn-Sure").GetComponent<UnityEngine.UI.Button>().interactable);

        // Unlock asks first; the warning names the price shown on the button.
        game.Run("click " + Info + "Unlock");
        Assert.Equal("Pay 3000 coins to unlock Ninja?", Game.TextAt(Info + "Warning/Text"));
        game.Run("click " + Info + "Warning/Sure", "wait 10");
        // 8000 − 3000 = 5000 on the server, and the client's copy takes the same balance; the
        // Unlock button is then hidden by a zero scale rather than removed.
        Assert.Equal(5000, Player.GoldCoin);
        Assert.False(Player.PlayerOwn.playerown["Ninjia"].isLock);
        Assert.Equal(5000, CrossScene.AllInfo.GoldCoin);
        Assert.Equal(Vector3.zero, Game.Find(Info + "Unlock").transform.localScale);

        // Saving puts the hero in lineup slot 0 and in its hero config on the server, and the show
        // rebuilds with that hero's bone model.
        game.Run(Sure, "wait 30");
        Assert.Equal("Ninjia", Player.FightConfig.config[0].hero);
        Assert.Equal("Ninjia", Player.HeroConfig.heroConfig["Ninjia"].hero);
        Assert.NotNull(Game.Find(Menu + "/Content/HeroShow/HeroShow0/NinjiaBone(Clone)"));
    }

    [Fact]
    public void TheHeroPageOpensAgainAfterLoggingInAgain()
    {
        // The page's pooled effects (Back gives them to the pool) go with the menu scene; key B is the game's way to Login.
        var game = Game.InMainMenu();
        game.Run(Open, "wait 30", "click " + Menu + "/Content/HeroBottom/MainBottom/Btn-Back", "wait 30", "key B", "wait 10",
            "click Canvas/LandUI/PageQuickLand/LandBtn", "wait 10", "click Canvas/StartBtn", "wait 10",
            Open, "wait 30", "click " + Top + "List/HeroList/Content/Ninjia");
        // An exception logged anywhere in the round trip through Login fails the test, not only
        // one on the final page.
        Assert.DoesNotContain(game.Log, line => line.StartsWith("Exception"));
        Assert.Equal("Ninja", Game.TextAt(Info + "NameGround/Name"));
    }

    [Fact]
    public void AHeroWithoutEnoughCoinsIsRefused()
    {
        // With 500 coins against the 3000 price, the warning turns into a refusal, and confirming
        // it changes nothing on the server.
        var game = Game.InMainMenu("Bob", 500);
        game.Run(Open, "wait 30", "click " + Top + "List/HeroList/Content/Ninjia", "click " + Info + "Unlock");
        Assert.Equal("Not enough coins.", Game.TextAt(Info + "Warning/Text"));
        game.Run("click " + Info + "Warning/Sure", "wait 10");
        Assert.True(Player.PlayerOwn.playerown["Ninjia"].isLock);
        Assert.Equal(500, Player.GoldCoin);
    }

    [Fact]
    public void TheServerRefusesAHeroTheStoredCoinsDoNotPayForAndTheClientTakesItsBalance()
    {
        var game = Game.InMainMenu("Bob", 500);
        // Only the client's copy is raised to 8000, so the client lets the purchase through and
        // the server's 500 decides. The client then takes the server's balance and lock state
        // back.
        CrossScene.AllInfo.GoldCoin = 8000;
        game.Run(Open, "wait 30", "click " + Top + "List/HeroList/Content/Ninjia", "click " + Info + "Unlock",
            "click " + Info + "Warning/Sure", "wait 10");
        Assert.True(Player.PlayerOwn.playerown["Ninjia"].isLock);
        Assert.Equal(500, Player.GoldCoin);
        Assert.Equal(500, CrossScene.AllInfo.GoldCoin);
        Assert.True(CrossScene.AllInfo.PlayerOwn.playerown["Ninjia"].isLock);
    }

    [Fact]
    public void BackRestoresTheLineup()
    {
        var game = Game.InMainMenu();
        game.Run(Open, "wait 30", "click " + Top + "List/HeroList/Content/Bazooka");
        // Picking a hero on the page changes the current hero at once; Back undoes that, and the
        // server's lineup and the shown model stay Revolver.
        Assert.Equal("Bazooka", HeroListInfo.Instance.GetCurrentHeroInfo().hero);
        game.Run("click " + Menu + "/Content/HeroBottom/MainBottom/Btn-Back", "wait 30");
        Assert.Equal("Revolver", HeroListInfo.Instance.GetCurrentHeroInfo().hero);
        Assert.Equal("Revolver", Player.FightConfig.config[0].hero);
        Assert.NotNull(Game.Find(Menu + "/Content/HeroShow/HeroShow0/RevolverBone(Clone)"));
    }

    [Fact]
    public void ASkinNotOwnedCannotBeSavedAndAnOwnedOneIs()
    {
        var game = Game.InMainMenu();
        string skins = "click " + Top + "List/SkinList/Content/";
        game.Run(Open, "wait 30", "click " + Top + "Buttons/Btn-Skin", skins + "Cowboy");
        // A locked skin shows its name with " (locked)" and its unlock condition, and the save
        // button is off.
        Assert.Equal("Cowboy (locked)", Game.TextAt(Top + "Panel/SkinConditionInfo/SkinName"));
        Assert.Equal("Win 10 matches with Revolver", Game.TextAt(Top + "Panel/SkinConditionInfo/Condition"));
        Assert.False(Game.Find(Menu + "/Content/HeroBottom/MainBottom/Btn-Sure").GetComponent<UnityEngine.UI.Button>().interactable);
        game.Run("click " + Menu + "/Content/HeroBottom/MainBottom/Btn-Back", "wait 30");

        // Added to the client's copy between openings, the skin is treated as owned the next time
        // the page opens, and saving stores it in both lineup slot 0 and the hero config.
        CrossScene.AllInfo.PlayerOwn.playerown["Revolver"].SkinInfo.Add("Cowboy");
        game.Run(Open, "wait 30", "click " + Top + "Buttons/Btn-Skin", skins + "Cowboy");
        Assert.Equal("Cowboy", Game.TextAt(Top + "Panel/SkinConditionInfo/SkinName"));
        Assert.Equal("A hat and a poncho.", Game.TextAt(Top + "Panel/SkinConditionInfo/ConditionInfo"));
        game.Run(Sure, "wait 30");
        Assert.Equal("Cowboy", Player.FightConfig.config[0].skin);
        Assert.Equal("Cowboy", Player.HeroConfig.heroConfig["Revolver"].skin);
    }

    [Fact]
    public void AnOwnedTowerIsPickedForTheLineup()
    {
        var game = Game.InMainMenu();
        // Tower "2" is added to the client's copy and the server's record alike; tower 4 is left
        // unowned so that it shows as locked.
        CrossScene.AllInfo.Towers.towers.Add("2");
        Player.Towers.towers.Add("2");
        game.Run(Open, "wait 30", "click " + Top + "Buttons/Btn-Tower", "click " + Top + "List/TowerList/Content/4", "wait 30");
        Assert.Equal("Fort (locked)", Game.TextAt(Top + "Panel/TowerInfo/Name"));
        game.Run("click " + Top + "List/TowerList/Content/2", "wait 30");
        Assert.Equal("Shield", Game.TextAt(Top + "Panel/TowerInfo/Name"));
        Assert.Equal("Blocks one shot a round.", Game.TextAt(Top + "Panel/TowerInfo/Info"));
        game.Run(Sure, "wait 30");
        // The saved tower lands in both of the first two lineup slots.
        Assert.Equal("2", Player.FightConfig.config[0].tower);
        Assert.Equal("2", Player.FightConfig.config[1].tower);
    }

    [Fact]
    public void ATalentIsChosenOnTheTalentTab()
    {
        var game = Game.InMainMenu();
        string talent = Top + "Panel/TanlentInfo/";
        // Clicking a talent opens its options 3_1 and 3_2; choosing one removes the talent's own
        // button and the other option, leaving only the choice.
        game.Run(Open, "wait 30", "click " + Top + "Buttons/Btn-Talent", "click " + talent + "Tanlent3");
        Assert.Equal("弹夹下限", Game.TextAt(talent + "Tanlent3_1/Text1"));
        Assert.NotNull(Game.Find(talent + "Tanlent3_2"));
        game.Run("click " + talent + "Tanlent3_1");
        Assert.Null(Game.Find(talent + "Tanlent3"));
        Assert.Null(Game.Find(talent + "Tanlent3_2"));
        Assert.NotNull(Game.Find(talent + "Tanlent3_1"));
    }

    const string Weapons = Top + "List/WeaponList/Content/";
    const string WeaponInfo = Top + "Panel/WeaponInfo/";
    const string Upgrade = Menu + "/Content/WeaponUpgradePanel/";

    [Fact]
    public void AWeaponIsPickedUpgradedWithTwoOthersAndOneDismantled()
    {
        var game = Game.InMainMenu();
        // Selecting weapon 3 makes it the current hero's weapon at once, before anything is saved.
        game.Run(Open, "wait 30", "click " + Top + "Buttons/Btn-Weapon", "click " + Weapons + "3");
        Assert.Equal("Plain \u201cThunderer\u201d", Game.TextAt(WeaponInfo + "InfoPanel/Name"));
        Assert.Equal("0/200", Game.TextAt(WeaponInfo + "InfoPanel/Exp"));
        Assert.Equal("58", Game.TextAt(WeaponInfo + "InfoPanel/Attack/Text"));
        Assert.Equal("3", HeroListInfo.Instance.GetCurrentHeroInfo().weapon);

        // In upgrade mode, clicking weapons 1 and 2 picks them as material: the panel shows the
        // experience they give (+302) and the coin price (1500).
        game.Run("click " + WeaponInfo + "Btn-Upgrade", "click " + Weapons + "1", "click " + Weapons + "2");
        Assert.Equal("+302", Game.TextAt(WeaponInfo + "InfoPanel/ExpGot"));
        Assert.Equal("1500", Game.TextAt(Upgrade + "Text-Reinforced/Text"));
        game.Run("click " + Upgrade + "Btn-Reinforced", "wait 10");
        var revolver = Player.PlayerOwn.playerown["Revolver"].WeaponInfo;
        Assert.False(revolver.ContainsKey("1") || revolver.ContainsKey("2"));
        // The materials are removed and their 302 experience goes to weapon 3; 8000 − 1500 = 6500
        // on both sides.
        Assert.Equal(302, revolver["3"].Exp);
        Assert.Equal(6500, Player.GoldCoin);
        Assert.Equal(6500, CrossScene.AllInfo.GoldCoin);
        // 302 passes the 200 on the bar, so the display reads 302 − 200 = 102 of the next bar of
        // 300, and attack rises from 58 to 62.
        Assert.Equal("102/300", Game.TextAt(WeaponInfo + "InfoPanel/Exp"));
        Assert.Equal("62", Game.TextAt(WeaponInfo + "InfoPanel/Attack/Text"));
        Assert.Null(Game.Find(Weapons + "1"));

        // Weapon 4 picked in the panel offers dismantling for 100; dismantling it removes the
        // weapon and pays 6500 + 100 = 6600.
        game.Run("click " + Weapons + "4");
        Assert.Equal("100", Game.TextAt(Upgrade + "Text-Disintegration/Text"));
        game.Run("click " + Upgrade + "Btn-Disintegration", "wait 10");
        Assert.False(revolver.ContainsKey("4"));
        Assert.Equal(6600, Player.GoldCoin);
        Assert.Equal(6600, CrossScene.AllInfo.GoldCoin);
        Assert.Null(Game.Find(Weapons + "4"));
    }

    [Fact]
    public void AnUpgradeTheStoredCoinsDoNotPayForIsRefused()
    {
        var game = Game.InMainMenu("Bob", 100);
        // The server holds 100 and only the client's copy is raised, so the client sends the
        // upgrade. The server keeps both materials, weapon 3's experience and its coins, and the
        // log must hold the toast line word for word.
        CrossScene.AllInfo.GoldCoin = 8000;
        game.Run(Open, "wait 30", "click " + Top + "Buttons/Btn-Weapon", "click " + Weapons + "3",
            "click " + WeaponInfo + "Btn-Upgrade", "click " + Weapons + "1", "click " + Weapons + "2",
            "click " + Upgrade + "Btn-Reinforced", "wait 10");
        var revolver = Player.PlayerOwn.playerown["Revolver"].WeaponInfo;
        Assert.True(revolver.ContainsKey("1") && revolver.ContainsKey("2"));
        Assert.Equal(0, revolver["3"].Exp);
        Assert.Equal(100, Player.GoldCoin);
        Assert.Contains("Toust: Coin Not Enouth", game.Log);
    }

    [Fact]
    public void WithoutTheCoinsTheUpgradeButtonIsOff()
    {
        var game = Game.InMainMenu("Bob", 100);
        game.Run(Open, "wait 30", "click " + Top + "Buttons/Btn-Weapon", "click " + Weapons + "3",
            "click " + WeaponInfo + "Btn-Upgrade", "click " + Weapons + "1");
        // Here the client's own balance of 100 is left alone, so the reinforce button is already
        // off once a material is picked.
        Assert.False(Game.Find(Upgrade + "Btn-Reinforced").GetComponent<UnityEngine.UI.Button>().interactable);
    }
}
