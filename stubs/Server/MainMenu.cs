// Stand-in for the game's data server: the main menu's requests, CONTROL SETTITLE (TitlePanel) and PVE UP_LEVEL
// (StudioPanel, a PVE technology researched with coins).
using System.Collections.Generic;
using System.Text;
using Define;

namespace ServerStandIn
{
    public partial class GameServer
    {
        // The seven studio projects (IDs 10000-10006) and their top levels, as the client's Project_MaxLevel<n>.
        static readonly int[] TechnologyMaxLevel = { 10, 10, 10, 10, 10, 10, 10 };

        // winer is the user code, loser "RANDOM" or "SET", values the five title slots in UTF-8. Every title set
        // must be one the player owns (titleSet); an empty slot stays empty.
        Response SetTitle(GameControl control)
        {
            AllInfo player;
            if (string.IsNullOrEmpty(control.winer) || !Players.TryGetValue(control.winer, out player))
            {
                return Answer(ResponseCode.LOGIN_RESPONSE_ACCOUNT_UNLOGIN);
            }
            var titles = new List<string>();
            if (control.values != null)
            {
                foreach (byte[] value in control.values)
                {
                    string title = value == null ? string.Empty : Encoding.UTF8.GetString(value);
                    if (title.Length > 0 && (player.titleSet == null || player.titleSet.titleset == null || !player.titleSet.titleset.Contains(title)))
                    {
                        return Answer(ResponseCode.GAMECONTROL_RESPONSE_SETTITLE_FAILED);
                    }
                    titles.Add(title);
                }
            }
            if (player.title == null)
            {
                player.title = new Title();
            }
            player.title.title = titles;
            player.title.isRandom = control.loser == "RANDOM" ? 1 : 0;
            return Answer(ResponseCode.GAMECONTROL_RESPONSE_SETTITLE);
        }

        Response Pve(LevelControl control)
        {
            switch (control.State)
            {
                case LevelState.UP_LEVEL:
                    return UpLevel(control);
                case LevelState.ENTER_LEVEL:
                    return EnterLevel(control);
                case LevelState.SETTLEMENT:
                    return Settlement(control);
                default:
                    return Answer(ResponseCode.GAMECONTROL_RESPONSE_UNKNOW);
            }
        }

        // ID is the project (10000 + n). The price is the client's: 1000 + 9000 / max level * level, in coins.
        Response UpLevel(LevelControl control)
        {
            AllInfo player;
            if (string.IsNullOrEmpty(control.OnlyCode) || !Players.TryGetValue(control.OnlyCode, out player))
            {
                return Answer(ResponseCode.LOGIN_RESPONSE_ACCOUNT_UNLOGIN);
            }
            int project = control.ID - 10000;
            if (project < 0 || project >= TechnologyMaxLevel.Length)
            {
                return Answer(ResponseCode.PVE_UP_TECHNOLOGY_NOT_EXSIT);
            }
            if (player.Pve.Technologys == null)
            {
                player.Pve.Technologys = new Dictionary<int, Technology>();
            }
            Technology technology;
            if (!player.Pve.Technologys.TryGetValue(control.ID, out technology))
            {
                technology = new Technology();
                technology.ID = control.ID;
                technology.Level = 0;
            }
            int max = TechnologyMaxLevel[project];
            if (technology.Level >= max)
            {
                return Answer(ResponseCode.PVE_UP_TECHNOLOGY_MAX);
            }
            int price = 1000 + 9000 / max * technology.Level;
            if (player.GoldCoin < price)
            {
                return Answer(ResponseCode.GOLDCOIN_NOT_ENOUGHT);
            }
            player.GoldCoin -= price;
            technology.Level++;
            player.Pve.Technologys[control.ID] = technology;
            return Answer(ResponseCode.PVE_UP_TECHNOLOGY_SUCCESS);
        }
    }
}
