// The scenes the jobs load, built in code with the objects, names, components and inspector references that the
// scripts look up (Unity's scene files are not in the first commit).
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>
    /// Pairs each scene name with the method that builds it; Shell's scene command checks the name
    /// with Engine.HasScene, then passes it to Engine.LoadSceneNow. Ten names are registered here,
    /// and "New Scene" is the one that builds MainMenu.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Login", Login);
        Engine.RegisterScene("New Scene", MainMenu);
        Engine.RegisterScene("daytime_nobody", DaytimeNobody);
        Engine.RegisterScene("Loading", LoadingScene);
        Engine.RegisterScene("NoviceGuide", NoviceGuide);
        Engine.RegisterScene("networking", Networking);
        Engine.RegisterScene("MainScene", MainScene);
        Engine.RegisterScene("Pve", Pve);
        Engine.RegisterScene("Reward", Reward);
        Engine.RegisterScene("Shop", Shop);
    }

    /// <summary>
    /// The MainCamera tag is what Camera.main looks for, and Shell.Touch uses Camera.main to turn
    /// an object's position into a screen point. Login uses this camera alone, so that scene has no
    /// SoundManager.
    /// </summary>
    static GameObject Camera()
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<UnityEngine.Camera>();
        return camera;
    }

    /// <summary>The camera with the SoundManager the scene's scripts play through; its sub-source is the camera's own.</summary>
    static void SoundCamera(AudioClip[] clips)
    {
        // The AudioSource goes on before SoundManager, and Set then points subAudioSource at this
        // same camera object; clips is stored as passed, and NoviceGuide passes an empty array.
        GameObject camera = Camera();
        camera.AddComponent<AudioSource>();
        Add(camera, "SoundManager");
        Set(camera, "SoundManager", "clips", clips);
        Set(camera, "SoundManager", "subAudioSource", camera);
    }

    /// <summary>The persistent canvas: no-network tips, transforming and warning overlays, the quit dialog, the settings.</summary>
    static void PersistentCanvas()
    {
        // A root object with no parent; its DontDestroyCanvas and Setting.SettingManager
        // components are added only at the end, once every panel and button under it exists.
        GameObject canvas = Node("DontDestroyCanvas", null);
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<Canvas>();
        Panel("Image", canvas, false);
        Label("Text", Panel("Transforming", canvas, false), "");
        Label("Text", Panel("Warning", canvas, false), "");
        GameObject quit = Panel("QuitGamePanel", canvas, false, "QuitGamePanel");
        // The quit dialog's Text, Btn-Cancel and Btn-Sure hang under Bg, so a path to one reads
        // DontDestroyCanvas/QuitGamePanel/Bg/Btn-Sure.
        GameObject bg = Panel("Bg", quit, true);
        Label("Text", bg, "");
        Button("Btn-Cancel", bg, "");
        Button("Btn-Sure", bg, "");
        Add(canvas, "DontDestroyCanvas");
        Add(canvas, "Setting.SettingManager");
    }

    static void Login()
    {
        Camera();
        PersistentCanvas();
        GameObject canvas = Node("Canvas", null);
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<Canvas>();

        // The four pages reuse child names such as UserName, Password and BackBtn, so only the
        // page in the path tells them apart, for example Canvas/LandUI/PageRegister/UserName.
        GameObject land = Node("LandUI", canvas);
        GameObject pageLand = Panel("PageLand", land, true);
        GameObject plUser = Input("UserName", pageLand);
        GameObject plPassword = Input("Password", pageLand);
        Button("LandBtn", pageLand, "Log in");
        Button("RegisterBtn", pageLand, "Register");
        Button("QuickStartBtn", pageLand, "Quick start");
        GameObject pageRegister = Panel("PageRegister", land, false);
        GameObject prUser = Input("UserName", pageRegister);
        GameObject prPassword = Input("Password", pageRegister);
        GameObject prConfirm = Input("ConfirmPassword", pageRegister);
        Button("RegisterBtn", pageRegister, "Register");
        Button("BackBtn", pageRegister, "Back");
        GameObject pageQuick = Panel("PageQuickLand", land, false);
        // On the quick page UserName is a Label, not an Input; it is wired below as
        // pqlUserNameWriteText, and Shell's type command fails on it because it has no InputField.
        GameObject pqlUser = Label("UserName", pageQuick, "");
        Button("LandBtn", pageQuick, "Log in");
        Button("SwitchBtn", pageQuick, "Switch account");
        Button("BindBtn", pageQuick, "Bind account");
        GameObject pageBind = Panel("PageBind", land, false);
        GameObject pbUser = Input("UserName", pageBind);
        GameObject pbPassword = Input("Password", pageBind);
        GameObject pbConfirm = Input("ConfirmPassword", pageBind);
        Button("BindBtn", pageBind, "Bind");
        Button("BackBtn", pageBind, "Back");
        GameObject loading = Panel("LoadingIcon", land, false);
        // UserMsgSendAndReceive is added before LandUI, and each Set hands LandUI one page, field
        // or icon made above; field names such as pbPassWordInputField are passed as they stand.
        Add(land, "UserMsgSendAndReceive");
        Add(land, "LandUI");
        Set(land, "LandUI", "loadingIconEff", loading);
        Set(land, "LandUI", "pageLand", pageLand);
        Set(land, "LandUI", "pageRegister", pageRegister);
        Set(land, "LandUI", "pageQuickLand", pageQuick);
        Set(land, "LandUI", "pageBind", pageBind);
        Set(land, "LandUI", "plUserNameInputField", plUser);
        Set(land, "LandUI", "plPasswordInputField", plPassword);
        Set(land, "LandUI", "prUserNameInputField", prUser);
        Set(land, "LandUI", "prPasswordInputField", prPassword);
        Set(land, "LandUI", "prConfirmPasswordInputField", prConfirm);
        Set(land, "LandUI", "pbUserNameInputField", pbUser);
        Set(land, "LandUI", "pbPassWordInputField", pbPassword);
        Set(land, "LandUI", "pbConfirmPassWordInputField", pbConfirm);
        Set(land, "LandUI", "pqlUserNameWriteText", pqlUser);

        // Start and Tutorial are deactivated at once; Shell.Find skips inactive objects, so
        // clicking Canvas/StartBtn reports no active object until something activates it.
        // LoginManager receives it as startbtn and LoginUI receives Tutorial as noviceBtn.
        GameObject start = Button("StartBtn", canvas, "Start");
        start.SetActive(false);
        GameObject novice = Button("NoviceBtn", canvas, "Tutorial");
        novice.SetActive(false);

        // The activation and rename dialogs share one layout: Image holding InputField,
        // ButtonConfirm and ButtonCancel. Only the rename dialog adds ButtonRandom, and each gets
        // its own component.
        GameObject active = Panel("ActiveAccountPanel", canvas, false, "ActiveAccountPanel");
        GameObject activeImage = Panel("Image", active, true);
        Input("InputField", activeImage);
        Button("ButtonConfirm", activeImage, "OK");
        Button("ButtonCancel", activeImage, "Back");

        GameObject rename = Panel("RenamePanel", canvas, false, "MakeNamePanel");
        GameObject renameImage = Panel("Image", rename, true);
        Input("InputField", renameImage);
        Button("ButtonConfirm", renameImage, "OK");
        Button("ButtonCancel", renameImage, "Back");
        Button("ButtonRandom", renameImage, "Random");

        GameObject manager = Node("LoginManager", canvas, "LoginManager");
        Set(manager, "LoginManager", "ActiveAccountPanel", active);
        Set(manager, "LoginManager", "startbtn", start);
        Set(manager, "LoginManager", "RenamePanel", rename);
        GameObject loginUi = Node("LoginUI", canvas, "LoginUI");
        Set(loginUi, "LoginUI", "noviceBtn", novice);
    }
}
