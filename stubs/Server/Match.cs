// Stand-in for the game's match server and battle server: UDP on 127.0.0.1, one protobuf List<Order> a datagram, every
// reliable order acknowledged (the game's own OrderManager). Ping port 10001 (PingBack: server time and Matchable),
// match ports 11000 (Challenge) and 13000 (Group): two players asking in the same mode are paired (OnlineCheck, then
// BattleServer unless one cancels the confirm), one left waiting alone is offered the AI match (MatchAI); battle port
// 10002: each player handed over gets GameInfo, and both get GameStart once both are there; QuitGame ends the game for
// the other player (GameEnd). The battle itself (SyncInfo relayed and judged) is in Battle.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Define;
using PVPServer.Search_Match;

namespace ServerStandIn
{
    public partial class GameServer
    {
        /// <summary>The match and battle servers beside the login and data servers.</summary>
        public MatchServer Match;

        /// <summary>The stored player whose AllInfo.UID the match request carried.</summary>
        public AllInfo PlayerByUid(long uid)
        {
            lock (sync)
            {
                foreach (AllInfo player in Players.Values)
                {
                    if (player.UID == uid)
                    {
                        return player;
                    }
                }
                return null;
            }
        }
    }

    public partial class MatchServer
    {
        public const int PingPort = 10001;
        public const int ChallengePort = 11000;
        public const int GroupPort = 13000;
        public const int BattlePort = 10002;

        /// <summary>What PingBack tells the clients: matches are taken (false while the server closes a mode).</summary>
        public bool Matchable = true;

        /// <summary>How long a player waits alone before the AI match is offered.</summary>
        public int AiWaitMilliseconds = 3000;

        /// <summary>How long a paired player may cancel the confirm before both are handed to the battle server.</summary>
        public int ConfirmMilliseconds = 500;

        /// <summary>What the server did, in order (pairings, offers, hand-overs, quits); each line is also printed.</summary>
        public readonly List<string> Log = new List<string>();

        void Note(string line)
        {
            Log.Add(line);
            Console.WriteLine("[MatchServer] " + line);
        }

        static MatchServer running;

        readonly GameServer game;
        readonly object sync = new object();
        readonly List<Port> ports = new List<Port>();
        readonly List<Waiting> queue = new List<Waiting>();
        readonly List<Pairing> confirming = new List<Pairing>();
        readonly Dictionary<int, Room> rooms = new Dictionary<int, Room>();
        readonly HashSet<IPEndPoint> pinged = new HashSet<IPEndPoint>();
        readonly IPAddress address = IPAddress.Loopback;
        bool stopped;
        int nextRoom = 1;

        class Port
        {
            public int Number;
            public UdpClient Socket;
            public OrderManager Orders = new OrderManager();
        }

        class Waiting
        {
            public long UID;
            public IPEndPoint From;
            public Port Port;
            public DateTime Since;
        }

        class Pairing
        {
            public int Hash;
            public Waiting[] Players;
            public DateTime Since;
        }

        partial class Room
        {
            public int ID;
            public Waiting[] Players;
            public IPEndPoint[] Battle = new IPEndPoint[2];
            public GameStartInfo Info;
            public bool Started;
        }

        MatchServer(GameServer game)
        {
            this.game = game;
        }

        /// <summary>Starts the match and battle servers (the one started before stops: one a process, as the ports are).</summary>
        public static MatchServer Start(GameServer game)
        {
            if (running != null)
            {
                running.Stop();
            }
            var server = new MatchServer(game);
            running = server;
            foreach (int number in new[] { PingPort, ChallengePort, GroupPort, BattlePort })
            {
                try
                {
                    server.Open(number);
                }
                catch (SocketException e)
                {
                    Console.WriteLine("[MatchServer] UDP port " + number + " not open: " + e.Message);
                }
            }
            var tick = new Thread(server.Ticking);
            tick.IsBackground = true;
            tick.Name = "MatchServer:tick";
            tick.Start();
            return server;
        }

        public void Stop()
        {
            lock (sync)
            {
                stopped = true;
                foreach (Port port in ports)
                {
                    port.Socket.Close();
                }
                ports.Clear();
            }
        }

        void Open(int number)
        {
            var port = new Port { Number = number, Socket = new UdpClient(new IPEndPoint(address, number)) };
            ports.Add(port);
            var thread = new Thread(() => Receiving(port));
            thread.IsBackground = true;
            thread.Name = "MatchServer:" + number;
            thread.Start();
        }

