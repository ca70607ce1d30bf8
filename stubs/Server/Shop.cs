// Stand-in for the game's data server: the shop. The pages a new player starts with, and BUSINESS: BUY of a
// limited-time item or a supply box (SHOP / SUPPLYPAGE), FRESH, GOLDFRESH and ADFRESH of the limited-time page.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Define;

namespace ServerStandIn
{
    public partial class GameServer
    {
        // The titles the limited-time page offers, four a page, in turn at each refresh; the price of each.
        static readonly string[] ShopTitles = { "Hawk", "Bolt", "Edge", "Fang", "Mist", "Dusk", "Rock", "Star", "Reef", "Gale", "Jade", "Onyx" };
        static readonly int[] ShopTitlePrices = { 1000, 2000, 3000, 12000, 1500, 2500, 3500, 9000, 800, 1200, 4000, 6000 };

        // The four supply boxes' prices (BoxPrizes says what each holds).
        static readonly int[] SupplyPrices = { 500, 1000, 2000, 5000 };

        const int RefreshPrice = 3000;
        const long RefreshMilliseconds = 4 * 3600 * 1000L;

        // Refreshes of the limited-time page so far, by user code: which titles the next page offers.
        readonly Dictionary<string, int> shopRefreshes = new Dictionary<string, int>();

        /// <summary>A new player's shop: the limited-time page (four titles) and the supply page (four boxes).</summary>
        public static Shop NewShop()
        {
            var shop = new Shop();
            shop.pages = new Dictionary<string, Shop_Page>();
            shop.pages.Add(Page.SHOP.ToString(), LimitedPage(0));
            var supply = new Shop_Page();
            supply.page = new List<ShopThing>();
            for (int i = 0; i < SupplyPrices.Length; i++)
            {
                var box = new ShopThing();
                box.ID = "SupplyBox" + i;
                box.Page = Page.SUPPLYPAGE;
                box.Price = SupplyPrices[i];
                box.Num = 1;
                supply.page.Add(box);
            }
            shop.pages.Add(Page.SUPPLYPAGE.ToString(), supply);
            return shop;
        }

        /// <summary>The shop's clock: milliseconds since 1970-01-01 08:00 (UTC+8), as ShopLimittime reads it.</summary>
        public static long ShopNow()
        {
            return (long)(DateTime.Now - new DateTime(1970, 1, 1, 8, 0, 0)).TotalMilliseconds;
        }

        static Shop_Page LimitedPage(int refresh)
        {
            var page = new Shop_Page();
            page.page = new List<ShopThing>();
            for (int i = 0; i < 4; i++)
            {
                int n = (refresh * 4 + i) % ShopTitles.Length;
                var thing = new ShopThing();
                thing.ID = ShopTitles[n];
                thing.Kind = PropKind.TITLE;
                thing.Page = Page.SHOP;
                thing.Price = ShopTitlePrices[n];
                thing.Num = 1;
                page.page.Add(thing);
            }
            return page;
        }

        // The form value is the JSON of Request{bys}, bys the protobuf Business.
        Response Business(Business business)
        {
            AllInfo player;
            if (string.IsNullOrEmpty(business.user) || !Players.TryGetValue(business.user, out player))
            {
                return Answer(ResponseCode.LOGIN_RESPONSE_ACCOUNT_UNLOGIN);
            }
            switch (business.ControlCode)
            {
                case ShopCode.BUY:
                    return ShopBuy(player, business);
                case ShopCode.FRESH:
                    if (ShopNow() - player.ShopFlushTime < RefreshMilliseconds)
                    {
                        return Answer(ResponseCode.TIME_NOT_FINISHED, player.ShopFlushTime.ToString());
                    }
                    return ShopFresh(player);
                case ShopCode.GOLDFRESH:
                    if (player.GoldCoin < RefreshPrice)
                    {
                        return Answer(ResponseCode.GOLDCOIN_NOT_ENOUGHT, player.GoldCoin.ToString());
                    }
                    player.GoldCoin -= RefreshPrice;
                    return ShopFresh(player);
                case ShopCode.ADFRESH:
                    if (business.goodID == null || business.goodID.Count == 0 || !AdTokenIsGood(business.goodID[0]))
                    {
                        return Answer(ResponseCode.AD_RESPONSE);
                    }
                    return ShopFresh(player);
                default:
                    return Answer(ResponseCode.GAMECONTROL_RESPONSE_UNKNOW);
            }
        }

