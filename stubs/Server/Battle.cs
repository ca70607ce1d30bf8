// Stand-in for the game's battle server, the fight itself: each player's SyncInfo (CtoS) is acknowledged (BackIndex),
// relayed to both players and judged with the game's own models: moves and slides (Tower, Energy), aims, aim values,
// fires (ServerFire, the bullets counted down and reloaded), skills, hero exchanges, wrath, emoji, and hits (damage
// from the RawRole tables, HPGroup, the next hero or the round's end: RoundResult, best of three for one-hero players);
// the last round ends the game for both (GameEnd: GGInfo with coins and fame, added to the stored players).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Define;
using PVPServer.share.Logic;

namespace ServerStandIn
{
    public partial class GameServer
    {
        /// <summary>A battle's coins and fame added to a stored player.</summary>
        public void Credit(AllInfo player, int coin, int fame)
        {
            lock (sync)
            {
                player.GoldCoin += coin;
                player.Honor += fame;
            }
        }
    }

    public partial class MatchServer
    {
        partial class Room
        {
            /// <summary>The game's start time (GameStartInfo.StartTime, as the clients read it): every round's clock.</summary>
            public DateTime Start;
            /// <summary>The rounds as the clients hold them: a one-hero game is round 0 three times.</summary>
            public List<Round> Rounds;
            public int RoundIndex;
            public int[] Wins = new int[2];
            public int[] Coins = new int[2];
            public int NextBullet;
            public int[] HpIndex = new int[2];
            public DateTime?[] ReloadAt = new DateTime?[2];
            public bool Over;
        }

        /// <summary>One side's start: its heroes with full HP (RawRole Hp times the rank's HPAdd) and bullets, the tower
        /// at rest midway, full energy, no wrath.</summary>
        static BattleInfo NewSide(List<HeroType> heroes, int fame)
        {
            Data.InitData();
            RankConfig rank = Fame.GetFromFame(fame);
            var side = new BattleInfo();
            foreach (HeroType type in heroes)
            {
                RawRole role = Data.RawRole[type];
                int hp = (int)(role.BodyInfo.Hp * (rank != null ? rank.HPAdd : 1));
                side.herolist.Add(new Shero { type = type, HP_ = hp, MaxHP = hp, Bullet = (int)role.BulletInfo.MaxBullet });
            }
            Data_RawRole_Body body = Data.RawRole[heroes[0]].BodyInfo;
            int min = (int)(body.TowerMin * 100);
            int max = (int)(body.TowerMax * 100);
            side.tower = new Tower { State = SMoveState.Stop, Current = new Pos_x100(0, (min + max) / 2), vel = new Vel_x100(0, 0), Min = min, Max = max, FirstSerialize = true };
            side.energy = new Energy
            {
                Current = (int)body.MaxEnegy * 10,
                Max = (int)body.MaxEnegy,
                // Energy counts tenths of a point in steps of 100 ms.
                Use = -(int)Math.Round(body.ConsumeEnergyContinue / body.ConsumeEnergyRate),
                Speed = (int)Math.Round(body.RecoverEnergy / body.RecoverRate),
                RecoverDelay = 5,
                FirstSerialize = true
            };
            side.wrath = new Wrath();
            side.state = new State();
            return side;
        }

        /// <summary>The room's rounds as the clients make them from round 0 (GameInfo: two more copies for one hero).</summary>
        static List<Round> RoundsOf(GameStartInfo info)
        {
            var rounds = new List<Round>();
            int count = info.Playerlist[0].Heros.Count == 1 ? 3 : 1;
            for (int i = 0; i < count; i++)
            {
                Round round = DataZip.DeSerialize<GameStartInfo>(DataZip.Serialize(info)).roundlist[0];
                round.ID = i;
                rounds.Add(round);
            }
            return rounds;
        }

        /// <summary>Time since the start in steps of 10 ms (towers) or 100 ms (energy, wrath).</summary>
        static int Since(Room room, int step)
        {
            return (int)Math.Max(0, (DateTime.Now - room.Start).TotalMilliseconds / step);
        }

