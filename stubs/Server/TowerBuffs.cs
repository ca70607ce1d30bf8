// Stand-in for the battle server's tower buffs: every 10 s of a battle each tower without one is offered a buff
// (NetTowerBuff "Tbuff_<Atk|Aim|Heal>", level 1, the kinds in turn, at the top, center or bottom in turn, 15 s on the
// tower); a bullet that hits one (Hit on HitBody.TowerBuff with its ID) takes it off both screens and gives its
// shooter the buff for 3 s (EffShow, the tutorial's time): attack hits deal half as much again, aim lengthens the aim
// line by half, heal gives back a fifth of the hero's full HP at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Define;
using PVPServer.share.Logic;

namespace ServerStandIn
{
    public partial class MatchServer
    {
        public const int BuffEverySeconds = 10;
        public const float BuffOnTowerSeconds = 15f;
        public const float BuffSeconds = 3f;

        partial class Room
        {
            public List<NetTowerBuff> TowerBuffs = new List<NetTowerBuff>();
            public List<EffShow> Effects = new List<EffShow>();
            public int BuffOffers;
            public int NextBuff;
        }

        /// <summary>The buffs offered when their time comes (one to each tower that has none), sent to both players.</summary>
        void OfferTowerBuffs()
        {
            foreach (Room room in rooms.Values.Where(r => r.Rounds != null && !r.Over))
            {
                room.TowerBuffs.RemoveAll(b => (DateTime.Now - b.Start).TotalSeconds >= b.LifeTime);
                room.Effects.RemoveAll(e => (DateTime.Now - e.Start).TotalSeconds >= e.Lifetime);
                if (Since(room, 1000) < (room.BuffOffers + 1) * BuffEverySeconds)
                {
                    continue;
                }
                room.BuffOffers++;
                var offered = new List<NetTowerBuff>();
                BuffType[] kinds = { BuffType.Atk, BuffType.Aim, BuffType.Heal };
                for (int side = 0; side < 2; side++)
                {
                    if (room.TowerBuffs.Any(b => b.isLeft == (side == 0)))
                    {
                        continue;
                    }
                    BuffType kind = kinds[(room.BuffOffers - 1) % kinds.Length];
                    var buff = new NetTowerBuff(true, ++room.NextBuff, "Tbuff_" + kind, side == 0, (room.BuffOffers - 1) % 3, 1, BuffOnTowerSeconds, DateTime.Now);
                    room.TowerBuffs.Add(buff);
                    offered.Add(buff);
                }
                if (offered.Count == 0)
                {
                    continue;
                }
                Note("TowerBuff " + string.Join(", ", offered.Select(b => b.Name + " #" + b.ID + " on " + (b.isLeft ? "left" : "right"))) + " in room " + room.ID);
                byte[] bytes = DataZip.Serialize(new List<UpdateInfo> { new UpdateInfo { IsLeft = 0, TowerBuff = offered } });
                Port port = ports.FirstOrDefault(p => p.Number == BattlePort);
                foreach (IPEndPoint player in room.Battle.Where(ip => ip != null && port != null))
                {
                    SendReliable(port, player, Sorder.SyncInfo, bytes);
                }
            }
        }

        /// <summary>A bullet on a tower buff (its ID in HitbulletID): the buff goes from both screens and its shooter has
        /// its effect for its time (a heal at once, with the HPGroup).</summary>
        void TakeTowerBuff(Room room, int side, Define.Hit hit, UpdateInfo mine)
        {
            NetTowerBuff buff = room.TowerBuffs.FirstOrDefault(b => b.ID == hit.HitbulletID);
            if (buff == null)
            {
                return;
            }
            room.TowerBuffs.Remove(buff);
            var type = (EffShowType)Enum.Parse(typeof(EffShowType), buff.Name);
            var effect = new EffShow(true, DateTime.Now, buff.ID, BuffSeconds, type, buff.Level) { isLeft = side == 0 };
            room.Effects.Add(effect);
            mine.TowerBuff = new List<NetTowerBuff> { new NetTowerBuff(false, buff.ID) };
            mine.Eff = new List<EffShow> { effect };
            Note("TowerBuff #" + buff.ID + " taken by " + room.Players[side].UID + ": " + type + " for " + BuffSeconds + " s");
            if (type == EffShowType.Tbuff_Heal)
            {
                BattleInfo me = side == 0 ? room.Rounds[room.RoundIndex].Left : room.Rounds[room.RoundIndex].Right;
                me.Current.HP_ = Math.Min(me.Current.MaxHP, me.Current.HP_ + me.Current.MaxHP * buff.Level / 5);
                mine.HpGroup = new HPGroup(++room.HpIndex[side], room.RoundIndex, me.currenthero, me.herolist);
            }
        }

        /// <summary>The level of the side's buff of that kind now in effect, or 0.</summary>
        static int BuffLevel(Room room, int side, EffShowType type)
        {
            EffShow effect = room.Effects.LastOrDefault(e => e.isLeft == (side == 0) && e.Type == type && (DateTime.Now - e.Start).TotalSeconds < e.Lifetime);
            return effect != null ? effect.Level : 0;
        }
    }
}
