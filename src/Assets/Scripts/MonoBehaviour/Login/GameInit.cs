// Missing from the first commit: the game's settings, read from Resources/GameInit (a plain JSON file shipped
// with the game): the host names of the login server and the data server, and the match server's address.
using UnityEngine;

public class GameInit
{
    private static GameInit instance;

    public string Login;

    public string Data;

    public string Match;

    public static GameInit Instance
    {
        get
        {
            if (instance == null)
            {
                instance = JsonUtility.FromJson<GameInit>(Resources.Load<TextAsset>("GameInit").text);
            }
            return instance;
        }
    }
}
