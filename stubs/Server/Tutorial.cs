// Stand-in for the game's data server: CONTROL INIT_USER, sent by NoviceGuideController.NoviceEnd when the tutorial ends.
using Define;

namespace ServerStandIn
{
    public partial class GameServer
    {
        // winer is the user code. A new player (Revolver still locked, as NewPlayer makes one) gets what the client
        // grants itself on this answer: Sniper, Bazooka and Revolver unlocked, a GENERAL box in the first battle-box
        // slot (blist[3], newbox 3) and 8000 coins. A player already initialised gets nothing.
        Response InitUser(GameControl control)
        {
            AllInfo player;
            if (string.IsNullOrEmpty(control.winer) || !Players.TryGetValue(control.winer, out player))
            {
                return Answer(ResponseCode.LOGIN_RESPONSE_ACCOUNT_UNLOGIN);
            }
            if (!player.PlayerOwn.playerown[HeroType.Revolver.ToString()].isLock)
            {
                return Answer(ResponseCode.GAMECONTROL_RESPONSE_INIT_USER_NOT_NEW_PLAYER);
            }
            player.PlayerOwn.playerown[HeroType.Sniper.ToString()].isLock = false;
            player.PlayerOwn.playerown[HeroType.Bazooka.ToString()].isLock = false;
            player.PlayerOwn.playerown[HeroType.Revolver.ToString()].isLock = false;
            var box = new Box();
            box.quality = BoxQuality.GENERAL;
            box.StartTime = 0;
            box.Cost = 0;
            player.box.blist[3] = box;
            player.newbox = 3;
            player.GoldCoin += 8000;
            return Answer(ResponseCode.GAMECONTROL_RESPONSE_INIT_USER);
        }
    }
}
