// Stand-in for the game's data server: ADDHONOR, sent by UploadData.AIGameover when a battle against the AI is settled.
using System.Text;
using Define;

namespace ServerStandIn
{
    public partial class GameServer
    {
        // winer is the user code, loser "1" when the player won ("0" when the AI did), values[0] the UTF-8 fame and
        // values[2] the UTF-8 coins of the settlement. The fame is added either way; the coins when the player won, as
        // ResultManager.Settlement adds them to the client's own count only then.
        Response AddHonor(GameControl control)
        {
            AllInfo player;
            if (string.IsNullOrEmpty(control.winer) || !Players.TryGetValue(control.winer, out player))
            {
                return Answer(ResponseCode.LOGIN_RESPONSE_ACCOUNT_UNLOGIN);
            }
            int fame;
            int coin;
            if (!int.TryParse(Encoding.UTF8.GetString(control.values[0]), out fame)
                || !int.TryParse(Encoding.UTF8.GetString(control.values[2]), out coin))
            {
                return Answer(ResponseCode.GAMECONTROL_RESPONSE_DATAILLEGAL);
            }
            player.Honor += fame;
            AddStatistics(player, control.values.Length > 4 ? control.values[4] : null);
            if (control.loser == "1")
            {
                player.GoldCoin += coin;
                CountWin(player);
            }
            return Answer(ResponseCode.MATCHRESPONSE);
        }
    }
}