        void Receiving(Port port)
        {
            while (!stopped)
            {
                IPEndPoint from = null;
                byte[] data;
                try
                {
                    data = port.Socket.Receive(ref from);
                }
                catch (Exception)
                {
                    continue;
                }
                List<Order> orders = DataZip.DeSerialize<List<Order>>(data);
                if (orders == null || orders.Count == 0)
                {
                    continue;
                }
                lock (sync)
                {
                    if (stopped)
                    {
                        return;
                    }
                    ACK ack;
                    List<Order> fresh = port.Orders.ProcessOrders(from, orders, out ack);
                    // Every datagram but a single unnumbered order (a ping, an ack) is acknowledged.
                    if (!(orders.Count == 1 && orders[0].Index == null))
                    {
                        Send(port, from, new List<Order> { new Order(ack) });
                    }
                    foreach (Order order in fresh)
                    {
                        if (order.Client != null)
                        {
                            try
                            {
                                Handle(port, from, (Corder)order.Client, order.Bytes);
                            }
                            catch (Exception e)
                            {
                                // One order the stand-in cannot read does not stop the port.
                                Note(order.Client + " from " + from.Port + " not handled: " + e.Message);
                            }
                        }
                    }
                }
            }
        }

        void Handle(Port port, IPEndPoint from, Corder order, byte[] bytes)
        {
            switch (order)
            {
                case Corder.Ping:
                    byte[] back = new byte[6];
                    DateTime.Now.GetBytes().CopyTo(back, 0);
                    back[5] = (byte)(Matchable ? 1 : 0);
                    Send(port, from, new List<Order> { new Order(Sorder.PingBack, back) });
                    if (pinged.Add(from))
                    {
                        Note("Ping from " + from.Port + " answered on " + port.Number + (Matchable ? ", matchable" : ", not matchable"));
                    }
                    break;
                case Corder.Match:
                case Corder.GroupMatch:
                    if (port.Number == ChallengePort || port.Number == GroupPort)
                    {
                        MatchAsked(port, from, DataZip.DeSerialize<long>(bytes));
                    }
                    break;
                case Corder.LeaveMatch:
                    int left = queue.RemoveAll(w => w.From.Equals(from));
                    Note("LeaveMatch " + from.Port + (left > 0 ? " left the queue" : ""));
                    break;
                case Corder.CancelConfirm:
                    CancelConfirm(DataZip.DeSerialize<Nums>(bytes));
                    break;
                case Corder.BattleServer:
                    if (port.Number == BattlePort)
                    {
                        HandedOver(port, from, DataZip.DeSerialize<Nums>(bytes));
                    }
                    break;
                case Corder.QuitGame:
                    QuitGame(port, DataZip.DeSerialize<int[]>(bytes));
                    break;
                case Corder.SyncInfo:
                    if (port.Number == BattlePort)
                    {
                        Sync(port, from, DataZip.DeSerialize<CtoS>(bytes));
                    }
                    break;
            }
        }

        void MatchAsked(Port port, IPEndPoint from, long uid)
        {
            bool again = queue.RemoveAll(w => w.UID == uid) > 0;
            var asking = new Waiting { UID = uid, From = from, Port = port, Since = DateTime.Now };
            Waiting other = queue.FirstOrDefault(w => w.Port == port);
            if (other == null)
            {
                queue.Add(asking);
                if (!again)
                {
                    Note("Match " + uid + " waits on " + port.Number);
                }
                return;
            }
            queue.Remove(other);
            var pairing = new Pairing { Hash = new System.Random().Next(1, int.MaxValue), Players = new[] { other, asking }, Since = DateTime.Now };
            confirming.Add(pairing);
            Note("Match " + other.UID + " and " + uid + " paired, confirm " + pairing.Hash);
            foreach (Waiting w in pairing.Players)
            {
                SendReliable(w.Port, w.From, Sorder.OnlineCheck, DataZip.Serialize(pairing.Hash));
            }
        }

        void CancelConfirm(Nums nums)
        {
            Pairing pairing = confirming.FirstOrDefault(p => p.Hash == nums.Int);
            if (pairing == null)
            {
                return;
            }
            confirming.Remove(pairing);
            Note("CancelConfirm " + nums.Lon + " for " + nums.Int);
            // The other player is told, and waits again.
            foreach (Waiting w in pairing.Players.Where(w => w.UID != nums.Lon))
            {
                SendReliable(w.Port, w.From, Sorder.ConfirmingState, DataZip.Serialize("Cancel"));
                w.Since = DateTime.Now;
                queue.Add(w);
            }
        }

        void Ticking()
        {
            while (!stopped)
            {
                Thread.Sleep(100);
                lock (sync)
                {
                    if (stopped)
                    {
                        return;
                    }
                    foreach (Waiting w in queue.Where(w => (DateTime.Now - w.Since).TotalMilliseconds > AiWaitMilliseconds).ToList())
                    {
                        queue.Remove(w);
                        Note("MatchAI offered to " + w.UID);
                        SendReliable(w.Port, w.From, Sorder.MatchAI, null);
                    }
                    Reloads();
                    OfferTowerBuffs();
                    foreach (Pairing p in confirming.Where(p => (DateTime.Now - p.Since).TotalMilliseconds > ConfirmMilliseconds).ToList())
                    {
                        confirming.Remove(p);
                        var room = new Room { ID = nextRoom++, Players = p.Players };
                        rooms.Add(room.ID, room);
                        Note("BattleServer room " + room.ID);
                        int[] battle = { address.ToInt(), BattlePort, room.ID };
                        foreach (Waiting w in p.Players)
                        {
                            SendReliable(w.Port, w.From, Sorder.BattleServer, DataZip.Serialize(battle));
                        }
                    }
                }
            }
        }

