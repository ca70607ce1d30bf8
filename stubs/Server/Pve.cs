// Stand-in for the data server's PVE missions (form field "PVE", LevelControl): ENTER_LEVEL checks that the mission is
// open and that the player has the energy, takes it and answers PVE_SUCCESS_ENTER with the player's PVE info (energy,
// research) and the weapons of the heroes; SETTLEMENT records a won mission (which opens the next one).
using System.Collections.Generic;
using System.Text;
using Define;

namespace ServerStandIn
{
    public partial class GameServer
    {
        // ID: (difficulty + 1) * 100000 + chapter * 100 + mission (1..7); chapter 0 is endless (ID (difficulty + 1) * 100000).
        Response EnterLevel(LevelControl control)
        {
            AllInfo player;
            if (string.IsNullOrEmpty(control.OnlyCode) || !Players.TryGetValue(control.OnlyCode, out player))
            {
                return Answer(ResponseCode.LOGIN_RESPONSE_ACCOUNT_UNLOGIN);
            }
            int hard = control.ID / 100000;
            int chapter = control.ID / 100 % 100;
            int mission = control.ID % 100;
            if (hard < 1 || hard > 3 || chapter > 3 || (chapter > 0 && (mission < 1 || mission > 7)))
            {
                return Answer(ResponseCode.PVE_LEVEL_CANT_ACTIVE);
            }
            if (!Passed(player).ContainsKey(LevelKey(hard, chapter, mission)))
            {
                Response locked = Answer(ResponseCode.PVE_LEVEL_NOT_ACTIVE);
                locked.bys = Encoding.UTF8.GetBytes("Mission " + control.ID + " is locked");
                return locked;
            }
            int cost = chapter == 0 ? 8 : hard * 2;
            if (player.Pve.Engery < cost)
            {
                return Answer(ResponseCode.PVE_LEVEL_NOT_ENOUGH_ENERGY);
            }
            player.Pve.Engery -= cost;
            var info = new PVEInfo();
            info.message = player.Pve;
            info.weapons = new List<Weapon>();
            foreach (RoleInfo role in player.PlayerOwn.playerown.Values)
            {
                foreach (Weapon weapon in role.WeaponInfo.Values)
                {
                    info.weapons.Add(weapon);
                    break;
                }
            }
            Response response = Answer(ResponseCode.PVE_SUCCESS_ENTER);
            response.bys = ToProtobuf(info);
            return response;
        }

        // Value "WIN" or "LOSE"; a won mission is counted in Statistic["Summary"]["Add"] under its ID.
        Response Settlement(LevelControl control)
        {
            AllInfo player;
            if (string.IsNullOrEmpty(control.OnlyCode) || !Players.TryGetValue(control.OnlyCode, out player))
            {
                return Answer(ResponseCode.LOGIN_RESPONSE_ACCOUNT_UNLOGIN);
            }
            if (control.Value != "WIN" && control.Value != "LOSE")
            {
                return Answer(ResponseCode.PVE_SETTLEMENT_DATA_EXCEPTION);
            }
            if (control.Value == "WIN")
            {
                Dictionary<string, float> passed = Passed(player);
                string key = control.ID.ToString();
                float times;
                passed.TryGetValue(key, out times);
                passed[key] = times + 1;
                // The first chapter's last mission opens the next difficulty.
                if (control.ID % 1000 == 107 && control.ID < 300000)
                {
                    passed[(control.ID - 7 + 100000).ToString()] = 1;
                }
            }
            return Answer(ResponseCode.PVE_SETTLEMENT_SUCCESS);
        }

        // The key MissionSelectPanel.checkenable looks up: the first mission needs the mark (difficulty) 00 100, a
        // chapter's first the last of the chapter before, endless the 7th key of chapter 0, the others the mission before.
        static string LevelKey(int hard, int chapter, int mission)
        {
            if (chapter == 0)
            {
                return (hard * 100000 + 7).ToString();
            }
            if (mission == 1)
            {
                return (chapter == 1 ? hard * 100000 + 100 : hard * 100000 + (chapter - 1) * 100 + 7).ToString();
            }
            return (hard * 100000 + chapter * 100 + mission - 1).ToString();
        }

        static Dictionary<string, float> Passed(AllInfo player)
        {
            return player.Statistics.index_1["Summary"].index_2["Add"].index_3;
        }
    }
}
