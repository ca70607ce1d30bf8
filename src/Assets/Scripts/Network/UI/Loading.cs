// Missing from the first commit: the "Loading" scene's loader. It loads the scene named in Loading.scene once
// allowSceneActivation is set or the battle server's GameStart has come (LED), and notes when the game started.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public static string scene;

    public static bool allowSceneActivation = true;

    public static DateTime GameStart;

    public static bool LED;

    IEnumerator Start()
    {
        GameStart = DateTime.Now;
        while (!allowSceneActivation && !LED)
        {
            yield return null;
        }
        LED = false;
        SceneManager.LoadScene(scene);
    }
}
