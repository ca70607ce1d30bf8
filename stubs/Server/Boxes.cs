// Stand-in for the game's data server: BOXSYSTEM (BoxOpenPanel, BoxEnter), the player's boxes unlocked and opened,
// their prizes drawn and given to the player.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Define;
using Prop = NewBean.Prop;

namespace ServerStandIn
{
    public partial class GameServer
    {
        // Slots as NewPlayer makes them: 0 fame box, 1 free box, 2 win (hero) box, 3-6 battle boxes.
        const int FameSlot = 0;
        const int FreeSlot = 1;
        const int WinSlot = 2;
        const int FirstBattleSlot = 3;

        // The client's timers, in seconds: ToggleManager (fame), BoxPanel (free), BoxEnter/BoxShow (battle unlock).
        const int FameCooldown = 1800;
        const int FreeCooldown = 900;
        const int UnlockTime = 900;

        // BoxResult: a reopen costs 100, 200, then 300 coins, three at most.
        const int ReopenPrice = 100;
        const int MaxReopens = 3;

        static readonly string[] BoxTitles = { "Swift", "Iron", "Wolves", "Eagle", "Storm", "Ace" };
        static readonly string[] BoxTowers = { "1", "2", "3" };

        readonly Random prizeRandom = new Random();

        // The last box each player opened (by user code), whose prizes a reopen draws again.
        readonly Dictionary<string, Opening> lastOpening = new Dictionary<string, Opening>();

        class Opening
        {
            public int Slot;
            public List<Prop> Prizes;
            public int Reopens;
        }

        Response BoxSystem(BoxControl control)
        {
            AllInfo player;
            if (control == null || string.IsNullOrEmpty(control.OnlyCode) || !Players.TryGetValue(control.OnlyCode, out player))
            {
                return Answer(ResponseCode.LOGIN_RESPONSE_ACCOUNT_UNLOGIN);
            }
            if (player.box == null || player.box.blist == null || control.box < 0 || control.box >= player.box.blist.Count)
            {
                return NoBox("There is no such box.");
            }
            switch (control.state)
            {
                case BoxControlState.START:
                    return StartUnlock(player, control.box);
                case BoxControlState.TIMEOPEN:
                    return TimeOpen(player, control.box);
                case BoxControlState.GOLDOPEN:
                    return GoldOpen(player, control.box);
                case BoxControlState.ADOPEN:
                    return AdOpen(player, control.box, control.ADString);
                default:
                    return Answer(ResponseCode.GAMECONTROL_RESPONSE_UNKNOW);
            }
        }

        // The answer's bys is the start time (ms, UTF-8) that BoxEnter stores. One battle box unlocks at a time: while
        // another one is unlocking the answer is "0", which leaves this one locked.
        Response StartUnlock(AllInfo player, int slot)
        {
            Box box = player.box.blist[slot];
            if (slot < FirstBattleSlot || box == null || box.Cost == -1)
            {
                return NoBox("There is no box to unlock here.");
            }
            long now = BoxNow();
            if (box.StartTime == 0)
            {
                for (int i = FirstBattleSlot; i < player.box.blist.Count; i++)
                {
                    Box other = player.box.blist[i];
                    if (i != slot && other != null && other.Cost != -1 && other.StartTime != 0 && now - other.StartTime < UnlockTime * 1000L)
                    {
                        return TimeAnswer(ResponseCode.TIME_NOT_FINISHED, 0);
                    }
                }
                box.StartTime = now;
            }
            return TimeAnswer(ResponseCode.BOX_RESPONSE, box.StartTime);
        }

        // A free or fame box whose cooldown has run out, the win box at 10 wins, or a battle box unlocked for its full
        // time. The box the player opened last, while it can't be opened afresh, may be opened again (BoxResult's
        // reopen) for coins.
        Response TimeOpen(AllInfo player, int slot)
        {
            Response refused = TimeOpenRefused(player, slot);
            Opening last;
            if (refused != null && lastOpening.TryGetValue(player.OnlyCode, out last) && last.Slot == slot && last.Reopens < MaxReopens)
            {
                return Reopen(player, last);
            }
            if (refused != null)
            {
                return refused;
            }
            Box box = player.box.blist[slot];
            if (slot == FameSlot || slot == FreeSlot)
            {
                box.StartTime = BoxNow();
            }
            else if (slot == WinSlot)
            {
                box.Cost = -1;
            }
            else
            {
                EmptySlot(player, slot);
            }
            return Open(player, slot);
        }