        /// <summary>Corder.SyncInfo: what one player did, answered to both players.</summary>
        void Sync(Port port, IPEndPoint from, CtoS ctos)
        {
            Room room;
            if (ctos == null || ctos.Info == null || !rooms.TryGetValue(ctos.RoomID, out room) || room.Rounds == null || room.Over)
            {
                return;
            }
            int side = Array.FindIndex(room.Players, w => w.UID == ctos.Onlycode);
            if (side < 0)
            {
                return;
            }
            var updates = new List<UpdateInfo>();
            bool reliable = false;
            int winner = -1;
            foreach (SyncInfo info in ctos.Info)
            {
                Round round = room.Rounds[room.RoundIndex];
                BattleInfo me = side == 0 ? round.Left : round.Right;
                RawRole role = Data.RawRole[me.Current.type];
                var mine = new UpdateInfo { IsLeft = side };
                updates.Add(mine);
                if (info.InfoID >= 0)
                {
                    mine.BackIndex = info.InfoID;
                    reliable = true;
                }
                if (info.MoveState != null)
                {
                    Move(room, me, role, info.MoveState == 1);
                    mine.Tower = me.tower;
                    mine.Energy = me.energy;
                }
                if (info.ExchangeIndex != null && info.ExchangeIndex >= 0 && info.ExchangeIndex < me.herolist.Count && me.herolist[(int)info.ExchangeIndex].HP_ > 0)
                {
                    me.currenthero = (int)info.ExchangeIndex;
                    mine.ExchangeIndex = info.ExchangeIndex;
                }
                if (info.AimState != null)
                {
                    me.state.Current = RoleState.Aimming;
                    me.state.StartTime = DateTime.Now;
                    mine.AimState = new Aim { AimStart = DateTime.Now, AimLineParam = 100 + 50 * BuffLevel(room, side, EffShowType.Tbuff_Aim) };
                    mine.state = me.state;
                }
                if (info.AimValue != null)
                {
                    mine.AimValue = info.AimValue;
                }
                if (info.FireInfo != null && me.Current.Bullet > 0)
                {
                    me.Current.Bullet--;
                    if (me.Current.Bullet == 0)
                    {
                        room.ReloadAt[side] = DateTime.Now.AddSeconds(role.WeaponInfo.ReloadTime);
                    }
                    mine.Fire = new List<ServerFire> { new ServerFire { BulletID = room.NextBullet++, FireStart = DateTime.Now, AimValue = info.FireInfo.AimValue } };
                    me.state.Current = RoleState.Idle;
                    me.state.StartTime = DateTime.Now;
                    mine.state = me.state;
                    mine.HpGroup = new HPGroup(++room.HpIndex[side], room.RoundIndex, me.currenthero, me.herolist);
                }
                if (info.SkillState != null)
                {
                    mine.SkillState = new Define.Skill { AimValue = info.SkillState.AimValue, BulletID = room.NextBullet++ };
                }
                if (info.Wrath != null && me.wrath.NewWrath(Since(room, 100) - me.wrath.CurrentTime) >= 100)
                {
                    me.wrath = new Wrath { CurrentTime = Since(room, 100), Current = 0 };
                    mine.Wrath = me.wrath;
                }
                if (info.EmojiIndex != null)
                {
                    mine.Emoji = info.EmojiIndex;
                }
                if (info.HitInfo != null)
                {
                    winner = Hit(room, side, role, info.HitInfo, mine, updates);
                    if (winner >= 0)
                    {
                        break;
                    }
                }
            }
            byte[] bytes = DataZip.Serialize(updates);
            foreach (IPEndPoint player in room.Battle.Where(ip => ip != null))
            {
                if (reliable)
                {
                    SendReliable(port, player, Sorder.SyncInfo, bytes);
                }
                else
                {
                    Send(port, player, new List<Order> { new Order(Sorder.SyncInfo, bytes) });
                }
            }
            if (winner >= 0 && room.Over)
            {
                End(port, room, winner);
            }
        }

        /// <summary>A move (energy spent at once and while moving) or a slide (the tower coasts to a stop, energy comes
        /// back); the tower goes on from where it is now.</summary>
        static void Move(Room room, BattleInfo me, RawRole role, bool move)
        {
            int now = Since(room, 100);
            int energy = me.energy.Newenergy(now - me.energy.CurrentTime);
            int once = (int)(role.BodyInfo.ConsumeEnergyOnce * 10);
            if (move && energy < once)
            {
                return;
            }
            Tower tower = me.tower;
            int t = Since(room, 10);
            bool moving = tower.State == SMoveState.Move || tower.State == SMoveState.Slide && tower.vel.v + (t - tower.CurrentTime) * tower.vel.va / 100 > 0;
            tower.Current = tower.RawPos(t - tower.CurrentTime);
            tower.CurrentTime = t;
            int speed = (int)(role.BodyInfo.MoveSpeed * 100);
            if (move)
            {
                tower.State = SMoveState.Move;
                tower.vel = new Vel_x100(0, speed);
            }
            else if (moving && role.BodyInfo.InertiaRate > 0)
            {
                tower.State = SMoveState.Slide;
                tower.vel = new Vel_x100(0, speed, -(int)(speed / role.BodyInfo.InertiaRate));
            }
            else
            {
                tower.State = SMoveState.Stop;
                tower.vel = new Vel_x100(0, 0);
            }
            me.energy.Current = move ? energy - once : energy;
            me.energy.CurrentTime = now;
            me.energy.Recover = move ? -1 : 1;
        }