        // goodID = [page name, slot]. Coins checked and taken; the item or the box's prizes granted; the answer is
        // the RewardList of what was granted.
        Response ShopBuy(AllInfo player, Business business)
        {
            Shop_Page page;
            int slot;
            if (business.goodID == null || business.goodID.Count < 2 || player.Shoplist == null || player.Shoplist.pages == null
                || !player.Shoplist.pages.TryGetValue(business.goodID[0], out page) || !int.TryParse(business.goodID[1], out slot)
                || slot < 0 || slot >= page.page.Count || page.page[slot].Num == -1)
            {
                return Answer(ResponseCode.GAMECONTROL_RESPONSE_DATAILLEGAL);
            }
            ShopThing thing = page.page[slot];
            if (player.GoldCoin < thing.Price)
            {
                return Answer(ResponseCode.GOLDCOIN_NOT_ENOUGHT, player.GoldCoin.ToString());
            }
            player.GoldCoin -= thing.Price;
            var rewards = new RewardList();
            rewards.list = new List<NewBean.Prop>();
            if (thing.Page == Page.SHOP)
            {
                thing.Num = -1;
                rewards.list.Add(NewProp(thing.Kind, thing.ID));
            }
            else
            {
                rewards.list.AddRange(BoxPrizes(player, slot));
            }
            foreach (NewBean.Prop prop in rewards.list)
            {
                Grant(player, prop);
            }
            Response response = Answer(ResponseCode.BUSINESS_SUCCESS);
            response.bys = ToProtobuf(rewards);
            return response;
        }

        // Box n holds n + 1 prizes: titles the player lacks, then a tower and a hero.
        static List<NewBean.Prop> BoxPrizes(AllInfo player, int box)
        {
            var prizes = new List<NewBean.Prop>();
            var candidates = new List<NewBean.Prop>();
            foreach (string title in ShopTitles)
            {
                if (player.titleSet == null || player.titleSet.titleset == null || !player.titleSet.titleset.Contains(title))
                {
                    candidates.Add(NewProp(PropKind.TITLE, title));
                }
            }
            candidates.Insert(Math.Min(1, candidates.Count), NewProp(PropKind.TOWER, "2"));
            candidates.Insert(Math.Min(2, candidates.Count), NewProp(PropKind.HERO, HeroType.Ninjia.ToString()));
            for (int i = 0; i <= box && i < candidates.Count; i++)
            {
                prizes.Add(candidates[i]);
            }
            return prizes;
        }

        static NewBean.Prop NewProp(PropKind kind, string id)
        {
            var prop = new NewBean.Prop();
            prop.Kind = kind;
            prop.ID = id;
            prop.Num = 1;
            return prop;
        }

        static void Grant(AllInfo player, NewBean.Prop prop)
        {
            switch (prop.Kind)
            {
                case PropKind.TITLE:
                    if (player.titleSet == null)
                    {
                        player.titleSet = new titleSet();
                    }
                    if (player.titleSet.titleset == null)
                    {
                        player.titleSet.titleset = new List<string>();
                    }
                    if (!player.titleSet.titleset.Contains(prop.ID))
                    {
                        player.titleSet.titleset.Insert(0, prop.ID);
                    }
                    break;
                case PropKind.TOWER:
                    if (!player.Towers.towers.Contains(prop.ID))
                    {
                        player.Towers.towers.Add(prop.ID);
                    }
                    break;
                case PropKind.HERO:
                    player.PlayerOwn.playerown[prop.ID].isLock = false;
                    break;
                case PropKind.SKIN:
                    string[] heroSkin = prop.ID.Split('_');
                    if (!player.PlayerOwn.playerown[heroSkin[1]].SkinInfo.Contains(heroSkin[2]))
                    {
                        player.PlayerOwn.playerown[heroSkin[1]].SkinInfo.Add(heroSkin[2]);
                    }
                    break;
                case PropKind.GOLDCOIN:
                    player.GoldCoin += prop.Num;
                    break;
            }
        }

        // A new limited-time page (the next titles in turn), the refresh time now; the answer is a Shop with it.
        Response ShopFresh(AllInfo player)
        {
            int refreshes;
            shopRefreshes.TryGetValue(player.OnlyCode, out refreshes);
            refreshes++;
            shopRefreshes[player.OnlyCode] = refreshes;
            player.Shoplist.pages[Page.SHOP.ToString()] = LimitedPage(refreshes);
            player.ShopFlushTime = ShopNow();
            var shop = new Shop();
            shop.pages = new Dictionary<string, Shop_Page>();
            shop.pages.Add(Page.SHOP.ToString(), player.Shoplist.pages[Page.SHOP.ToString()]);
            Response response = Answer(ResponseCode.FRESH_SUCCESS);
            response.bys = ToProtobuf(shop);
            return response;
        }

        // ShopLimittime's token: the MD5 of "ADStart" and the milliseconds (each byte as "X"), "#", the milliseconds.
        static bool AdTokenIsGood(string token)
        {
            if (string.IsNullOrEmpty(token) || token.IndexOf('#') < 0)
            {
                return false;
            }
            string ms = token.Substring(token.IndexOf('#') + 1);
            byte[] hash;
            using (MD5 md5 = MD5.Create())
            {
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes("ADStart" + ms));
            }
            var expected = new StringBuilder();
            foreach (byte b in hash)
            {
                expected.Append(b.ToString("X"));
            }
            return token == expected + "#" + ms;
        }

        static Response Answer(ResponseCode code, string text)
        {
            Response response = Answer(code);
            response.bys = Encoding.UTF8.GetBytes(text);
            return response;
        }
    }
}
