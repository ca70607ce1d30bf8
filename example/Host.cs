// The host's part: where the assets are, the scenes in build order, the server stand-in, and the first scene.
using System;
using System.IO;
using ServerStandIn;
using UnityEngine;

public static class Host
{
    /// <summary>The game's src/Assets folder, found upwards from the working folder or the program's folder.</summary>
    public static string AssetsPath()
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "src", "Assets");
                if (Directory.Exists(candidate)) return candidate;
            }
        }
        throw new DirectoryNotFoundException("src/Assets not found");
    }

    /// <summary>The server stand-in this start talks to (a new one, empty, at each start).</summary>
    public static GameServer Server;

    /// <summary>Boots the game: the server stand-in (unless another start runs it: two starts meet on one server), a
    /// fresh engine, the scenes registered, the first scene loaded.</summary>
    public static void Start(bool server = true)
    {
        if (Server != null) Server.Stop();
        Server = server ? GameServer.Start() : null;
        // The scenes' components are found by name among the loaded assemblies (the server stand-in loads the game's).
        AppDomain.CurrentDomain.Load(typeof(GameController).Assembly.GetName());
        Engine.Reset();
        Application.dataPath = AssetsPath();
        PlayerPrefs.Load(null);
        Scenes.Register();
        Engine.LoadSceneNow("Login");
        Engine.Step();
    }

    /// <summary>The server stand-in alone (login, data, match and battle servers), for starts run with no server.</summary>
    public static void StartServer()
    {
        Application.dataPath = AssetsPath();
        Server = GameServer.Start();
    }
}
