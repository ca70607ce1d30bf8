// The online parts of the main menu: the match manager with its matching panel, the ping panel, the lost-connection
// panel (the "Loading" scene the match hands on to is in Scenes.Battle.cs).
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    /// <summary>Under the menu's UIRoot: MatchManager (MP, the matching panel it instantiates), Datapanel, LostConnectPanel.</summary>
    static void OnlineMenu(GameObject root)
    {
        GameObject manager = Node("MatchManager", root, "MatchManager");
        GameObject matching = Panel("MatchingPanel", manager, false, "MatchingPanelManager");
        GameObject time = Label("TimeText", matching, "");
        GameObject cancel = Button("CancelBtn", matching, "Cancel");
        Set(matching, "MatchingPanelManager", "TimeText", time);
        Set(matching, "MatchingPanelManager", "CancelBtn", cancel);
        Set(manager, "MatchManager", "MP", matching);

        GameObject ping = Node("Datapanel", root, "Datapanel");
        Set(ping, "Datapanel", "text", Label("Text", ping, ""));

        GameObject lost = Node("LostConnectPanel", root, "LostConnectPanel");
        GameObject panel = Panel("Panel", lost, false);
        GameObject text = Label("Text", panel, "Lost connection");
        GameObject back = Button("Backbtn", panel, "Back");
        var component = (LostConnectPanel)lost.GetComponent(PrefabLoader.FindType("LostConnectPanel"));
        back.GetComponent<Button>().onClick.AddListener(component.BacktoLogin);
        Set(lost, "LostConnectPanel", "panel", panel);
        Set(lost, "LostConnectPanel", "Backbtn", back);
        Set(lost, "LostConnectPanel", "text", text);
    }
}