        /// <summary>A hit the shooter reports: on a hero of the other side it takes the bullet's damage (the HitResult to
        /// the shooter's update, the HPGroup in one for the side hit); a dead hero hands on to the next, the last one ends
        /// the round. Returns the round's winner, or -1.</summary>
        int Hit(Room room, int side, RawRole role, Define.Hit hit, UpdateInfo mine, List<UpdateInfo> updates)
        {
            if (hit.Round == room.RoundIndex && hit.hiton == HitBody.TowerBuff)
            {
                TakeTowerBuff(room, side, hit, mine);
                return -1;
            }
            if (hit.Round != room.RoundIndex || hit.HitonLeft != 1 - side || (hit.hiton != HitBody.Body && hit.hiton != HitBody.Head))
            {
                return -1;
            }
            Round round = room.Rounds[room.RoundIndex];
            BattleInfo target = side == 0 ? round.Right : round.Left;
            RawRole targetRole = Data.RawRole[target.Current.type];
            int damage = (int)role.BulletInfo.DmgParam(hit.BulletHitPart, hit.hiton, 0, 0) * (2 + BuffLevel(room, side, EffShowType.Tbuff_Atk)) / 2;
            target.Current.HP_ = Math.Max(0, target.Current.HP_ - damage);
            room.Coins[side] += Math.Max(1, damage / 10);
            mine.HitResult = new HitResult(room.RoundIndex, hit.hiton, damage, null, null, targetRole.BodyInfo.HitrecoverTime);
            if (target.Current.HP_ == 0)
            {
                int next = target.herolist.FindIndex(h => h.HP_ > 0);
                if (next >= 0)
                {
                    target.currenthero = next;
                }
            }
            updates.Add(new UpdateInfo { IsLeft = 1 - side, HpGroup = new HPGroup(++room.HpIndex[1 - side], room.RoundIndex, target.currenthero, target.herolist) });
            if (target.herolist.Any(h => h.HP_ > 0))
            {
                return -1;
            }
            room.Wins[side]++;
            bool final = room.Wins[side] * 2 > room.Rounds.Count || room.RoundIndex == room.Rounds.Count - 1;
            Note("Round " + room.RoundIndex + " of room " + room.ID + " won by " + room.Players[side].UID + (final ? ", the last" : ""));
            updates.Add(new UpdateInfo { IsLeft = side, RoundResult = new RoundResult(room.RoundIndex, side, final) });
            if (final)
            {
                room.Over = true;
            }
            else
            {
                room.RoundIndex++;
            }
            return side;
        }

        /// <summary>Empty magazines filled again once the reload time is past (the HPGroup carries the bullets).</summary>
        void Reloads()
        {
            foreach (Room room in rooms.Values.Where(r => r.Rounds != null && !r.Over))
            {
                for (int side = 0; side < 2; side++)
                {
                    if (room.ReloadAt[side] == null || room.ReloadAt[side] > DateTime.Now)
                    {
                        continue;
                    }
                    room.ReloadAt[side] = null;
                    Round round = room.Rounds[room.RoundIndex];
                    BattleInfo me = side == 0 ? round.Left : round.Right;
                    me.Current.Bullet = (int)Data.RawRole[me.Current.type].BulletInfo.MaxBullet;
                    var update = new UpdateInfo { IsLeft = side, HpGroup = new HPGroup(++room.HpIndex[side], room.RoundIndex, me.currenthero, me.herolist) };
                    byte[] bytes = DataZip.Serialize(new List<UpdateInfo> { update });
                    Port port = ports.FirstOrDefault(p => p.Number == BattlePort);
                    foreach (IPEndPoint player in room.Battle.Where(ip => ip != null && port != null))
                    {
                        SendReliable(port, player, Sorder.SyncInfo, bytes);
                    }
                }
            }
        }

        /// <summary>The game's end: GGInfo (the winner's and loser's coins and fame, GGInfo.GenerateEnd from both
        /// players' fame) to both players, and the same coins and fame added to the stored players.</summary>
        void End(Port port, Room room, int winner)
        {
            rooms.Remove(room.ID);
            room.Over = true;
            AllInfo[] players = room.Players.Select(w => game.PlayerByUid(w.UID)).ToArray();
            int[] fame = players.Select(p => p != null ? p.Honor : 0).ToArray();
            List<Wealth> wealth = GGInfo.GenerateEnd(fame[winner], fame[1 - winner], new Sbones { bones = room.Coins[winner] }, new Sbones { bones = room.Coins[1 - winner] });
            var end = new GGInfo { RoomID = room.ID, Winner = winner, Win = wealth[0], Lose = wealth[1] };
            for (int side = 0; side < 2; side++)
            {
                Wealth got = side == winner ? end.Win : end.Lose;
                if (players[side] != null)
                {
                    game.Credit(players[side], got.Coin, got.Fame);
                }
            }
            Note("GameEnd room " + room.ID + ": " + room.Players[winner].UID + " wins " + end.Win.Coin + " coins, " + end.Win.Fame + " fame; "
                + room.Players[1 - winner].UID + " gets " + end.Lose.Coin + " coins, " + end.Lose.Fame + " fame");
            byte[] bytes = DataZip.Serialize(end);
            foreach (IPEndPoint player in room.Battle.Where(ip => ip != null))
            {
                SendReliable(port, player, Sorder.GameEnd, bytes);
            }
        }
    }
}
