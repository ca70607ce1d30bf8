/*
 * Sets up the top-left menu item. Init, called with the owning panel, wires each child button by
 * its exact name and hands every unmatched button to the panel's RegisterButtonEvent. The friend
 * button is kept in a static field so other code can attach an effect to it. ifpvp starts true.
 * The pvp and pve handlers ignore a click for the mode already active; otherwise they tell the
 * bottom item to switch, flip the flag and ask the panel to change the background.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class MainTopLeftItem : MainMenuItem
{
    public static Button FriendButton;
    private MainBottomItem mainbottom;
    private bool ifpvp;

    private Vector3 hide;
    private Vector3 show;

    private void Start()
    {
        mainbottom = transform.parent.Find("MainBottom").GetComponent<MainBottomItem>();
        ifpvp = true;
        hide = transform.Find("Btn-Studio").transform.localPosition;
        show = transform.Find("Btn-Novice").transform.localPosition;
    }

    public override void Init(MainMenuPanel panel, Transform parent, bool isZero)
    {
        base.Init(panel, parent, isZero);
        // Matching is by exact GameObject name, so a renamed button falls through to the generic
        // registration in the last branch.
        Button[] btns = GetComponentsInChildren<Button>();
        foreach (Button b in btns)
        {
            if (b.name == "Btn-Friends")
            {
                FriendButton = b;
                // On platforms other than Android and iPhone the friend button is hidden but still
                // stored in FriendButton.
                if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
                {
                    b.transform.gameObject.SetActive(false);
                }
            }
            else if (b.name == "Btn-Novice")
            {
                // Listeners run in the order they were added, so the Learn panel is pushed under
                // the root before the sound plays.
                b.onClick.AddListener(() =>
                {
                    BoothManager.Instance.PanelPush("Learn", transform.root);
                });
                b.onClick.AddListener(() =>
                {
                    SoundManager.instance.Play("btn-change");


                });
                b.transform.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Btn_Learn");
            }
            else if (b.name == "Btn-Quit")
            {
                b.onClick.AddListener(() =>
                {
                    DontDestroyCanvas.Instance.OpenQuitGamePanel();
                });
            }
            else if (b.name == "Btn-Pvp")
            {
                b.onClick.AddListener(Clickpvp);
                b.transform.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Btn_Pvp");

            }
            else if (b.name == "Btn-Pve")
            {
                b.onClick.AddListener(Clickpve);
                b.transform.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Btn_Pve");
            }
            else
            {
                // Btn-Studio only gets its localized label here and is then registered like any
                // other unmatched button.
                if (b.name == "Btn-Studio")
                {
                    b.transform.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Btn_Studio");
                }
                panel.RegisterButtonEvent(b, parent);
            }
        }
    }

    /// <summary>
    /// The sound plays even when pvp is already active; only the mode change is skipped.
    /// </summary>
    private void Clickpvp()
    {
        SoundManager.instance.Play("btn-change");
        if (ifpvp)
            return;
        mainbottom.changetopvp();
        ifpvp = true;
        mainMenuPanel.ChangeBG();
    }

    private void Clickpve()
    {
        Debug.Log("pve");
        SoundManager.instance.Play("btn-change");

        if (ifpvp == false)
            return;
        // The bottom item switches first, then the flag and background change, and pve content is
        // filled last.
        mainbottom.changgetopve();
        ifpvp = false;
        mainMenuPanel.ChangeBG();
        mainbottom.setpvecontent();
    }
}
