/*
 * Bottom bar of the hero screen, with back and confirm buttons that call MainMenuPanel handlers
 * and carry localized labels. The confirm button is enabled only for a usable hero choice. It
 * extends the sliding MainMenuItem, turning both buttons off when hiding and on when showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HeroBottomItem : MainMenuItem
{
    Button backBtn;
    Button sureBtn;
    Text backText;
    Text sureText;



    void Start()
    {
        backBtn = transform.Find("MainBottom/Btn-Back").GetComponent<Button>();
        backText = backBtn.transform.Find("Text").GetComponent<Text>();
        sureBtn = transform.Find("MainBottom/Btn-Sure").GetComponent<Button>();
        sureText = sureBtn.transform.Find("Text").GetComponent<Text>();
        // mainMenuPanel must already be assigned through Init before Start runs, or these
        // listeners cannot be built.
        backBtn.onClick.AddListener(mainMenuPanel.OnBackToMainMenuClick);
        sureBtn.onClick.AddListener(mainMenuPanel.OnSureToMainMenuClick);
        SetText();
        // Registers SetText with Multilingual so the labels can be refreshed later.
        Multilingual.RegisterMultilingual(SetText);
    }

    private void SetText()
    {
        sureText.text = Multilingual.GetLanguage("Btn_Sure");
        backText.text = Multilingual.GetLanguage("Btn_Back");
    }

    public override IEnumerator Hide()
    {
        // These overrides are not iterators, so the buttons change state as soon as the coroutine
        // is created, before the slide begins.
        OnHide();
        return base.Hide();
    }

    public override IEnumerator Show()
    {
       
            OnShow();
            return base.Show();
        
    }

    private void OnShow()
    {
        backBtn.interactable = true;
        sureBtn.interactable = true;
    }

    private void OnHide()
    {
        backBtn.interactable = false;
        sureBtn.interactable = false;
    }

    public void SetSuerBtnEnable(bool isEnable)
    {
        var info = HeroListInfo.Instance.GetCurrentHeroInfo();
        // Confirm is allowed only when the current tower is owned, the hero is unlocked, and the
        // skin is among that hero's owned skins.
        var enable = CrossScene.AllInfo.Towers.towers.Contains(info.tower) && (!CrossScene.AllInfo.PlayerOwn.playerown[info.hero].isLock) && CrossScene.AllInfo.PlayerOwn.playerown[info.hero].SkinInfo.Contains(info.skin);
        sureBtn.interactable = enable;
    }
}
