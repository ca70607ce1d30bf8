// The saved battles list in the main menu scene: RePlay with the button that lists the battles (RePlay.SetStart),
// the list (BattleMove, whose Battle prefab is one battle's tag, MoveBattle), and the battle details (BattleDetial,
// whose SingleFight prefab is one fight with its replay button, and its delete button). Nothing in the code opens
// them, so the scene's buttons are wired as in the inspector.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    // One saved battle in the list: its name, the two players, when it was saved; a click selects it.
    const string BattleTag = @"{ ""name"": ""Battle"", ""rect"": true,
        ""components"": [ { ""type"": ""Image"" }, { ""type"": ""Button"", ""fields"": { ""onClick"": [ { ""target"": { ""ref"": """" }, ""type"": ""MoveBattle"", ""method"": ""BattleSelected"" } ] } },
            { ""type"": ""MoveBattle"", ""fields"": { ""Pos"": { ""ref"": """" }, ""BattleName"": { ""ref"": ""BattleName"" }, ""LeftName"": { ""ref"": ""LeftName"" },
                ""RightName"": { ""ref"": ""RightName"" }, ""Ctime"": { ""ref"": ""Ctime"" } } } ],
        ""children"": [ { ""name"": ""BattleName"", ""rect"": true, ""components"": [ { ""type"": ""Text"" } ] },
            { ""name"": ""LeftName"", ""rect"": true, ""components"": [ { ""type"": ""Text"" } ] },
            { ""name"": ""RightName"", ""rect"": true, ""components"": [ { ""type"": ""Text"" } ] },
            { ""name"": ""Ctime"", ""rect"": true, ""components"": [ { ""type"": ""Text"" } ] } ] }";

    // One fight of a battle in the details: its start and rounds; a click plays its replay.
    const string SingleFightItem = @"{ ""name"": ""SingleFight"", ""rect"": true,
        ""components"": [ { ""type"": ""Image"" }, { ""type"": ""Button"", ""fields"": { ""onClick"": [ { ""target"": { ""ref"": """" }, ""type"": ""SingleFight"", ""method"": ""Play"" } ] } },
            { ""type"": ""SingleFight"", ""fields"": { ""Info"": { ""ref"": ""Info"" } } } ],
        ""children"": [ { ""name"": ""Info"", ""rect"": true, ""components"": [ { ""type"": ""Text"" } ] } ] }";

    static void SavedBattles()
    {
        GameObject root = Node("RePlay", null);
        root.AddComponent<RectTransform>();
        root.AddComponent<Canvas>();
        Add(root, "RePlay");

        GameObject detail = Node("BattleDetial", root, "BattleDetial");
        Set(detail, "BattleDetial", "Nametext", Label("Name", detail, ""));
        Node("Image", detail).AddComponent<UnityEngine.UI.Image>();
        Wire(Button("Btn-Delete", detail, "Delete"), detail, "BattleDetial", "DeleteBattle");
        Set(detail, "BattleDetial", "SingleFight", PrefabLoader.Build(JObject.Parse(SingleFightItem)));
        Set(detail, "BattleDetial", "SFList", new List<GameObject>());

        GameObject list = Node("BattleList", root, "BattleMove");
        GameObject tag = PrefabLoader.Build(JObject.Parse(BattleTag));
        Wire(tag, detail, "BattleDetial", "UpdateData");
        Set(list, "BattleMove", "Battle", tag);
        Set(list, "BattleMove", "BattleTagList", new List<GameObject>());

        GameObject open = Button("Btn-Replay", root, "Saved battles");
        Wire(open, root, "RePlay", "SetStart");
        Wire(open, list, "BattleMove", "ConnectBat_NoLoop");
    }
}
