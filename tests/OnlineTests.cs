// The online jobs from the main menu against the match and battle server stand-in: ping and Matchable, the AI offer
// to a player left alone, two players paired and handed to the battle server (the second one a plain UDP socket that
// speaks the protocol, as the client's statics allow one client a process), the battle kept in sync and judged
// (moves, aims, fires, hits, skills, the round and the game's end), cancel and quit, the lost connection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Define;
using ServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OnlineTests
{
    const string Bottom = "UIRoot/MainMenuPanel(Clone)/Content/MainBottom/";
    const string Matching = "UIRoot/MatchManager/MatchingPanel(Clone)";

    static MatchServer Server { get { return Host.Server.Match; } }

    /// <summary>Runs frames until the condition holds (the network answers in real time), at most the seconds given.</summary>
    internal static bool Until(Func<bool> done, int seconds = 10)
    {
        // The limit is in real seconds, not frames, because the server's replies arrive in real
        // time.
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!done())
        {
            if (DateTime.Now > end) return false;
            // Every loop runs a frame, so the game keeps handling what arrives while it waits.
            Engine.Step();
            // The short sleep lets the socket threads run between frames.
            Thread.Sleep(2);
        }
        // A timeout returns false instead of throwing, so callers assert on the result.
        return true;
    }

    /// <summary>Alice's client (in the menu) asks for a match, Bob (a plain peer) asks in the same mode, both are handed
    /// to the battle server and the game starts; the handover (battle server port, room) is returned.</summary>
    internal static int[] InBattleWith(Game game, Peer bob, AllInfo bobInfo, bool bobFirst = false)
    {
        // Bob must be among the server's players, keyed by OnlyCode, before his Match request
        // arrives.
        Host.Server.Players.Add(bobInfo.OnlyCode, bobInfo);
        // The one asking first is the server's left side (0), the other the right (1).
        if (bobFirst) bob.Send(MatchServer.GroupPort, Corder.Match, DataZip.Serialize(bobInfo.UID));
        // The server has to log Bob as waiting before Alice clicks, so that Bob is paired first.
        if (bobFirst) Assert.True(Until(() => Server.Log.Any(l => l.Contains("waits"))));
        game.Run("click " + Bottom + "GameStartButton");
        Assert.True(Until(() => Server.Log.Any(l => l.Contains("waits"))));
        // Bob asks on the port Alice's client uses, so both are queued in the same mode.
        if (!bobFirst) bob.Send(Client.Serverip.Port, Corder.Match, DataZip.Serialize(bobInfo.UID));
        // The handover's entries are the battle server address, its port and the room.
        int[] handover = DataZip.DeSerialize<int[]>(bob.Await(Sorder.BattleServer));
        bob.Send(handover[1], Corder.BattleServer, DataZip.Serialize(new Nums { Int = handover[2], Lon = bobInfo.UID }));
        bob.Await(Sorder.GameStart);
        // The battle set up on Alice's screen, Bob as its right player, and the game started.
        Assert.True(Until(() => GameController.Instance != null && GameController.Instance.rightPlayer is NetWorkingMove));
        // Frames run until 300 ms after the game's start time, so the battle is already under way
        // when this returns.
        Assert.True(Until(() => XTime.Now > CrossScene.GameStart.AddMilliseconds(300)));
        return handover;
    }

    [Fact]
    public void ThePingIsAnsweredAndTheStartButtonFollowsMatchable()
    {
        var game = Game.InMainMenu();
        // More than three ping replies must arrive before the latency text is checked.
        Assert.True(Until(() => XTime.SpanList.Count > 3));
        Assert.EndsWith("ms", Game.TextAt("UIRoot/Datapanel/Text"));

        Server.Matchable = false;
        Assert.True(Until(() => !CrossScene.Matchable));
        game.Run("click " + Bottom + "GameStartButton");
        // The label reads as disabled, and no matching panel opens.
        Assert.Equal("已禁用", Game.TextAt(Bottom + "GameStartButton/Text"));
        Assert.Null(Game.Find(Matching));

        Server.Matchable = true;
        Assert.True(Until(() => CrossScene.Matchable));
        game.Run("click " + Bottom + "GameStartButton");
        Assert.NotNull(Game.Find(Matching));
        Assert.True(Until(() => Server.Log.Any(l => l.Contains("waits"))));
    }

    [Fact]
    public void APlayerLeftAloneIsOfferedTheAiMatchAndLoadsTheBattle()
    {
        var game = Game.InMainMenu();
        // The AI match is offered after 300 ms alone in the queue.
        Server.AiWaitMilliseconds = 300;
        game.Run("click " + Bottom + "GameStartButton");
        Assert.True(Until(() => game.Log.Contains("[Engine] loading scene networking")));
        Assert.Contains(Server.Log, l => l.StartsWith("MatchAI offered to " + CrossScene.AllInfo.UID));
    }

    [Fact]
    public void CancellingTheMatchLeavesTheQueueAndQuittingWhileMatchingToo()
    {
        var game = Game.InMainMenu();
        game.Run("click " + Bottom + "GameStartButton");
        Assert.True(Until(() => Server.Log.Any(l => l.Contains("waits"))));
        game.Run("click " + Matching + "/CancelBtn");
        Assert.Equal(MatchState.Idle, CrossScene.GameState);
        Assert.True(Until(() => Server.Log.Any(l => l.Contains("left the queue"))));

        game.Run("click " + Bottom + "GameStartButton", "click UIRoot/MainMenuPanel(Clone)/Content/MainTopLeft/Btn-Quit");
        // Quit is clicked while the second queueing is live, so both queueings must be logged
        // before confirming.
        Assert.True(Until(() => Server.Log.Count(l => l.Contains("waits")) == 2));
        game.Run("click DontDestroyCanvas/QuitGamePanel/Bg/Btn-Sure");
        Assert.True(Until(() => Server.Log.Count(l => l.Contains("left the queue")) == 2));
        // Quitting before the AI wait is over means the AI is never offered.
        Assert.DoesNotContain(Server.Log, l => l.StartsWith("MatchAI"));
    }

    [Fact]
    public void TwoPlayersArePairedConfirmedHandedToTheBattleServerAndTheOneLeftIsToldOfAQuit()
    {
        var game = Game.InMainMenu("Alice");
        AllInfo bobInfo = NewPlayer.Create("bob-code", 99);
        bobInfo.Name = "Bob";
        Host.Server.Players.Add(bobInfo.OnlyCode, bobInfo);
        game.Run("click " + Bottom + "GameStartButton");
        Assert.True(Until(() => Server.Log.Any(l => l.Contains("waits"))));

        using (var bob = new Peer())
        {
            bob.Send(Client.Serverip.Port, Corder.Match, DataZip.Serialize(bobInfo.UID));
            int[] battle = DataZip.DeSerialize<int[]>(bob.Await(Sorder.BattleServer));
            // OnlineCheck arrives along with the handover, so it is read without waiting.
            Assert.NotNull(bob.Got(Sorder.OnlineCheck));
            Assert.Equal(IPAddress.Loopback, battle[0].ToIPAddress());
            bob.Send(battle[1], Corder.BattleServer, DataZip.Serialize(new Nums { Int = battle[2], Lon = bobInfo.UID }));
            GameStartInfo bobStart = DataZip.DeSerialize<GameStartInfo>(bob.Await(Sorder.GameInfo));
            Assert.Equal("Alice", bobStart.Playerlist[0].Name);
            Assert.True(string.IsNullOrEmpty(bobStart.Playerlist[1].Name));

            Assert.True(Until(() => game.Log.Contains("[Engine] loading scene networking")));
            Assert.NotNull(bob.Await(Sorder.GameStart));
            Assert.Equal(MatchState.Loading, CrossScene.GameState);
            Assert.True(CrossScene.isLeft);
            Assert.Equal("Bob", CrossScene.tempright.Name);
            Assert.Equal(bobStart.RoomID, CrossScene.RoomID);

            // Alice leaves the loading battle, and Bob, side 1, is given the win.
            CrossScene.Quit();
            GGInfo end = DataZip.DeSerialize<GGInfo>(bob.Await(Sorder.GameEnd));
            Assert.Equal(1, end.Winner);
            Assert.Equal(bobStart.RoomID, end.RoomID);
        }
    }

    [Fact]
    public void WithTheServerStoppedTheLostConnectionPanelOpensAndBackGoesToLogin()
    {
        var game = Game.InMainMenu();
        Assert.True(Until(() => XTime.SpanList.Count > 0));
        Server.Stop();
        Assert.True(Until(() => Game.Find("UIRoot/LostConnectPanel/Panel") != null, 30));
        game.Run("click UIRoot/LostConnectPanel/Panel/Backbtn", "wait 2");
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TwoPlayersFightKeptInSyncByTheBattleServer()
    {
        var game = Game.InMainMenu("Alice");
        AllInfo bobInfo = NewPlayer.Create("bob-code", 99);
        bobInfo.Name = "Bob";
        using (var bob = new Peer())
        {
            int[] handover = InBattleWith(game, bob, bobInfo);
            GameController battle = GameController.Instance;
            // Sync ids count up from 1 for each peer. The server echoes each one back as
            // BackIndex.
            int room = CrossScene.RoomID, id = 0;
            // A full hero shows 110/110.
            Assert.Equal("110/110", Game.TextAt("Canvas/UI/RightHp/HpRatio"));

            // Bob moves: his tower leaves its place on Alice's screen. Alice moves: Bob is told.
            float bobY = battle.rightPlayer.transform.position.y;
            bob.Sync(room, bobInfo.UID, SyncInfo.Move(1, 1, ++id));
            Assert.True(Until(() => battle.rightPlayer.transform.position.y != bobY));
            float aliceY = battle.leftPlayer.transform.position.y;
            // The move button is held for 40 frames.
            game.Run("hold Canvas/UI/LeftButtonGroup/Move 40");
            bob.Await(() => bob.Updates.Any(u => u.IsLeft == 0 && u.Tower != null && u.Tower.State == SMoveState.Move), "Alice's move");
            Assert.NotEqual(aliceY, battle.leftPlayer.transform.position.y);

            // Alice aims and fires at Bob (the aim slider held): Bob sees her aim and shots, and her hit lowers his HP on
            // both screens.
            game.Run("press Canvas/UI/LeftAimSlider 600");
            bob.Await(() => bob.Updates.Any(u => u.IsLeft == 1 && u.HpGroup != null && u.HpGroup.herolist.Any(h => h.HP_ < h.MaxHP)), "Bob hit");
            Assert.Contains(bob.Updates, u => u.IsLeft == 0 && u.AimState != null);
            Assert.Contains(bob.Updates, u => u.IsLeft == 0 && u.Fire != null);
            Func<Shero> bobsHero = () =>
            {
                HPGroup group = bob.Updates.Last(u => u.IsLeft == 1 && u.HpGroup != null).HpGroup;
                return group.herolist[group.currenthero];
            };
            // The screen must match the server's latest HP for Bob's current hero.
            Assert.True(Until(() => Game.TextAt("Canvas/UI/RightHp/HpRatio") == bobsHero().HP_ + "/" + bobsHero().MaxHP));

            // Bob casts his skill and hits Alice: her screen shows both.
            bob.Sync(room, bobInfo.UID, SyncInfo.Skill(1, ++id, 5000));
            Assert.True(Until(() => ((NetWorkingMove)battle.rightPlayer).isSkill));
            bob.Sync(room, bobInfo.UID, SyncInfo.Hit(0, 1, 0, HitBody.Body, 0, ++id));
            // One body hit takes 110 - 90 = 20.
            Assert.True(Until(() => Game.TextAt("Canvas/UI/LeftHp/HpRatio") == "90/110"));

            // Bob's hits take all three of Alice's heroes: the round and the game end for both, with the finish panel.
            while (!bob.Updates.Any(u => u.RoundResult != null))
            {
                bob.Sync(room, bobInfo.UID, SyncInfo.Hit(0, 1, 0, HitBody.Head, 0, ++id));
                // && binds tighter than ||: this is either any round result, or Bob's update
                // answering this hit.
                bob.Await(() => bob.Updates.Any(u => u.RoundResult != null || u.IsLeft == 1 && u.BackIndex == id), "hit " + id);
            }
            Assert.Equal(1, bob.Updates.Single(u => u.RoundResult != null).RoundResult.Winner);
            GGInfo end = DataZip.DeSerialize<GGInfo>(bob.Await(Sorder.GameEnd));
            Assert.True(Until(() => Game.Find("Canvas/UI/FinishPanel") != null));
            // This is the text for a loss, with the loser's coins and fame below.
            Assert.Equal("失败", Game.TextAt("Canvas/UI/FinishPanel/Result"));
            Assert.Equal(end.Lose.Coin.ToString(), Game.TextAt("Canvas/UI/FinishPanel/Coin"));
            Assert.Equal(end.Lose.Fame.ToString(), Game.TextAt("Canvas/UI/FinishPanel/Fame"));
            Assert.Equal(1, end.Winner);
        }
    }

    [Fact]
    public void ThePlayerPairedSecondSeesItsOwnSideHitsHandOverAndTheWinWhenTheOtherQuits()
    {
        var game = Game.InMainMenu("Alice");
        AllInfo bobInfo = NewPlayer.Create("bob-code", 99);
        bobInfo.Name = "Bob";
        using (var bob = new Peer())
        {
            // Bob asked first: Alice's client is the server's right side, shown as her own on the left of her screen.
            InBattleWith(game, bob, bobInfo, true);
            // Here Bob is the server's left side (0) and Alice the right (1).
            int room = CrossScene.RoomID, id = 0;
            Assert.Equal("Bob", Game.TextAt("Canvas/UI/RightHp/Name"));

            // Alice moves: Bob is told of the right side's tower, at the height her screen shows it.
            game.Run("hold Canvas/UI/LeftButtonGroup/Move 40");
            bob.Await(() => bob.Updates.Any(u => u.IsLeft == 1 && u.Tower != null && u.Tower.State == SMoveState.Move), "Alice's move");
            BattleInfo right = CrossScene.CurrentRound.Right;
            // The server keeps the height in hundredths: Height / 100 must equal the y of Alice's
            // tower on her screen.
            Assert.True(Until(() => right.tower.IsStoped(right.StartTime) && right.Height / 100f == GameController.Instance.leftPlayer.transform.position.y));

            // Bob's hits on the right side lower Alice's own HP; her first hero's death hands on to her next one.
            bob.Sync(room, bobInfo.UID, SyncInfo.Hit(0, 0, 0, HitBody.Body, 1, ++id));
            Assert.True(Until(() => Game.TextAt("Canvas/UI/LeftHp/HpRatio") == "90/110"));
            Assert.Equal("110/110", Game.TextAt("Canvas/UI/RightHp/HpRatio"));
            // Bob hits until the server reports Alice's side on hero index 1, her second hero.
            while (!bob.Updates.Any(u => u.IsLeft == 1 && u.HpGroup != null && u.HpGroup.currenthero == 1))
            {
                bob.Sync(room, bobInfo.UID, SyncInfo.Hit(0, 0, 0, HitBody.Head, 1, ++id));
                bob.Await(() => bob.Updates.Any(u => u.IsLeft == 0 && u.BackIndex == id), "hit " + id);
            }
            Assert.True(Until(() => GameController.Instance.leftPlayer.shootBehaviour.hero.GetHero().HeroType == HeroType.Sniper, 5));

            // Bob quits: the server gives Alice the win, and her panel shows it with the winner's coins and fame.
            bob.Send(MatchServer.BattlePort, Corder.QuitGame, DataZip.Serialize(new[] { room, 1 }));
            GGInfo end = DataZip.DeSerialize<GGInfo>(bob.Await(Sorder.GameEnd));
            Assert.Equal(1, end.Winner);
            Assert.True(Until(() => Game.Find("Canvas/UI/FinishPanel") != null));
            Assert.Equal("胜利", Game.TextAt("Canvas/UI/FinishPanel/Result"));
            Assert.Equal(end.Win.Coin.ToString(), Game.TextAt("Canvas/UI/FinishPanel/Coin"));
            Assert.Equal(end.Win.Fame.ToString(), Game.TextAt("Canvas/UI/FinishPanel/Fame"));
        }
    }

    [Fact]
    public void ABulletOnATowerBuffGivesItsShooterTheBuffForItsTime()
    {
        var game = Game.InMainMenu("Alice");
        AllInfo bobInfo = NewPlayer.Create("bob-code", 99);
        bobInfo.Name = "Bob";
        using (var bob = new Peer())
        {
            int[] handover = InBattleWith(game, bob, bobInfo);

            // 10 s in, the battle server puts an attack buff on each tower: on Alice's screen it shows on Bob's tower.
            Assert.True(Until(() => Server.Log.Any(l => l.StartsWith("TowerBuff")), 15));
            Assert.True(Until(() => Game.Find("towerStone_Black(Clone)/tower_01/Tower_BuffIcon_Atk_1(Clone)") != null
                && TowerManager.Instance.RightTower.GetComponentInChildren<Buff>() != null));
            Buff buff = TowerManager.Instance.RightTower.GetComponentInChildren<Buff>();

            // Alice fires a volley at Bob (the slider held) and the buff is put in one bullet's way: the buff leaves both
            // screens, her tower shows the attack buff, and her next hit on Bob deals half as much again.
            game.Run("press Canvas/UI/LeftAimSlider 600");
            Assert.True(Until(() => UnityEngine.Object.FindObjectsOfType<Bullet>().Any(b => b.gameObject.activeInHierarchy)));
            Bullet bullet = UnityEngine.Object.FindObjectsOfType<Bullet>().First(b => b.gameObject.activeInHierarchy);
            // Moving the buff onto a live bullet makes them meet in the next frames.
            buff.transform.position = bullet.transform.position;
            Assert.True(Until(() => Game.Find("Tower_Buff_Atk_1(Clone)") != null));
            bob.Await(() => bob.Updates.Any(u => u.IsLeft == 0 && u.Eff != null && u.Eff[0].Type == EffShowType.Tbuff_Atk), "Alice's buff");
            Assert.Contains(bob.Updates, u => u.TowerBuff != null && u.TowerBuff.Any(b => !b.IsCreate && b.ID == buff.id));
            Assert.False(buff.gameObject.activeInHierarchy);
            PVPServer.share.Logic.RawRole alices = Data.RawRole[CrossScene.CurrentRound.Left.Current.type];
            // This keeps only Alice's hit results that arrived after the first effect update, that
            // is, after she took the buff.
            Func<UpdateInfo, bool> buffed = u => u.IsLeft == 0 && u.HitResult != null && bob.Updates.IndexOf(u) > bob.Updates.FindIndex(e => e.Eff != null);
            bob.Await(() => bob.Updates.Any(buffed), "Alice's hit");
            HitResult hit = bob.Updates.First(buffed).HitResult;
            // Integer math truncates: a body part worth 20 must deal 20 * 3 / 2 = 30, and one
            // worth 25 deals 37.
            Assert.Contains(hit.damage, new[] { 0, 1 }.Select(part => (int?)((int)alices.BulletInfo.DmgParam(part, (HitBody)hit.hiton, 0, 0) * 3 / 2)));

            // Its time over (3 s), the buff's effect leaves her screen.
            Assert.True(Until(() => Game.Find("Tower_Buff_Atk_1(Clone)") == null, 5));
        }
    }

    [Fact]
    public void TheOtherPlayersHealFromATowerBuffShowsOnTheScreen()
    {
        var game = Game.InMainMenu("Alice");
        AllInfo bobInfo = NewPlayer.Create("bob-code", 99);
        using (var bob = new Peer())
        {
            InBattleWith(game, bob, bobInfo);
            // A short hold: hurt, Bob's first hero is still in when the heal comes (held 600 frames, hers fired six times and felled it).
            game.Run("press Canvas/UI/LeftAimSlider 120");
            bob.Await(() => bob.Updates.Any(u => u.IsLeft == 1 && u.HpGroup != null && u.HpGroup.herolist.Any(h => h.HP_ < h.MaxHP)), "Bob hit");

            // The heal buff comes third (30 s in); Bob's bullet takes it and gives him back a fifth of his HP on Alice's screen.
            Func<PVPServer.share.Logic.NetTowerBuff> heal = () => bob.Updates.Where(u => u.TowerBuff != null).SelectMany(u => u.TowerBuff)
                .FirstOrDefault(b => b.IsCreate && !b.isLeft && b.Name == "Tbuff_Heal");
            // Each wait ends after 10 s, so up to four tries, about 40 s, cover a buff that comes
            // 30 s in.
            for (int i = 0; i < 4 && heal() == null; i++)
            {
                try { bob.Await(() => heal() != null); } catch (TimeoutException) { }
            }
            string before = Game.TextAt("Canvas/UI/RightHp/HpRatio");
            // The hit names the heal buff by its ID, with HitBody.TowerBuff as the part struck.
            bob.Sync(CrossScene.RoomID, bobInfo.UID, SyncInfo.Hit(0, 1, 0, HitBody.TowerBuff, 0, 1000, 0, heal().ID));
            Assert.True(Until(() => Game.TextAt("Canvas/UI/RightHp/HpRatio") != before));
            Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
        }
    }

    [Fact]
    public void TheBattleServerJudgesHitsRoundsAndTheEndWithCoinsAndFame()
    {
        // A Game is built only for a fresh server. Nobody logs in through the UI here.
        new Game();
        AllInfo[] info = { NewPlayer.Create("ann-code", 97), NewPlayer.Create("ben-code", 98) };
        info[0].Name = "Ann";
        info[1].Name = "Ben";
        foreach (AllInfo p in info) Host.Server.Players.Add(p.OnlyCode, p);
        // The coins are taken before the game, to compare with the end result.
        int[] coins = info.Select(p => p.GoldCoin).ToArray();
        using (var ann = new Peer())
        using (var ben = new Peer())
        {
            // Paired on the challenge port (one hero each: best of three), both handed to the battle server.
            Peer[] peers = { ann, ben };
            for (int i = 0; i < 2; i++) peers[i].Send(MatchServer.ChallengePort, Corder.Match, DataZip.Serialize(info[i].UID));
            int room = 0;
            for (int i = 0; i < 2; i++)
            {
                int[] battle = DataZip.DeSerialize<int[]>(peers[i].Await(Sorder.BattleServer));
                room = battle[2];
                peers[i].Send(battle[1], Corder.BattleServer, DataZip.Serialize(new Nums { Int = room, Lon = info[i].UID }));
            }
            GameStartInfo start = DataZip.DeSerialize<GameStartInfo>(ben.Await(Sorder.GameInfo));
            Assert.NotNull(ben.Await(Sorder.GameStart));
            int hp = start.roundlist[0].Right.herolist[0].HP_;
            Assert.Equal(HeroType.Revolver, start.roundlist[0].Left.herolist[0].type);
            // This is the Revolver's damage for one body hit, the one hit value the whole test
            // counts with.
            int damage = (int)Data.RawRole[HeroType.Revolver].BulletInfo.DmgParam(0, HitBody.Body, 0, 0);
            int id = 0;

            // Ann's fires are counted and relayed; her body hits on Ben take the Revolver's damage, on both screens.
            ann.Sync(room, info[0].UID, SyncInfo.Aim(0, new ClientFire(5000), ++id));
            ben.Await(() => ben.Updates.Any(u => u.IsLeft == 0 && u.Fire != null));
            ann.Sync(room, info[0].UID, SyncInfo.Hit(0, 0, 0, HitBody.Body, 1, ++id));
            ben.Await(() => ben.Updates.Any(u => u.IsLeft == 1 && u.HpGroup != null));
            Assert.Equal(hp - damage, ben.Updates.Last(u => u.IsLeft == 1 && u.HpGroup != null).HpGroup.herolist[0].HP_);
            ann.Await(() => ann.Updates.Any(u => u.BackIndex == id && u.HitResult != null && u.HitResult.damage == damage));

            // Wrath takes 10 s to fill: asked for at once, it is not used.
            ann.Sync(room, info[0].UID, SyncInfo.wrath(0, ++id));
            ann.Await(() => ann.Updates.Any(u => u.BackIndex == id));
            Assert.Null(ann.Updates.Single(u => u.BackIndex == id).Wrath);

            // A hit from the wrong side or for another round is not judged.
            ben.Sync(room, info[1].UID, SyncInfo.Hit(0, 1, 0, HitBody.Body, 1, 1));
            ann.Sync(room, info[0].UID, SyncInfo.Hit(1, 0, 0, HitBody.Body, 1, ++id));
            ann.Await(() => ann.Updates.Any(u => u.BackIndex == id));
            // Ben has still seen only the one HP update from Ann's first hit.
            Assert.Single(ben.Updates, u => u.IsLeft == 1 && u.HpGroup != null);

            // Ann wins two rounds: the game ends for both with GGInfo, and the stored players get its coins and fame.
            for (int round = 0; round < 2; round++)
            {
                // Round 0 starts counted at one hit, since one landed above. If hp were 110 and
                // damage 20, round 0 would take 5 more hits and round 1 would take 6.
                for (int dealt = round == 0 ? damage : 0; dealt < hp; dealt += damage)
                    ann.Sync(room, info[0].UID, SyncInfo.Hit(round, 0, 0, HitBody.Body, 1, ++id));
                ben.Await(() => ben.Updates.Any(u => u.RoundResult != null && u.RoundResult.ID == round));
            }
            RoundResult[] results = ben.Updates.Where(u => u.RoundResult != null).Select(u => u.RoundResult).ToArray();
            // In a best of three, the second straight win is the final round.
            Assert.Equal(new[] { false, true }, results.Select(r => r.isFinal));
            Assert.All(results, r => Assert.Equal(0, r.Winner));
            GGInfo end = DataZip.DeSerialize<GGInfo>(ben.Await(Sorder.GameEnd));
            Assert.Equal(0, DataZip.DeSerialize<GGInfo>(ann.Await(Sorder.GameEnd)).Winner);
            Assert.Equal(room, end.RoomID);
            Assert.True(end.Win.Coin > 0 && end.Win.Fame > 0);
            Assert.Equal(new[] { coins[0] + end.Win.Coin, coins[1] + end.Lose.Coin }, info.Select(p => p.GoldCoin));
            // New players start with no honor, so their honor equals the fame awarded.
            Assert.Equal(new[] { end.Win.Fame, end.Lose.Fame }, info.Select(p => p.Honor));
        }
    }

    /// <summary>A second player as a plain UDP socket: orders out numbered from 1 for each server port, as the client's
    /// OrderManager numbers them, and the server's orders in (once each; every SyncInfo's updates kept in order).</summary>
    internal class Peer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free loopback port.
        /// </summary>
        readonly UdpClient socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        readonly Dictionary<Sorder, byte[]> got = new Dictionary<Sorder, byte[]>();
        readonly Dictionary<int, int> index = new Dictionary<int, int>();
        readonly HashSet<string> seen = new HashSet<string>();
        public readonly List<UpdateInfo> Updates = new List<UpdateInfo>();

        public void Send(int port, Corder order, byte[] bytes)
        {
            int last;
            // A port not seen yet gives 0, so the first order to each port is numbered 1.
            index.TryGetValue(port, out last);
            index[port] = last + 1;
            // Each datagram carries a list holding just the one order.
            byte[] data = DataZip.Serialize(new List<Order> { new Order(order, bytes) { Index = last + 1 } });
            socket.Send(data, data.Length, new IPEndPoint(IPAddress.Loopback, port));
        }

        /// <summary>One player's SyncInfo to the battle server (Net_out's CtoS).</summary>
        public void Sync(int room, long uid, List<SyncInfo> info)
        {
            Send(MatchServer.BattlePort, Corder.SyncInfo, DataZip.Serialize(new CtoS { RoomID = room, Onlycode = uid, Info = info }));
        }

        public byte[] Got(Sorder order)
        {
            byte[] bytes;
            // null means not received. A received order with no bytes gives an empty array, so
            // waiting on it still ends.
            return got.TryGetValue(order, out bytes) ? bytes ?? new byte[0] : null;
        }

        public byte[] Await(Sorder order)
        {
            Await(() => Got(order) != null, "no " + order);
            return Got(order);
        }

        public void Await(Func<bool> done, string what = "nothing came")
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done())
            {
                // The limit is 10 s. The heal-buff loop catches this exception to try again.
                if (DateTime.Now > end) throw new TimeoutException(what);
                // The game's frames go on meanwhile, so the other client answers too.
                if (socket.Available == 0)
                {
                    Engine.Step();
                    Thread.Sleep(2);
                    continue;
                }
                IPEndPoint from = null;
                foreach (Order o in DataZip.DeSerialize<List<Order>>(socket.Receive(ref from)))
                {
                    // Unacknowledged orders come again with each new one.
                    if (o.Index != null && !seen.Add(from.Port + ":" + o.Index)) continue;
                    // Every new SyncInfo adds its updates, so Updates holds them all in arrival
                    // order.
                    if (o.Server == Sorder.SyncInfo) Updates.AddRange(DataZip.DeSerialize<List<UpdateInfo>>(o.Bytes));
                    // Only the first payload of each order type is kept, so Await returns the
                    // first of its kind.
                    if (o.Server != null && !got.ContainsKey((Sorder)o.Server)) got[(Sorder)o.Server] = o.Bytes;
                }
            }
        }

        public void Dispose() { socket.Dispose(); }
    }
}
