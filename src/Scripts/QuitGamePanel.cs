/*
 * Quit-confirmation panel. Awake finds the cancel and confirm buttons under Bg, fills their texts
 * from Multilingual, and wires cancel to hide the panel and confirm to quit the application. The
 * panel needs both child paths to exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitGamePanel : MonoBehaviour {

    private Button cancelBtn;
    private Button sureBtn;
    private static UnityEngine.Events.UnityAction lv;

    void Awake()
    {
        cancelBtn = transform.Find("Bg/Btn-Cancel").GetComponent<Button>();
        sureBtn = transform.Find("Bg/Btn-Sure").GetComponent<Button>();

        GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Quit_Content");
        cancelBtn.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Btn_Back");
        sureBtn.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Btn_Sure");

        cancelBtn.onClick.AddListener(() => { gameObject.SetActive(false);  });
        sureBtn.onClick.AddListener(() => { Application.Quit();  });
    }

    void Update()
    {
        // Any left-button release, even one on the panel itself, hides the panel while it is
        // active.
        if (Input.GetMouseButtonUp(0) && this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(false);
        }
    }
}
