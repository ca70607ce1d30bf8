/*
 * Shows a tab button whose selected state comes from scaling an overlay image and text between
 * zero and one, with its label filled from Multilingual.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// 按钮：三角，为该选择或者没选择
/// </summary>
public class MainMenuSelectButton : MonoBehaviour
{
    public Button button;
    Image image;
    Image selectImage;
    Text text;
    Text selectText;

    HeroTopLeftItem heroTopItem;

    private void Awake()
    {
        image = GetComponent<Image>();
        selectImage = transform.Find("SelectImage").GetComponent<Image>();
        button = GetComponent<Button>();
        text = transform.Find("Text").GetComponent<Text>();
        selectText = transform.Find("SelectText").GetComponent<Text>();

        heroTopItem = transform.parent.parent.GetComponent<HeroTopLeftItem>();

        selectImage.transform.localScale = Vector3.zero;
        selectText.transform.localScale = Vector3.zero;

        // Starts unselected; onClick then highlights this button and plays a sound before any
        // handler added later through RegisterButtonEvent.
        UnSelect();
        SetText();
        button.onClick.AddListener(Select);
        button.onClick.AddListener(()=> { SoundManager.instance.Play("btn-change"); });
        Multilingual.RegisterMultilingual(SetText);
    }

    private void SetText()
    {
        // The key is the GameObject name with hyphens turned to underscores, so Btn-Hero looks up
        // Btn_Hero; registering SetText reruns this on a language change.
        text.text = Multilingual.GetLanguage(this.gameObject.name.Replace("-", "_"));
        selectText.text = text.text;
    }

    public void Select()
    {
        selectImage.transform.localScale = Vector3.one;
        selectText.transform.localScale = Vector3.one;
    }

    public void UnSelect()
    {
        selectImage.transform.localScale = Vector3.zero;
        selectText.transform.localScale = Vector3.zero;
    }

    public void RegisterButtonEvent(UnityAction buttonEvent)
    {
        // Needs Awake to have set button first.
        button.onClick.AddListener(buttonEvent);
    }
}
