// Missing from the first commit: the battles saved on this device, that the saved battles list (RePlay, BattleMove,
// MoveBattle, BattleDetial) reads and deletes: a folder with one JSON file a battle, named by its BID.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using PVPServer.Search_Match;
using PVPServer.share;
using UnityEngine;

public static class Save
{
    public static string SumFileName = Path.Combine(Application.persistentDataPath, "Battles");
    public static List<int> Summary = new List<int>();

    public class Battle
    {
        public int BID;
        public string Rename;
        public DateTime CTime;
        public ServerMatchInfo Left;
        public ServerMatchInfo Right;
        public List<Replay> FightList = new List<Replay>();
    }

    static string BattleFile(int bid)
    {
        return Path.Combine(SumFileName, bid + ".json");
    }

    public static void CreateSummary()
    {
        Directory.CreateDirectory(SumFileName);
        Summary = new List<int>();
    }

    public static void OpenSummary()
    {
        Summary = new List<int>();
        foreach (var file in Directory.GetFiles(SumFileName, "*.json"))
        {
            int bid;
            if (int.TryParse(Path.GetFileNameWithoutExtension(file), out bid))
            {
                Summary.Add(bid);
            }
        }
        Summary.Sort();
    }

    public static List<Battle> ReadAllBattle()
    {
        List<Battle> list = new List<Battle>();
        for (int i = 0; i < Summary.Count; i++)
        {
            list.Add(JsonConvert.DeserializeObject<Battle>(File.ReadAllText(BattleFile(Summary[i]))));
        }
        return list;
    }

    public static void DeleteBattle(int bid)
    {
        File.Delete(BattleFile(bid));
        Summary.Remove(bid);
    }
}
