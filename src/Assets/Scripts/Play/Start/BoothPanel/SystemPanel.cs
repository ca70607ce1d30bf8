/*
 * Manages the system settings panel. In OnStart it finds the language label and its value text,
 * and wires the label's button to open the settings screen. SetText fills both texts from
 * Multilingual and is also registered with Multilingual for later calls. Pause and resume toggle
 * raycast blocking on the CanvasGroup, while entering and exiting switch the whole object on and
 * off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemPanel:PanelBase
{
    //-----------------不同语言的话需要修改-------------
    private Text language;
    private Text languageType;

    public override void OnStart()
    {
        // canvasGroup is filled here, so OnPanelPause and OnPanelResume depend on OnStart having
        // run first.
        canvasGroup = GetComponentInChildren<CanvasGroup>();

        language = transform.Find("Panel/Language").GetComponent<Text>();
        languageType = transform.Find("Panel/Language/Text").GetComponent<Text>();
        language.GetComponent<Button>().onClick.AddListener(Setting.SettingManager.OpenSetting);

        SetText();
        Multilingual.RegisterMultilingual(SetText);
    }

    private void SetText()
    {
        language.text =Multilingual.GetLanguage("SystemSetting_Language")+":";
        languageType.text = Multilingual.GetLanguage("SystemSetting_LanguageType");
    }

    public override void OnPanelEnter()
    {
        gameObject.SetActive(true);
    }

    public override void OnPanelPause()
    {
        // Turning raycasts off keeps the panel visible but stops it from taking clicks while
        // another panel is on top.
        canvasGroup.blocksRaycasts = false;
    }

    public override void OnPanelResume()
    {
        canvasGroup.blocksRaycasts = true;
    }

    public override void OnPanelExit()
    {
        gameObject.SetActive(false);
    }
}
