// The PVE scenes: "Pve" (MainBottomItem.EnterPve loads it): the duel's field and canvas with the camera set back to
// see the field, the down-move button and its bottom, the EnemyManager that brings the waves and the boss, and the
// energy wall behind the towers, the pick-ups' spawner; "Reward" (PVEMainScreen's Fight loads it through "Loading").
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    static void Pve()
    {
        DaytimeNobody();
        // The camera looks back along z from in front of the field; what it sees is what the enemies' EnemyDisplay marks.
        GameObject camera = GameObject.Find("Main Camera");
        camera.transform.position = new Vector3(0, 4, 24);
        camera.transform.eulerAngles = new Vector3(0, 180, 0);

        GameObject group = GameObject.Find("Canvas/UI/LeftButtonGroup");
        GameObject down = Node("DownMove", group);
        down.AddComponent<Image>();
        down.AddComponent<UnityEngine.UI.Button>();
        Add(down, "RepeatButton");
        Node("MoveBtnBottom", group).AddComponent<Image>();

        Node("EnemyManager", null, "EnemyManager");
        // The wall behind the towers that the enemies who get past run into.
        GameObject wall = new GameObject("EnergyWall");
        wall.tag = "Wall";
        wall.transform.position = new Vector3(16, 2, 0);
        wall.AddComponent<BoxCollider>().size = new Vector3(1, 20, 4);
        Add(wall, "EnergyWall");

        // The pick-ups that cross the field (table MovingThing): heals, bombs, and the random one.
        GameObject spawn = Node("MovingThingSpawn", null, "MovingThingSpawn");
        Set(spawn, "MovingThingSpawn", "NextSpawnTime", 5f);
        foreach (string thing in new[] { "Heal", "Bomb", "Rd" })
        {
            Set(spawn, "MovingThingSpawn", thing, PrefabLoader.Build(JObject.Parse("{\"name\":\"Moving" + thing + "\",\"components\":[{\"type\":\"SphereCollider\",\"fields\":{\"radius\":0.6}}]}")));
        }
    }

    /// <summary>Reward mode: the duel's field and canvas, where GameController puts the player's tower against the
    /// AiController's; RewardManager keeps the gold (its text, the gamble pot and its button), and the AI's aim line.</summary>
    static void Reward()
    {
        DaytimeNobody();
        GameObject canvas = GameObject.Find("Canvas");
        GameObject gold = Node("Gold", canvas);
        GameObject goldText = Label("Text", gold, "0");
        GameObject gamble = Node("Gamble", canvas);
        GameObject gambleText = Label("Text", gamble, "0");
        GameObject gambleButton = Button("Btn-Gamble", canvas, "Gamble");
        GameObject manager = Node("RewardManager", null);
        manager.AddComponent<AudioSource>();
        Add(manager, "RewardManager");
        Set(manager, "RewardManager", "goldText", goldText);
        Set(manager, "RewardManager", "gambleGoldText", gambleText);
        Set(manager, "RewardManager", "goldParent", gold);
        Set(manager, "RewardManager", "goldTransform", gold);
        Set(manager, "RewardManager", "gambleTransform", gamble);
        Wire(gambleButton, manager, "RewardManager", "Gamble");
        new GameObject("LineRenderer").AddComponent<LineRenderer>();
    }
}