        // A battle won counts towards the hero box (HeroBoxpanel shows its Cost as "n/10 WINS"); once opened it counts no more.
        void CountWin(AllInfo player)
        {
            Box box = player.box == null || player.box.blist == null || player.box.blist.Count <= WinSlot ? null : player.box.blist[WinSlot];
            if (box != null && box.Cost >= 0 && box.Cost < 10)
            {
                box.Cost++;
            }
        }

        Response TimeOpenRefused(AllInfo player, int slot)
        {
            Box box = player.box.blist[slot];
            if (box == null)
            {
                return NoBox("There is no box here.");
            }
            long now = BoxNow();
            if (slot == FameSlot || slot == FreeSlot)
            {
                int cooldown = slot == FameSlot ? FameCooldown : FreeCooldown;
                if (now - box.StartTime < cooldown * 1000L)
                {
                    return TimeAnswer(ResponseCode.TIME_NOT_FINISHED, box.StartTime);
                }
            }
            else if (slot == WinSlot)
            {
                if (box.Cost == -1)
                {
                    return NoBox("The hero box has been opened.");
                }
                if (box.Cost < 10)
                {
                    return NoBox("The hero box opens at 10 wins.");
                }
            }
            else
            {
                if (box.Cost == -1)
                {
                    return NoBox("There is no box here.");
                }
                if (box.StartTime == 0 || now - box.StartTime < UnlockTime * 1000L)
                {
                    return TimeAnswer(ResponseCode.TIME_NOT_FINISHED, box.StartTime);
                }
            }
            return null;
        }

        // A battle box opened at once for its Cost in coins.
        Response GoldOpen(AllInfo player, int slot)
        {
            Box box = player.box.blist[slot];
            if (slot < FirstBattleSlot || box == null || box.Cost == -1)
            {
                return NoBox("There is no box here.");
            }
            if (player.GoldCoin < box.Cost)
            {
                return Answer(ResponseCode.GOLDCOIN_NOT_ENOUGHT);
            }
            player.GoldCoin -= box.Cost;
            EmptySlot(player, slot);
            return Open(player, slot);
        }

        // A battle box opened at once after an ad: ADString is MD5("ADStart" + ms) in hex, '#', ms (BoxEnter.AdFinished).
        Response AdOpen(AllInfo player, int slot, string adString)
        {
            Box box = player.box.blist[slot];
            if (slot < FirstBattleSlot || box == null || box.Cost == -1)
            {
                return NoBox("There is no box here.");
            }
            if (!AdStringIsGood(adString))
            {
                return NoBox("The ad was not watched.");
            }
            EmptySlot(player, slot);
            return Open(player, slot);
        }

        // The prizes of the last opening are taken back and new ones drawn, for 100, 200, then 300 coins.
        Response Reopen(AllInfo player, Opening last)
        {
            int price = (last.Reopens + 1) * ReopenPrice;
            if (player.GoldCoin < price)
            {
                return Answer(ResponseCode.GOLDCOIN_NOT_ENOUGHT);
            }
            player.GoldCoin -= price;
            foreach (Prop prize in last.Prizes)
            {
                TakeBack(player, prize);
            }
            last.Prizes = Draw(player, last.Slot);
            last.Reopens++;
            return Prizes(last.Prizes);
        }

        Response Open(AllInfo player, int slot)
        {
            var opening = new Opening();
            opening.Slot = slot;
            opening.Prizes = Draw(player, slot);
            lastOpening[player.OnlyCode] = opening;
            return Prizes(opening.Prizes);
        }

