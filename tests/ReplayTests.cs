// The saved battles list from the main menu (shown, detailed, deleted; an empty folder lists nothing) and a fight's
// replay played through ReplayManager in time. Each test keeps its battles in its own folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Define;
using Newtonsoft.Json;
using PVPServer.Search_Match;
using PVPServer.share;
using UnityEngine;
using Xunit;

public class ReplayTests : IDisposable
{
    /// <summary>
    /// Scene paths of the saved battles list and of the detail panel that opens when a battle is
    /// clicked.
    /// </summary>
    const string List = "RePlay/BattleList";
    const string Detail = "RePlay/BattleDetial";
    /// <summary>
    /// The static save folder is captured before the constructor replaces it, and Dispose restores
    /// it so that later code sees the original.
    /// </summary>
    readonly string saved = Save.SumFileName;
    /// <summary>
    /// A new Guid gives each test instance its own folder, because xUnit creates a new instance for
    /// each test.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "replay-tests-" + Guid.NewGuid().ToString("N"));

    public ReplayTests() { Save.SumFileName = folder; }

    public void Dispose()
    {
        Save.SumFileName = saved;
        // The delete is recursive, so any files the game left in the folder go with it.
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    static Replay Fight(DateTime start, params int[] times)
    {
        // Every fight gets two rounds, which the detail panel shows as the number after its start
        // time.
        var fight = new Replay { StartInfo = new GameStartInfo { StartTime = start.GetBytes(), roundlist = new List<Round> { new Round(), new Round() } } };
        // Point i gets the i-th time as a string; the last time bounds how long the replay test
        // expects playback to take.
        for (int i = 0; i < times.Length; i++) fight.Line.Add(new TimePoint(i, times[i].ToString(), new List<UpdateInfo>()));
        return fight;
    }

    void SaveBattle(int bid, string name, string left, string right, DateTime time, params Replay[] fights)
    {
        Directory.CreateDirectory(folder);
        var battle = new Save.Battle { BID = bid, Rename = name, CTime = time, Left = new ServerMatchInfo { Name = left }, Right = new ServerMatchInfo { Name = right } };
        battle.FightList.AddRange(fights);
        // Each battle is stored as its BID plus ".json", the file names the delete test checks.
        File.WriteAllText(Path.Combine(folder, bid + ".json"), JsonConvert.SerializeObject(battle));
    }

    static List<string> Tags()
    {
        // Reads the BattleName of each list row in child order.
        return Game.Find(List).transform.Cast<Transform>().Select(t => t.Find("BattleName").GetComponent<UnityEngine.UI.Text>().text).ToList();
    }

    [Fact]
    public void TheSavedBattlesAreListedOneOpensItsFightsAndDeletingItRemovesItsFile()
    {
        SaveBattle(1, "Final vs Bob", "Alice", "Bob", new DateTime(2026, 12, 10, 18, 30, 0),
            Fight(new DateTime(2026, 12, 10, 18, 30, 5), 0, 100), Fight(new DateTime(2026, 12, 10, 18, 34, 10), 0));
        SaveBattle(2, "Training", "Alice", "Carol", new DateTime(2026, 12, 9, 9, 15, 0), Fight(new DateTime(2026, 12, 9, 9, 15, 30), 0));
        var game = Game.InMainMenu().Run("click RePlay/Btn-Replay", "wait 5");

        Assert.Equal(new[] { "Final vs Bob", "Training" }, Tags());
        string tag = List + "/Battle(Clone)/";
        Assert.Equal("Alice", Game.TextAt(tag + "LeftName"));
        Assert.Equal("Bob", Game.TextAt(tag + "RightName"));
        Assert.Equal("创建于 2026/12/10 18:30:00", Game.TextAt(tag + "Ctime"));
        // The second row's vertical position is part of what the list layout is checked for.
        Assert.Equal(360f, Game.Find(List).transform.GetChild(1).localPosition.y);

        game.Run("click " + List + "/Battle(Clone)");
        Assert.Equal("Final vs Bob", Game.TextAt(Detail + "/Name"));
        var fights = Game.Find(Detail + "/Image").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
        // Only active entries count; each Info gives the fight's start time and its 2 rounds.
        Assert.Equal(new[] { "18:30:05  2", "18:34:10  2" }, fights.Select(t => t.Find("Info").GetComponent<UnityEngine.UI.Text>().text));

        game.Run("click " + Detail + "/Btn-Delete", "wait 5");
        Assert.Equal(new[] { "Training" }, Tags());
        // Deleting battle 1 removes only its file, leaving 2.json in place.
        Assert.Equal(new[] { "2.json" }, Directory.GetFiles(folder).Select(Path.GetFileName));
        Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void OpeningTheListAgainShowsEachBattleOnce()
    {
        SaveBattle(2, "Training", "Alice", "Carol", new DateTime(2026, 12, 9, 9, 15, 0));
        // Opening the list a second time must not add the same battle again.
        Game.InMainMenu().Run("click RePlay/Btn-Replay", "wait 5", "click RePlay/Btn-Replay", "wait 5");
        Assert.Equal(new[] { "Training" }, Tags());
    }

    [Fact]
    public void NoSavedBattlesShowAnEmptyList()
    {
        Game.InMainMenu().Run("click RePlay/Btn-Replay", "wait 5");
        Assert.Empty(Tags());
        // Opening the list creates the save folder even when there are no battles to show.
        Assert.True(Directory.Exists(folder));
    }

    [Fact]
    public void AFightsReplayRunsThroughItsPointsInTimeAndStopsAtTheEnd()
    {
        SaveBattle(1, "Final vs Bob", "Alice", "Bob", new DateTime(2026, 12, 10, 18, 30, 0), Fight(new DateTime(2026, 12, 10, 18, 30, 5), 0, 300, 600));
        // Clicking a fight starts ReplayManager at once, so it is still running and has not
        // reached all 3 points.
        var game = Game.InMainMenu().Run("click RePlay/Btn-Replay", "click " + List + "/Battle(Clone)", "click " + Detail + "/Image/SingleFight(Clone)");
        Assert.True(ReplayManager.Running);
        Assert.True(ReplayManager.Current < 3);

        // Polls for up to 300 × 10 ms = 3 seconds of real time for playback to end, then advances
        // one frame.
        for (int i = 0; i < 300 && ReplayManager.Running; i++) Thread.Sleep(10);
        game.Run("wait 1");
        Assert.False(ReplayManager.Running);
        Assert.Equal(3, ReplayManager.Current);
        // Playback took at least 600 ms, the time of the last point.
        Assert.True((XTime.Now - ReplayManager.PlayStart).TotalMilliseconds >= 600);
        Assert.Contains("Replay 18:30:05  2: 3 points", game.Log);
        Assert.Contains(game.Log, l => l.StartsWith("Replay 18:30:05  2: played to point 3 of 3 in "));
    }
}
