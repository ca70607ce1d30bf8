// Stand-in for the game's data server: the hero page's requests, CONTROL BUY_THINGS (a hero unlocked with coins),
// FIGHTCONFIG and HEROCONFIG (the lineup stored), and WEAPON UPRANK and SELL.
using System.Collections.Generic;
using System.Text;
using Define;
using Newtonsoft.Json;

namespace ServerStandIn
{
    public partial class GameServer
    {
        // A hero's price in coins, as the client's RI_<hero>_Price (Numbers.csv).
        static readonly Dictionary<string, int> HeroPrice = new Dictionary<string, int>
        {
            { "Revolver", 1000 }, { "Sniper", 1000 }, { "Bazooka", 1000 }, { "Ninjia", 3000 }, { "Firemagic", 3000 },
            { "Qigong", 4000 }, { "Clown", 4000 }, { "Bowman", 5000 }, { "Blackman", 5000 }, { "Police", 6000 }
        };

        // winer is the user code, loser the kind ("HERO"), value the hero. Not enough coins answers the coins the
        // player has (UTF-8), which the client takes as its balance.
        Response BuyThings(GameControl control)
        {
            AllInfo player;
            if (string.IsNullOrEmpty(control.winer) || !Players.TryGetValue(control.winer, out player))
            {
                return Answer(ResponseCode.LOGIN_RESPONSE_ACCOUNT_UNLOGIN);
            }
            int price;
            RoleInfo role;
            if (control.loser != "HERO" || control.value == null || !HeroPrice.TryGetValue(control.value, out price)
                || !player.PlayerOwn.playerown.TryGetValue(control.value, out role) || !role.isLock)
            {
                return Answer(ResponseCode.GAMECONTROL_RESPONSE_DATAILLEGAL);
            }
            if (player.GoldCoin < price)
            {
                Response refused = Answer(ResponseCode.GOLDCOIN_NOT_ENOUGHT);
                refused.bys = Encoding.UTF8.GetBytes(player.GoldCoin.ToString());
                return refused;
            }
            player.GoldCoin -= price;
            role.isLock = false;
            return Answer(ResponseCode.GAMECONTROL_RESPONSE_BUY_THINGS);
        }

        // value is the JSON of the lineup slots (0-2 group, 3 challenge); every hero in it must be one the player owns.
        Response FightConfigure(GameControl control)
        {
            AllInfo player;
            if (string.IsNullOrEmpty(control.winer) || !Players.TryGetValue(control.winer, out player))
            {
                return Answer(ResponseCode.LOGIN_RESPONSE_ACCOUNT_UNLOGIN);
            }
            Dictionary<int, HeroInfo> config = JsonConvert.DeserializeObject<Dictionary<int, HeroInfo>>(control.value ?? string.Empty);
            if (config == null || !AllOwned(player, config.Values))
            {
                return Answer(ResponseCode.GAMECONTROL_RESPONSE_FIGHTCONFIG_FAILED);
            }
            player.FightConfig.config = config;
            return Answer(ResponseCode.GAMECONTROL_RESPONSE_FIGHTCONFIG);
        }

        // value is the JSON of each hero's last choice (skin, weapon, tower), by hero.
        Response HeroConfigure(GameControl control)
        {
            AllInfo player;
            if (string.IsNullOrEmpty(control.winer) || !Players.TryGetValue(control.winer, out player))
            {
                return Answer(ResponseCode.LOGIN_RESPONSE_ACCOUNT_UNLOGIN);
            }
            Dictionary<string, HeroInfo> config = JsonConvert.DeserializeObject<Dictionary<string, HeroInfo>>(control.value ?? string.Empty);
            if (config == null)
            {
                return Answer(ResponseCode.GAMECONTROL_RESPONSE_HEROCONFIG_FAILED);
            }
            player.HeroConfig.heroConfig = config;
            return Answer(ResponseCode.GAMECONTROL_RESPONSE_HEROCONFIG);
        }

        static bool AllOwned(AllInfo player, IEnumerable<HeroInfo> heroes)
        {
            foreach (HeroInfo hero in heroes)
            {
                RoleInfo role;
                if (hero == null || hero.hero == null || !player.PlayerOwn.playerown.TryGetValue(hero.hero, out role) || role.isLock)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