        // Free box: 100 coins and energy. Fame box: coins and a title the player lacks. Win box: coins and a tower the
        // player lacks. Battle box: coins (more in an EXCELLENT one) and energy. Each prize is the player's at once.
        List<Prop> Draw(AllInfo player, int slot)
        {
            var prizes = new List<Prop>();
            if (slot == FreeSlot)
            {
                prizes.Add(Coins(100));
                prizes.Add(Energy(1));
            }
            else if (slot == FameSlot)
            {
                prizes.Add(Coins(300));
                string title = Missing(BoxTitles, player.titleSet.titleset);
                if (title != null)
                {
                    prizes.Add(Thing(PropKind.TITLE, title));
                }
            }
            else if (slot == WinSlot)
            {
                prizes.Add(Coins(500));
                string tower = Missing(BoxTowers, player.Towers.towers);
                if (tower != null)
                {
                    prizes.Add(Thing(PropKind.TOWER, tower));
                }
            }
            else
            {
                int coins = 100 + 10 * prizeRandom.Next(11);
                prizes.Add(Coins(player.box.blist[slot].quality == BoxQuality.EXCELLENT ? coins * 3 : coins));
                prizes.Add(Energy(2));
            }
            foreach (Prop prize in prizes)
            {
                Give(player, prize);
            }
            return prizes;
        }

        string Missing(string[] pool, List<string> owned)
        {
            var missing = new List<string>();
            foreach (string thing in pool)
            {
                if (owned == null || !owned.Contains(thing))
                {
                    missing.Add(thing);
                }
            }
            return missing.Count == 0 ? null : missing[prizeRandom.Next(missing.Count)];
        }

        static void Give(AllInfo player, Prop prize)
        {
            switch (prize.Kind)
            {
                case PropKind.GOLDCOIN:
                    player.GoldCoin += prize.Num;
                    break;
                case PropKind.ENERGY:
                    player.Pve.Engery += prize.Num;
                    break;
                case PropKind.TITLE:
                    player.titleSet.titleset.Insert(0, prize.ID);
                    break;
                case PropKind.TOWER:
                    player.Towers.towers.Add(prize.ID);
                    break;
            }
        }

        static void TakeBack(AllInfo player, Prop prize)
        {
            switch (prize.Kind)
            {
                case PropKind.GOLDCOIN:
                    player.GoldCoin -= prize.Num;
                    break;
                case PropKind.ENERGY:
                    player.Pve.Engery -= prize.Num;
                    break;
                case PropKind.TITLE:
                    player.titleSet.titleset.Remove(prize.ID);
                    break;
                case PropKind.TOWER:
                    player.Towers.towers.Remove(prize.ID);
                    break;
            }
        }

        static void EmptySlot(AllInfo player, int slot)
        {
            Box box = player.box.blist[slot];
            box.Cost = -1;
            box.StartTime = 0;
        }

        static Prop Coins(int num)
        {
            var prop = new Prop();
            prop.Kind = PropKind.GOLDCOIN;
            prop.Num = num;
            return prop;
        }

        static Prop Energy(int num)
        {
            var prop = new Prop();
            prop.Kind = PropKind.ENERGY;
            prop.Num = num;
            return prop;
        }

        static Prop Thing(PropKind kind, string id)
        {
            var prop = new Prop();
            prop.Kind = kind;
            prop.ID = id;
            return prop;
        }

        static Response Prizes(List<Prop> prizes)
        {
            var list = new RewardList();
            list.list = prizes;
            Response response = Answer(ResponseCode.BOX_RESPONSE);
            response.bys = ToProtobuf(list);
            return response;
        }

        // BoxOpenPanel shows the UTF-8 message of BOX_RESPONSE_NOT_EXIST.
        static Response NoBox(string message)
        {
            Response response = Answer(ResponseCode.BOX_RESPONSE_NOT_EXIST);
            response.bys = Encoding.UTF8.GetBytes(message);
            return response;
        }

        static Response TimeAnswer(ResponseCode code, long startTime)
        {
            Response response = Answer(code);
            response.bys = Encoding.UTF8.GetBytes(startTime.ToString());
            return response;
        }

        // The client's clock for box times: milliseconds since 1970-01-01 08:00 (XTime, BoxPanel, BoxShow).
        static long BoxNow()
        {
            return (DateTime.Now - new DateTime(1970, 1, 1, 8, 0, 0)).Ticks / TimeSpan.TicksPerMillisecond;
        }

        static bool AdStringIsGood(string adString)
        {
            if (string.IsNullOrEmpty(adString) || adString.IndexOf('#') < 0)
            {
                return false;
            }
            string[] parts = adString.Split('#');
            var hash = new StringBuilder();
            using (MD5 md5 = MD5.Create())
            {
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes("ADStart" + parts[1].Trim())))
                {
                    hash.Append(b.ToString("X"));
                }
            }
            return hash.ToString() == parts[0];
        }
    }
}
