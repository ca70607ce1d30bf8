// The battle's gold panels: the CoinPanelController under a battle canvas, with the centre, left and right
// FightCoinPanel counters and the two points the fight reminders (UIPanel/UIItem/FightRemindItem) rise from. The
// scenes where StatisticaManager counts gold build it: the tutorial (its headshot step turns the count on) and
// the battle against the AI ("networking" offline).
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static void FightCoins(GameObject canvas)
    {
        GameObject controller = Node("FightCoin", canvas);
        GameObject panels = Node("CoinPanel", controller);
        foreach (string name in new[] { "CoinPanel", "LeftCoin", "RightCoin" })
        {
            GameObject counter = Node(name, panels);
            Label("Text", counter, "0");
            Add(counter, "FightCoinPanel");
        }
        GameObject remind = Node("FightRemindPos", panels);
        Node("LeftPos", remind);
        Node("RightPos", remind);
        Add(controller, "CoinPanelController");
    }
}
