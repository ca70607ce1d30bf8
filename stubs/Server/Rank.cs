// Stand-in for the game's data server: rank and achievements, CONTROL RANK (the HONOR and WIN leaderboards built
// from the players it holds, ShowRank) and ACHIEVEMENT (a finished achievement's reward claimed, SetItemContent).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Define;
using Newtonsoft.Json;

namespace ServerStandIn
{
    public partial class GameServer
    {
        // The most players a leaderboard lists.
        const int RankLength = 100;

        List<Achieve_Func> achieveFunc;
        List<Achieve_Reward> achieveReward;

        // winer is the user code, value "HONOR" (by renown) or "WIN" (by wins). The named players, best first.
        Response Rank(GameControl control)
        {
            if (string.IsNullOrEmpty(control.winer) || !Players.ContainsKey(control.winer))
            {
                return Answer(ResponseCode.LOGIN_RESPONSE_ACCOUNT_UNLOGIN);
            }
            IEnumerable<AllInfo> named = Players.Values.Where(p => !string.IsNullOrEmpty(p.Name));
            if (control.value == "WIN")
            {
                named = named.OrderByDescending(p => StatisticValue(p, "Summary/Add/Win"));
            }
            else if (control.value == "HONOR")
            {
                named = named.OrderByDescending(p => p.Honor);
            }
            else
            {
                return Answer(ResponseCode.GAMECONTROL_RESPONSE_RANK_LOST);
            }
            var list = new RankList();
            list.list = new List<Friend>();
            foreach (AllInfo player in named.Take(RankLength))
            {
                var friend = new Friend();
                friend.Honor = player.Honor;
                friend.Win = (int)StatisticValue(player, "Summary/Add/Win");
                friend.Lose = (int)StatisticValue(player, "Summary/Add/Lose");
                friend.ID = player.ID;
                friend.TableHead = player.OnlyCode.Substring(0, 2);
                friend.Name = player.Name;
                list.list.Add(friend);
            }
            Response response = Answer(ResponseCode.GAMECONTROL_RESPONSE_RANK);
            response.bys = ToProtobuf(list);
            return response;
        }

        // winer is the user code, values[0] the UTF-8 achievement ID. Its condition (the game's Achieve_&Func table)
        // is worked out on the stored statistics; once claimed, its coins, renown and title (Achieve_&Reward) are added.
        Response Achievement(GameControl control)
        {
            AllInfo player;
            if (string.IsNullOrEmpty(control.winer) || !Players.TryGetValue(control.winer, out player))
            {
                return Answer(ResponseCode.LOGIN_RESPONSE_ACCOUNT_UNLOGIN);
            }
            string id = control.values != null && control.values.Length > 0 && control.values[0] != null
                ? Encoding.UTF8.GetString(control.values[0]) : string.Empty;
            LoadAchieveTables();
            int row = achieveFunc.FindIndex(f => f.AchieveID == id);
            if (row < 0)
            {
                return Answer(ResponseCode.GAMECONTROL_RESPONSE_DATAILLEGAL);
            }
            if (player.AchievementList == null)
            {
                player.AchievementList = new AchievementList();
            }
            if (player.AchievementList.achievemnetlist == null)
            {
                player.AchievementList.achievemnetlist = new List<string>();
            }
            if (player.AchievementList.achievemnetlist.Contains(id))
            {
                return Answer(ResponseCode.GAMECONTROL_RESPONSE_ACHIEVEMENT_FINISHED);
            }
            Achieve_Func func = achieveFunc[row];
            string expression = func.Function;
            string[] parameters = { func.Param_1, func.Param_2, func.Param_3 };
            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i] != null)
                {
                    expression = expression.Replace("P" + (i + 1), StatisticValue(player, parameters[i]).ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            if (!(bool)Eval.Result(expression))
            {
                return Answer(ResponseCode.GAMECONTROL_RESPONSE_ACHIEVEMENT_UNFINISHED);
            }
            Achieve_Reward reward = achieveReward[row];
            player.GoldCoin += reward.Coin;
            player.Honor += reward.Fame;
            if (reward.Title != null)
            {
                if (player.titleSet == null)
                {
                    player.titleSet = new titleSet();
                }
                if (player.titleSet.titleset == null)
                {
                    player.titleSet.titleset = new List<string>();
                }
                if (!player.titleSet.titleset.Contains(reward.Title))
                {
                    player.titleSet.titleset.Add(reward.Title);
                }
            }
            player.AchievementList.achievemnetlist.Add(id);
            return Answer(ResponseCode.GAMECONTROL_RESPONSE_ACHIEVEMENT);
        }

        // A battle's statistics as UploadData.AIGameover sends them (JSON {a: {"Add": {c: n}}}): "Add" values are added to
        // the stored ones, "Max" values kept when higher.
        static void AddStatistics(AllInfo player, byte[] json)
        {
            if (json == null || player.Statistics == null || player.Statistics.index_1 == null)
            {
                return;
            }
            var sent = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, Dictionary<string, float>>>>(Encoding.UTF8.GetString(json));
            foreach (var first in sent)
            {
                Statistics_2 second;
                if (!player.Statistics.index_1.TryGetValue(first.Key, out second))
                {
                    second = new Statistics_2();
                    second.index_2 = new Dictionary<string, Statistics_3>();
                    player.Statistics.index_1.Add(first.Key, second);
                }
                foreach (var kind in first.Value)
                {
                    Statistics_3 third;
                    if (!second.index_2.TryGetValue(kind.Key, out third))
                    {
                        third = new Statistics_3();
                        second.index_2.Add(kind.Key, third);
                    }
                    if (third.index_3 == null)
                    {
                        third.index_3 = new Dictionary<string, float>();
                    }
                    foreach (var value in kind.Value)
                    {
                        float stored;
                        third.index_3.TryGetValue(value.Key, out stored);
                        third.index_3[value.Key] = kind.Key == "Max" ? Math.Max(stored, value.Value) : stored + value.Value;
                    }
                }
            }
        }

        // The stored statistic at "a/b/c" (Statistics_1 as the client reads it at login), 0 when there is none.
        static float StatisticValue(AllInfo player, string path)
        {
            string[] route = path.Split('/');
            Statistics_2 second;
            Statistics_3 third;
            float value;
            if (player.Statistics == null || player.Statistics.index_1 == null
                || !player.Statistics.index_1.TryGetValue(route[0], out second) || second.index_2 == null
                || !second.index_2.TryGetValue(route[1], out third) || third.index_3 == null
                || !third.index_3.TryGetValue(route[2], out value))
            {
                return 0;
            }
            return value;
        }

        // The game's achievement tables (src/Assets/Resources/GameData/GameLogic), the rows one to one.
        void LoadAchieveTables()
        {
            if (achieveFunc != null)
            {
                return;
            }
            string folder = Path.Combine(UnityEngine.Application.dataPath, "Resources", "GameData", "GameLogic");
            achieveFunc = JsonConvert.DeserializeObject<Data.JData<Achieve_Func>>(File.ReadAllText(Path.Combine(folder, "Achieve_&Func.json"))).contents;
            achieveReward = JsonConvert.DeserializeObject<Data.JData<Achieve_Reward>>(File.ReadAllText(Path.Combine(folder, "Achieve_&Reward.json"))).contents;
        }
    }
}
