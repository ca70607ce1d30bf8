// The battle scene "networking" (the match's Loading hands on to it): the duel's field and canvas, where
// GameController puts the player against FightAiMove when no online opponent came (CrossScene.templeft null), with
// the coin counters the AI battle's gold statistics feed (CoinPanelController) and the finish panel of the settlement.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    static void Networking()
    {
        GameObject ui = DuelField(false);
        GameObject canvas = ui.transform.parent.gameObject;

        GameObject coins = Node("CoinPanel", canvas);
        foreach (string counter in new[] { "CoinPanel", "LeftCoin", "RightCoin" })
        {
            Label("Text", Node(counter, coins), "0");
            Add(coins.transform.Find(counter).gameObject, "FightCoinPanel");
        }
        GameObject remind = Node("FightRemindPos", coins);
        Node("LeftPos", remind);
        Node("RightPos", remind);
        Add(canvas, "CoinPanelController");

        GameObject finish = Panel("FinishPanel", ui, false, "FinishPanel");
        Label("Result", finish, "");
        Label("Coin", finish, "");
        Label("Fame", finish, "");
        Button("Button", finish, "Back");
        Set(ui, "UiController", "finishPanel", finish);
        OnlineBattle(ui);
    }
}
