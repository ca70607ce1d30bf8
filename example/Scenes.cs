// The scenes the jobs load, built in code with the objects, names, components and inspector references that the
// scripts look up (Unity's scene files are not in the first commit).
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Login", Login);
    }

    static void Login()
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }
}
