// Stand-in for the game's data server: BUSINESS from the older shop screen (ShopMain's PurcheaseWindow, through
// UploadData.BuySNW). That screen sends the JSON of Business{user, goodID=[ID]} itself, ID "Skin_<hero>_<skin>" or
// "Weapon_<hero>_<weapon>", priced by the game's Shop table, and reads only whether the request failed: a refusal
// is an HTTP error.
using System;
using Define;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    public partial class GameServer
    {
        /// <summary>Thrown by a handler to answer with an HTTP error instead of a Response.</summary>
        class Refused : Exception
        {
        }

        static bool IsOlderBusiness(string json)
        {
            JObject fields = JObject.Parse(json);
            return fields["goodID"] != null && fields["bys"] == null;
        }

        // Coins checked and taken; a skin added to the hero's. A weapon here is the hero's "Default", which every hero
        // holds from the start (WeaponInfo "0"): nothing to add.
        Response OlderBusiness(Business business)
        {
            AllInfo player;
            if (string.IsNullOrEmpty(business.user) || !Players.TryGetValue(business.user, out player)
                || business.goodID == null || business.goodID.Count != 1)
            {
                throw new Refused();
            }
            string id = business.goodID[0];
            string[] parts = id.Split('_');
            string price = Json.GetValue("Shop", "ID", id, "Coin");
            if (parts.Length != 3 || (parts[0] != "Skin" && parts[0] != "Weapon") || price == null
                || !player.PlayerOwn.playerown.ContainsKey(parts[1]) || player.GoldCoin < int.Parse(price))
            {
                throw new Refused();
            }
            player.GoldCoin -= int.Parse(price);
            if (parts[0] == "Skin")
            {
                Grant(player, NewProp(PropKind.SKIN, id));
            }
            return Answer(ResponseCode.BUSINESS_SUCCESS);
        }
    }
}
