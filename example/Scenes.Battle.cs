// The local duel scene "daytime_nobody" (GameModePanel's offline modes and the local pick screens load it): the battle
// field that GameController.CombatSceneStartGame fills with two towers, the ground and the screen bound that bullets
// hit or leave, and the UiController canvas with both players' sliders, move and skill buttons, HP bars and marks.
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    static void DaytimeNobody()
    {
        DuelField(true);
    }

    /// <summary>The duel's field and canvas (its UiController object "UI" returned); without rightControls (the
    /// "networking" scene, where the AI or the remote player is on the right) the right side has no aim, skill or
    /// hero-switch controls.</summary>
    static GameObject DuelField(bool rightControls)
    {
        SoundCamera(new AudioClip[0]);

        // The UI first: GameController.Start and the players read UiController.Instance.
        GameObject canvas = Node("Canvas", null);
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<Canvas>();
        GameObject vice = Node("ViceCanvas", canvas);
        Node("Hp", vice);
        Node("LeftEneryPos", vice);
        Node("RightEneryPos", vice);
        Node("DataShow", vice, "DataShow");
        Node("LeftCritical", vice, "CriticalPanel").SetActive(false);
        Node("RightCritical", vice, "CriticalPanel").SetActive(false);
        Node("LeftHitPanel", vice, "HitPanel");
        Node("RightHitPanel", vice, "HitPanel");

        GameObject ui = Node("UI", canvas);
        foreach (string side in new[] { "Left", "Right" })
        {
            GameObject group = Node(side + "ButtonGroup", ui);
            GameObject move = Node("Move", group);
            move.AddComponent<Image>();
            move.AddComponent<UnityEngine.UI.Button>();
            Add(move, "RepeatButton");
            Node("LockPos", move);
            GameObject hp = Node(side + "Hp", ui);
            Label("Name", hp, "");
            Label("Title", hp, "");
            Node("Fill", hp).AddComponent<Image>();
            Node("Icon", hp).AddComponent<Image>();
            Node("Bg", hp).AddComponent<Image>();
            Label("HpRatio", hp, "");
            Label("RankLevel", hp, "");
            Node("FameIcon", hp).AddComponent<Image>();
            Add(hp, "HaemalStrand");
            GameObject result = Node(side + "ResultIcon", ui, "ResultShow");
            Node("Win1", result).AddComponent<Image>();
            Node("Win2", result).AddComponent<Image>();
            if (side == "Right" && !rightControls)
            {
                continue;
            }
            Node(side + "PlayerOperation", ui, "PlayerOperationPanel");
            GameObject slider = Node(side + "AimSlider", ui);
            GameObject handle = Node("Handle", slider);
            handle.AddComponent<Image>();
            slider.AddComponent<Slider>().handleRect = handle.GetComponent<RectTransform>();
            slider.GetComponent<Slider>().maxValue = 100;
            slider.GetComponent<Slider>().value = 50;
            Add(slider, "RepeatButton");
            GameObject skill = Node("Skill", group);
            skill.AddComponent<Image>();
            skill.AddComponent<UnityEngine.UI.Button>();
            Node("CD", skill).AddComponent<Image>();
            Node("SkillOnIcon", skill).AddComponent<Image>();
            Node("SkillOffIcon", skill).AddComponent<Image>();
            Node("Disable", skill).AddComponent<Image>();
            Add(skill, "SkillBtn");
            GameObject switchBtn = Node(side + "SwitchBtn", ui);
            for (int i = 0; i < 3; i++)
            {
                GameObject b = Node("SwitchChildBtn" + (i + 1), switchBtn);
                b.AddComponent<Image>();
                b.AddComponent<UnityEngine.UI.Button>();
                Node("CD", b).AddComponent<Image>();
                Node("Die", b).AddComponent<Image>();
                Add(b, "SwitchChildBtn");
            }
            Add(switchBtn, "NetWorkingSwitchBtn");
        }
        GameObject black = Panel("BlackPanel", ui, false);
        GameObject winnerLogoL = Node("WinnerLogoL", ui);
        GameObject winnerLogoR = Node("WinnerLogoR", ui);
        Add(ui, "UiController");
        Set(ui, "UiController", "viceUiTransform", vice);
        Set(ui, "UiController", "blackPanel", black);
        Set(ui, "UiController", "leftSwitchBtn", ui.transform.Find("LeftSwitchBtn").gameObject);
        if (rightControls)
        {
            Set(ui, "UiController", "rightSwitchBtn", ui.transform.Find("RightSwitchBtn").gameObject);
        }
        Set(ui, "UiController", "winnerLogoL", winnerLogoL);
        Set(ui, "UiController", "winnerLogoR", winnerLogoR);
        Set(ui, "UiController", "winOn", new Sprite { name = "WinOn" });
        Set(ui, "UiController", "winOff", new Sprite { name = "WinOff" });

        // The field: the camera looks from behind, so the left player stands at +x and fires towards -x.
        GameObject field = Node("GameController", null);
        Place(Node("LeftInitPosition", field), 12, 0);
        Place(Node("RightInitPosition", field), -12, 0);
        Place(Node("LeftTalouEnergy", field), 8, 8);
        Place(Node("RightTalouEnergy", field), -8, 8);
        Place(Node("LeftCowboyLock", field), 12, 12);
        Place(Node("RightCowboyLock", field), -12, 12);
        Add(field, "GameController");
        Set(field, "GameController", "isPc", true);
        Set(field, "GameController", "energySpace", 0.5f);
        Set(field, "GameController", "winnerIcon", PrefabLoader.Build(JObject.Parse("{\"name\":\"WinnerIcon\",\"children\":[]}")));

        GameObject ground = new GameObject("Ground");
        ground.tag = "Ground";
        ground.transform.position = new Vector3(0, -3f, 0);
        BoxCollider groundBox = ground.AddComponent<BoxCollider>();
        groundBox.size = new Vector3(60, 1.2f, 10);
        GameObject bound = new GameObject("Bound");
        bound.tag = "Bound";
        bound.transform.position = new Vector3(0, 8, 0);
        BoxCollider boundBox = bound.AddComponent<BoxCollider>();
        boundBox.size = new Vector3(40, 30, 20);
        boundBox.isTrigger = true;
        BattleChat(canvas, field);
        return ui;
    }

    /// <summary>The loading scene (MainScreenManager, MainSceneUI and the match go through it): it loads Loading.scene.</summary>
    static void LoadingScene()
    {
        Camera();
        Node("Loading", null, "Loading");
    }

    static void Place(GameObject go, float x, float y)
    {
        go.transform.position = new Vector3(x, y, 0);
    }
}
