// Missing from the first commit: the Login scene's controller. It loads the language, owns the scene's panels
// (activation, naming, the start button) and enters the main menu from the start button. It opens the socket to the
// match server (Client) when the scene starts, so that the menu has it on every way there (start button, tutorial).
// It starts CrossScene.init once, the first thing the game does: the heroes' role list that the shop screen's
// carousel is built from (the player's data then comes with the login).
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoginManager : MonoBehaviour
{
    public static LoginManager Instance;

    public static bool isLogoEnding;

    public GameObject ActiveAccountPanel;

    public GameObject startbtn;

    public GameObject RenamePanel;

    void Awake()
    {
        Instance = this;
        Multilingual.Load(this);
    }

    void Start()
    {
        Singleton<JsonDateManager>.Instance.LoadInfo();
        CrossScene.init();
        startbtn.GetComponent<Button>().onClick.AddListener(OnStartClick);
        isLogoEnding = true;
        if (Client.Client_S == null || Client.isQuit)
        {
            Client.InitSocket();
        }
    }

    public void OnStartClick()
    {
        SceneManager.LoadScene("New Scene");
    }
}
