// The tutorial scene "NoviceGuide" (MakeNamePanel, UploadData and LearnPanel load it): the battle field that
// GameController.NoviceGuideSceneStartGame fills, the UiController canvas with the step and tips panels that
// NoviceGuideController drives, and the finish panel.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    static void NoviceGuide()
    {
        // The scene's SoundManager gets an empty clip array; this camera, tagged MainCamera by
        // Camera(), is the one Shell.Touch projects through with Camera.main.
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
        // The step button holds two labels both named Text, one under Image and one directly under
        // it with a Button below. Paths such as Canvas/ViceCanvas/Btn-StartStep/Image/Text and
        // Canvas/ViceCanvas/Btn-StartStep/Text tell them apart.
        GameObject step = Node("Btn-StartStep", vice);
        GameObject instructor = Node("Image", step);
        Label("Text", instructor, "");
        GameObject stepText = Label("Text", step, "");
        Button("Button", stepText, "");
        GameObject tips = Node("Btn-DownTips", vice);
        Button("Button", tips, "");
        Label("Text", Node("Explain", tips), "");
        Label("Text", tips, "");
        Label("Text", Node("Title", tips), "");

        GameObject ui = Node("UI", canvas);
        Node("LeftPlayerOperation", ui, "PlayerOperationPanel");
        // Shell's slide command writes Slider.value on this object, for example slide
        // Canvas/UI/LeftAimSlider 0.5.
        Node("LeftAimSlider", ui).AddComponent<Slider>();
        GameObject leftGroup = Node("LeftButtonGroup", ui);
        Add(MoveButton(leftGroup), "animate");
        // PlainButton gives Skill an Image and a Button but no label; its CD, icon and Disable
        // children are made before the SkillBtn component is added.
        GameObject skill = PlainButton("Skill", leftGroup);
        Add(skill, "animate");
        Node("CD", skill).AddComponent<Image>();
        Node("SkillOnIcon", skill).AddComponent<Image>();
        Node("SkillOffIcon", skill).AddComponent<Image>();
        Node("Disable", skill).AddComponent<Image>();
        Add(skill, "SkillBtn");
        GameObject wrath = Button("Wrath", leftGroup, "");
        Node("Image", wrath).AddComponent<Image>();
        Add(wrath, "animate");
        Add(wrath, "NoviceWrath");
        // The right group gets only a Move button, with its LockPos child and RepeatButton, and no
        // Skill or Wrath.
        MoveButton(Node("RightButtonGroup", ui));
        HpBar(ui, "LeftHp");
        HpBar(ui, "RightHp");
        GameObject switchBtn = Node("LeftSwitchBtn", ui);
        // Makes Hero0, Hero1 and Hero2, each a plain button with CD and Die images and its own
        // SwitchChildBtn; the parent's components come after the loop, once all three exist.
        for (int i = 0; i < 3; i++)
        {
            GameObject child = PlainButton("Hero" + i, switchBtn);
            Node("CD", child).AddComponent<Image>();
            Node("Die", child).AddComponent<Image>();
            Add(child, "SwitchChildBtn");
        }
        Add(switchBtn, "NetWorkingSwitchBtn");
        Add(switchBtn, "animate");
        FightCoins(vice);
        // Set names a component already on the object, so each Set follows its Add; the same order
        // holds for GameController and NoviceGuideController below.
        Add(ui, "UiController");
        Set(ui, "UiController", "viceUiTransform", vice);
        Set(ui, "UiController", "leftSwitchBtn", switchBtn);

        // The camera looks back along z: the left player stands at +x and shoots towards -x (Operation.GetBulletEuler).
        GameObject controller = Node("GameController", null);
        // Each marker is a local x offset from GameController: left at +7, right at -7, so each
        // pair is 14 units apart and mirrored about the parent.
        Point("LeftInitPosition", controller, 7f);
        Point("RightInitPosition", controller, -7f);
        Point("LeftTalouEnergy", controller, 7f);
        Point("RightTalouEnergy", controller, -7f);
        Point("LeftCowboyLock", controller, 7f);
        Point("RightCowboyLock", controller, -7f);
        Add(controller, "GameController");
        Set(controller, "GameController", "energySpace", 0.5f);
        BulletScreen(canvas, controller);

        GameObject guide = Node("NoviceGuideController", null);
        Node("EffectPoint", guide);
        GameObject finish = Panel("FinishPanel", canvas, false);
        Button("Button", finish, "");
        // ReadyFire is a root object made inactive; Shell's show prints only active roots and Find
        // returns only active objects, so it stays out of both until something turns it on.
        GameObject readyFire = new GameObject("ReadyFire");
        readyFire.AddComponent<ParticleSystem>();
        readyFire.SetActive(false);
        Add(guide, "NoviceGuideController");
        Set(guide, "NoviceGuideController", "FinishPanel", finish);
        Set(guide, "NoviceGuideController", "readyFireEffect", readyFire);
    }

    /// <summary>
    /// Shared by both button groups; it returns the Move object so the caller can add more, as the
    /// left group adds animate.
    /// </summary>
    static GameObject MoveButton(GameObject group)
    {
        GameObject move = PlainButton("Move", group);
        Node("LockPos", move);
        Add(move, "RepeatButton");
        return move;
    }

    /// <summary>
    /// Builds one hit-point bar, with labels and images as children and HaemalStrand added last,
    /// once they exist; called once for LeftHp and once for RightHp.
    /// </summary>
    static void HpBar(GameObject parent, string name)
    {
        GameObject hp = Node(name, parent);
        Label("Name", hp, "");
        Label("Title", hp, "");
        Node("Fill", hp).AddComponent<Image>();
        Node("Icon", hp).AddComponent<Image>();
        Node("Bg", hp).AddComponent<Image>();
        Label("HpRatio", hp, "");
        Label("RankLevel", hp, "");
        Node("FameIcon", hp).AddComponent<Image>();
        Add(hp, "HaemalStrand");
    }

    /// <summary>
    /// SetParent with worldPositionStays false, then localPosition, makes x an offset in the
    /// parent's space, so the point follows the parent's transform.
    /// </summary>
    static void Point(string name, GameObject parent, float x)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, 0f, 0f);
    }

    /// <summary>
    /// Unlike Button, which also takes a text, this adds only an Image and a Button to a new node.
    /// </summary>
    static GameObject PlainButton(string name, GameObject parent)
    {
        GameObject go = Node(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<UnityEngine.UI.Button>();
        return go;
    }
}
