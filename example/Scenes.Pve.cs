// The PVE scenes: "Pve" (MainBottomItem.EnterPve loads it): the duel's field and canvas with the camera set back to
// see the field, the down-move button and its bottom, the EnemyManager that brings the waves and the boss, and the
// energy wall behind the towers; "Reward" (PVEMainScreen's Fight loads it through "Loading").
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
    }
}
