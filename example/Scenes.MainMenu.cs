// The main menu scene ("New Scene", loaded by the Login scene's start button): the camera with the sound manager,
// and UIRoot, the canvas under which BoothManager pushes the panels of UIPanel/, with the coin panel.
using UnityEngine;
using static Build;

public static partial class Scenes
{
    // The sounds the menu's buttons play (placeholders by name).
    static readonly string[] MenuSounds = { "btn-change", "btn-sure", "gameStart", "teamLvUP", "learnUI_pickTop", "learnUI_pickLeft", "boxOpen_itemGet", "boxOpen_goldGet",
        "titleblank0", "titleblank1", "titleblank2", "titleblank3", "titleblank4", "TitleClear", "TitleChange" };

    static void MainMenu()
    {
        var clips = new AudioClip[MenuSounds.Length];
        for (int i = 0; i < clips.Length; i++) clips[i] = Resources.Load<AudioClip>("Sound/" + MenuSounds[i]);
        SoundCamera(clips);

        GameObject root = Node("UIRoot", null);
        root.AddComponent<RectTransform>();
        root.AddComponent<Canvas>();
        Add(root, "UIRoot");

        // The coin balance over the panels; its shop button pushes the Shop panel.
        GameObject coins = Node("CoinPanel", root, "CoinPanel");
        GameObject coin = Node("Coin", coins);
        Label("Text", coin, "");
        Button("Btn-Shop", coins, "Shop");

        SavedBattles();
        // The canvas that the toasts (Toust) show on.
        GameObject toasts = Node("Canvas", null);
        toasts.AddComponent<RectTransform>();
        toasts.AddComponent<Canvas>();
        OnlineMenu(root);
    }
}
