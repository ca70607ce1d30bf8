// The shop's jobs from the start: open it from the coin panel, buy a limited-time item, not enough coins refused,
// refresh it (coins, ad), buy a supply box; every coin panel follows the balance. The older shop screen ("Shop",
// ShopMain): a skin bought through its purchase window; a weapon dearer than the coins refused there.
using System.Linq;
using Define;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    const string Shop = "UIRoot/ShopPanel(Clone)";
    /// <summary>
    /// The limited-time items sit under this path as Shopitem-0, Shopitem-1 and so on.
    /// </summary>
    const string Items = Shop + "/Scroll View/Viewport/Content/LimitTime/GameObject/";

    /// <summary>
    /// The server's record for the logged-in player, checked against the client's copy in
    /// CrossScene.AllInfo.
    /// </summary>
    static AllInfo Stored() { return Host.Server.Players[CrossScene.AllInfo.OnlyCode]; }

    [Fact]
    public void ALimitedTimeItemIsBoughtWithCoins()
    {
        var game = Game.InMainMenu("Alice", 8000).Run("click UIRoot/CoinPanel/Btn-Shop");
        Assert.Equal("Hawk", Game.TextAt(Items + "Shopitem-0/Background/Title"));
        Assert.Equal("1000", Game.TextAt(Items + "Shopitem-0/Price/Text"));

        // Buying Hawk for 1000 takes 8000 to 7000 and adds the title on both the server and the
        // client; the slot's title then changes to the sold text.
        game.Run("click " + Items + "Shopitem-0/Price", "wait 5");
        Assert.Equal(7000, Stored().GoldCoin);
        Assert.Contains("Hawk", Stored().titleSet.titleset);
        Assert.Equal(7000, CrossScene.AllInfo.GoldCoin);
        Assert.Equal("Hawk", CrossScene.AllInfo.titleSet.titleset[0]);
        Assert.Equal("商品 已出售", Game.TextAt(Items + "Shopitem-0/Background/Title"));
        // The coin panel rolls toward a new balance over frames, so the text is only checked after
        // the wait.
        game.Run("wait 1000");
        Assert.Equal("7000", Game.TextAt("UIRoot/CoinPanel/Coin/Text"));
    }

    [Fact]
    public void AnItemDearerThanTheCoinsIsRefused()
    {
        var game = Game.InMainMenu("Alice", 8000).Run("click UIRoot/CoinPanel/Btn-Shop");
        Assert.Equal("12000", Game.TextAt(Items + "Shopitem-3/Price/Text"));
        // At 12000 the item costs more than 8000, so its button is disabled.
        Assert.False(Game.Find(Items + "Shopitem-3/Price").GetComponent<Button>().interactable);

        // The server holds the balance: coins spent elsewhere since the page was shown refuse the purchase there.
        Stored().GoldCoin = 500;
        // The server now holds only 500, so the 1000 purchase is refused: the balance, the titles
        // and the item's stock of 1 stay unchanged.
        game.Run("click " + Items + "Shopitem-0/Price", "wait 5");
        Assert.Equal(500, Stored().GoldCoin);
        Assert.DoesNotContain("Hawk", Stored().titleSet.titleset);
        Assert.Equal(1, Stored().Shoplist.pages["SHOP"].page[0].Num);
    }

    [Fact]
    public void TheLimitedTimePageIsRefreshedWithCoinsByAnAdAndWhenItsTimeRunsOut()
    {
        var game = Game.InMainMenu("Alice", 8000).Run("click UIRoot/CoinPanel/Btn-Shop");
        // A coin refresh costs 3000 (8000 to 5000) and brings a new first item.
        game.Run("click " + Shop + "/Scroll View/Viewport/Content/LimitTime/Kind/Time/RefreshCoin", "wait 5");
        Assert.Equal(5000, Stored().GoldCoin);
        Assert.Equal(5000, CrossScene.AllInfo.GoldCoin);
        Assert.Equal("Mist", Game.TextAt(Items + "Shopitem-0/Background/Title"));

        // No rewarded video is ever filled: the interstitial that the main menu loaded is shown instead.
        game.Run("click " + Shop + "/Scroll View/Viewport/Content/LimitTime/Kind/Time/RefreshAd", "wait 5");
        Assert.Equal("Reef", Game.TextAt(Items + "Shopitem-0/Background/Title"));
        // The ad refresh changes the items without charging coins.
        Assert.Equal(5000, Stored().GoldCoin);

        // Four hours after the last refresh, the page refreshes itself.
        long fourHoursAgo = ServerStandIn.GameServer.ShopNow() - 4 * 3600 * 1000L - 1000;
        Stored().ShopFlushTime = fourHoursAgo;
        CrossScene.AllInfo.ShopFlushTime = fourHoursAgo;
        // Leaving and reopening the shop runs the expiry check, which refreshes the page and moves
        // the flush time forward.
        game.Run("click " + Shop + "/Btn-Back", "click UIRoot/CoinPanel/Btn-Shop", "wait 5");
        Assert.Equal("Hawk", Game.TextAt(Items + "Shopitem-0/Background/Title"));
        Assert.True(Stored().ShopFlushTime > fourHoursAgo);
    }

    [Fact]
    public void TheCoinPanelShowsTheBalanceAndRollsToEachChange()
    {
        const string coins = "UIRoot/CoinPanel/Coin/Text";
        var game = Game.InMainMenu("Alice", 8000).Run("wait 1000");
        Assert.Equal("8000", Game.TextAt(coins));
        // The panel is registered in CrossScene.CoinManager, which is how balance changes reach
        // it.
        Assert.Contains(Game.Find("UIRoot/CoinPanel").GetComponent<CoinPanel>(), CrossScene.CoinManager);

        // Shopitem-2 costs 3000; after 100 waits the text is somewhere between the old and new
        // balances.
        game.Run("click UIRoot/CoinPanel/Btn-Shop", "click " + Items + "Shopitem-2/Price", "wait 100");
        int rolling = int.Parse(Game.TextAt(coins));
        Assert.InRange(rolling, 5001, 7999);
        game.Run("wait 1000");
        Assert.Equal("5000", Game.TextAt(coins));

        // A coin refresh takes another 3000, from 5000 to 2000.
        game.Run("click " + Shop + "/Scroll View/Viewport/Content/LimitTime/Kind/Time/RefreshCoin", "wait 1000");
        Assert.Equal("2000", Game.TextAt(coins));
        Assert.Equal(2000, Stored().GoldCoin);
    }

    [Fact]
    public void ASupplyBoxIsBoughtAndItsPrizesShownAndAdded()
    {
        const string Open = "UIRoot/BoxOpenPanel(Clone)/";
        var game = Game.InMainMenu("Alice", 8000).Run("click UIRoot/CoinPanel/Btn-Shop");
        string box = Shop + "/Scroll View/Viewport/Content/ShopBox/GameObject/ShopBox-1/Price";
        Assert.Equal("1000", Game.TextAt(box + "/Text"));

        // The box costs 1000 (8000 to 7000); it yields a Hawk title, which must appear only once,
        // and a second tower.
        game.Run("click " + box, "wait 5");
        Assert.Equal(7000, Stored().GoldCoin);
        Assert.Equal(new[] { "Hawk" }, Stored().titleSet.titleset.Where(t => t == "Hawk"));
        Assert.Equal(2, Stored().Towers.towers.Count);
        // The open panel shows the first of the 2 prizes and its kind.
        Assert.Equal("1/2", Game.TextAt(Open + "Item/Count/Text"));
        Assert.Equal("Title", Game.TextAt(Open + "Item/Kind/Text"));

        game.Run("click " + Open + "Item/ShowAll");
        // ShowAll lists both prizes together.
        Assert.Equal(2, Game.Find(Open + "BoxResult/Content").transform.childCount);
        // Confirming closes the result, and the client's copy then holds the title with the
        // balance unchanged at 7000.
        game.Run("click " + Open + "BoxResult/Btn-Sure", "wait 1000");
        Assert.Contains("Hawk", CrossScene.AllInfo.titleSet.titleset);
        Assert.Equal(7000, CrossScene.AllInfo.GoldCoin);
        Assert.Equal("7000", Game.TextAt("UIRoot/CoinPanel/Coin/Text"));
    }

    const string Window = "Canvas/PurcheaseWindow/";

    [Fact]
    public void TheOlderShopScreenSellsASkinThroughThePurchaseWindow()
    {
        // Switches to the Shop scene and waits for it to load.
        var game = Game.InMainMenu("Alice", 8000).Run("scene Shop", "wait 60");
        game.Run("touch SkinPos/Revolver(Clone)/Cowboy(Clone) 3", "wait 30");
        Assert.Equal("2000", Game.TextAt("Canvas/Shop/BuySkin/Text"));

        // Buying the 2000 skin leaves 6000 on both the server and the client.
        game.Run("click Canvas/Shop/BuySkin", "click " + Window + "ConfirmBtn", "wait 20");
        Assert.Contains("Toust: Purchease Success", game.Log);
        Assert.Contains("Cowboy", Stored().PlayerOwn.playerown["Revolver"].SkinInfo);
        Assert.Equal(6000, Stored().GoldCoin);
        Assert.Contains("Cowboy", CrossScene.PlayerOwn["Revolver"].SkinInfo);
        Assert.Equal(6000, CrossScene.AllInfo.GoldCoin);
        // Once the skin is owned, the buy button is gone.
        Assert.Null(Game.Find("Canvas/Shop/BuySkin"));
        game.Run("wait 800");
        Assert.Equal("6000", Game.TextAt("Canvas/CoinPanel/Coin/Text"));
    }

    [Fact]
    public void TheOlderShopScreenRefusesAWeaponDearerThanTheCoins()
    {
        // The tab out, the carousel turned up to the last hero (Blackman, locked), the tab in again.
        var game = Game.InMainMenu("Alice", 3000).Run("scene Shop", "wait 60", "click Canvas/BackBtn", "wait 40",
            "click Canvas/UpRole", "wait 40", "click Canvas/TabPanel/ShopBtn", "wait 40");
        // The tab changes and the carousel step leave the last hero selected.
        Assert.Equal("Blackman", ShopMain.SM.CurrentRole.Name);
        Assert.Equal("5000", Game.TextAt("Canvas/Shop/BuyWeapon/Text"));

        // The 5000 weapon costs more than the 3000 held: the fail toast is shown, the window stays
        // open and both balances are unchanged.
        game.Run("click Canvas/Shop/BuyWeapon", "click " + Window + "ConfirmBtn", "wait 20");
        Assert.Contains("Toust: Purchease Fail", game.Log);
        Assert.NotNull(Game.Find(Window + "ConfirmBtn"));
        Assert.Equal(3000, Stored().GoldCoin);
        Assert.Equal(3000, CrossScene.AllInfo.GoldCoin);
    }
}
