// Missing from the first commit: the Login scene's start view: whether the main menu was entered once, and the
// tutorial button that a named player may open.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoginUI : MonoBehaviour
{
    public static bool isLoginEnter { get; set; }

    public GameObject noviceBtn;

    void Awake()
    {
        UploadData.loginUi = this;
        noviceBtn.GetComponent<Button>().onClick.AddListener(() => SceneManager.LoadScene("NoviceGuide"));
    }

    public void OpenNoviceBtn()
    {
        noviceBtn.SetActive(true);
    }
}
