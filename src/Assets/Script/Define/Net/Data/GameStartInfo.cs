/*
 * Protobuf-tagged description of a match start: room, start time bytes, two random seeds, players,
 * rounds, a player index and an AI flag.
 */
using System.Collections.Generic;

namespace Define
{
    [ProtoBuf.ProtoContract]
    public class GameStartInfo
    {
        [ProtoBuf.ProtoMember(1)]
        public int RoomID;
        [ProtoBuf.ProtoMember(2)]
        public byte[] StartTime;
        [ProtoBuf.ProtoMember(3)]
        public int XSeed;
        [ProtoBuf.ProtoMember(4)]
        public int MSeed;
        [ProtoBuf.ProtoMember(5)]
        public List<PVPServer.Search_Match.ServerMatchInfo> Playerlist = new List<PVPServer.Search_Match.ServerMatchInfo>();
        [ProtoBuf.ProtoMember(6)]
        public List<Round> roundlist;
        [ProtoBuf.ProtoMember(7)]
        public int PlayerIndex;
        [ProtoBuf.ProtoMember(8)]
        public bool AI;

        public GameStartInfo(int RID)
        {
            System.Random rand = new System.Random();
            RoomID = RID;
            // The upper bound of Next is exclusive, so XSeed falls in 0..99998 and MSeed in
            // 0..99997.
            XSeed = rand.Next(0, 99999);
            MSeed = rand.Next(0, 99998);
        }
        /// <summary>
        /// Leaves RoomID and both seeds at zero; only Playerlist is created, by its initializer.
        /// </summary>
        public GameStartInfo()
        {

        }
    }
}