        /// <summary>Corder.BattleServer: the ticket is the room; the player gets GameInfo, both GameStart once both came.</summary>
        void HandedOver(Port port, IPEndPoint from, Nums nums)
        {
            Room room;
            if (!rooms.TryGetValue(nums.Int, out room))
            {
                return;
            }
            int side = Array.FindIndex(room.Players, w => w.UID == nums.Lon);
            if (side < 0)
            {
                return;
            }
            room.Battle[side] = from;
            if (room.Info == null)
            {
                room.Info = StartInfo(room);
            }
            Note("GameInfo room " + room.ID + " to " + nums.Lon);
            SendReliable(port, from, Sorder.GameInfo, DataZip.Serialize(ForPlayer(room.Info, side)));
            if (!room.Started && room.Battle.All(ip => ip != null))
            {
                room.Started = true;
                Note("GameStart room " + room.ID);
                foreach (IPEndPoint ip in room.Battle)
                {
                    SendReliable(port, ip, Sorder.GameStart, null);
                }
            }
        }

        /// <summary>QuitGame {RoomID, isLeft}: the game is over; the one still there wins and is told by GameEnd.</summary>
        void QuitGame(Port port, int[] quit)
        {
            Room room;
            if (quit == null || quit.Length < 2 || !rooms.TryGetValue(quit[0], out room))
            {
                return;
            }
            int quitter = quit[1] == 1 ? 0 : 1;
            Note("QuitGame room " + room.ID + " by " + room.Players[quitter].UID);
            End(port, room, 1 - quitter);
        }

        /// <summary>The room's start: left and right players from their stored data, round 0 with their heroes (Battle.cs).</summary>
        GameStartInfo StartInfo(Room room)
        {
            var info = new GameStartInfo(room.ID);
            info.StartTime = DateTime.Now.AddSeconds(3).GetBytes();
            var round = new Round { ID = 0, Time = 0 };
            for (int side = 0; side < 2; side++)
            {
                AllInfo player = game.PlayerByUid(room.Players[side].UID);
                var match = new ServerMatchInfo { Name = player != null ? player.Name : "", Fame = player != null ? player.Honor : 0, Heros = new List<PVPServer.Search_Match.Hero>() };
                if (player != null && player.title != null && player.title.title != null)
                {
                    match.Title = string.Concat(player.title.title);
                    match.IsTitleRandom = player.title.isRandom == 1;
                }
                int count = room.Players[side].Port.Number == GroupPort ? 3 : 1;
                var heroes = new List<HeroType>();
                if (player != null && player.FightConfig != null && player.FightConfig.config != null)
                {
                    // HeroListInfo's slots: 0-2 the group lineup, 3 the challenge hero.
                    IEnumerable<HeroInfo> lineup = count == 1 && player.FightConfig.config.ContainsKey(3)
                        ? new[] { player.FightConfig.config[3] }
                        : player.FightConfig.config.OrderBy(c => c.Key).Select(c => c.Value).Take(count);
                    foreach (HeroInfo hero in lineup)
                    {
                        HeroType type;
                        Enum.TryParse(hero.hero, out type);
                        match.Heros.Add(new PVPServer.Search_Match.Hero { Type = type, Weapon = new PVPServer.Search_Match.Weapon() });
                        heroes.Add(type);
                    }
                }
                if (side == 0)
                {
                    round.Left = NewSide(heroes, match.Fame);
                }
                else
                {
                    round.Right = NewSide(heroes, match.Fame);
                }
                info.Playerlist.Add(match);
            }
            info.roundlist = new List<Round> { round };
            room.Start = info.StartTime.GetTime();
            room.Rounds = RoundsOf(info);
            return info;
        }

        /// <summary>The start as one player receives it: its own entry has no name (that is how it knows its side).</summary>
        static GameStartInfo ForPlayer(GameStartInfo info, int side)
        {
            var copy = DataZip.DeSerialize<GameStartInfo>(DataZip.Serialize(info));
            copy.PlayerIndex = side;
            // The towers' and energies' fixed values (Max, Min, Speed...) go out with the start only.
            foreach (Round round in copy.roundlist)
            {
                round.Left.SetSerialize(true);
                round.Right.SetSerialize(true);
            }
            copy.Playerlist[side].Name = null;
            return copy;
        }

        void SendReliable(Port port, IPEndPoint to, Sorder order, byte[] bytes)
        {
            Send(port, to, port.Orders.SendOut(to, new Order(order, bytes)));
        }

        static void Send(Port port, IPEndPoint to, List<Order> orders)
        {
            byte[] data = DataZip.Serialize(orders);
            try
            {
                port.Socket.Send(data, data.Length, to);
            }
            catch (Exception)
            {
            }
        }
    }
}
