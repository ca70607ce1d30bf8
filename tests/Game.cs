// Runs the game as the start does: a fresh boot into the Login scene, typed commands, and what the game logged.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Game
{
    public readonly List<string> Log = new List<string>();
    readonly Shell shell = new Shell(new StringWriter());

    public Game()
    {
        Debug.Logged += (type, text) => Log.Add(text);
        Engine.OnException = e => Log.Add("Exception: " + e);
        Host.Start();
    }

    public Game Run(params string[] commands)
    {
        foreach (string c in commands) shell.Run(c);
        return this;
    }

    public static GameObject Find(string path) { return Shell.Find(path); }

    /// <summary>The register page filled and sent.</summary>
    public Game Register(string account, string password)
    {
        return Run("click Canvas/LandUI/PageLand/RegisterBtn",
            "type Canvas/LandUI/PageRegister/UserName " + account,
            "type Canvas/LandUI/PageRegister/Password " + password,
            "type Canvas/LandUI/PageRegister/ConfirmPassword " + password,
            "click Canvas/LandUI/PageRegister/RegisterBtn", "wait 5");
    }

    /// <summary>The activation panel that registering opens: the code typed and confirmed.</summary>
    public Game Activate(string code)
    {
        return Run("type Canvas/ActiveAccountPanel/Image/InputField " + code,
            "click Canvas/ActiveAccountPanel/Image/ButtonConfirm", "wait 5");
    }

    public Game LogIn(string account, string password)
    {
        return Run("type Canvas/LandUI/PageLand/UserName " + account,
            "type Canvas/LandUI/PageLand/Password " + password,
            "click Canvas/LandUI/PageLand/LandBtn", "wait 10");
    }
}
