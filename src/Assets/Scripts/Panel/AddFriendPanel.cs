/*
 * Popup panel that finds its confirm button, cancel button and input field by child path, keeps
 * the input placeholder localized, and pops itself off the panel stack when cancelled; confirming
 * only logs the typed text.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddFriendPanel : PanelBase
{


	Button sure;
	Button cancel;
	InputField input;
	Text inputText;
	Image addFriendImage;


	FirendsPanel panel;

    public override void OnStart()
    {
		panel = (FirendsPanel)BoothManager.Instance.GetPanel ("FriendsPanel");
		canvasGroup = GetComponentInChildren<CanvasGroup> ();
		sure = transform.Find ("Image/Btn-Sure").GetComponent<Button> ();
		cancel = transform.Find ("Image/Btn-Cancel").GetComponent<Button> ();
		input = transform.Find ("Image/InputField").GetComponent<InputField> ();
		inputText = input.transform.Find ("Placeholder").GetComponent<Text> ();
		sure.onClick.AddListener (OnSureClick);
		cancel.onClick.AddListener (OnCancelClick);
		SetText ();
		// Registering SetText re-localizes the placeholder each time Multilingual finishes a
		// reload, such as after a language change; the direct call above covers text that is
		// already loaded.
		Multilingual.RegisterMultilingual (SetText);
    }

	void SetText()
	{
		inputText.text = Multilingual.GetLanguage ("Input_AddFriend");
	}

	public override void OnPanelEnter ()
	{
		gameObject.SetActive (true);
		addFriendImage.color = new Color32 (0, 181, 255, 255);
	}

	public override void OnPanelExit()
    {
		addFriendImage.color = new Color32 (255, 153, 00, 255);
		gameObject.SetActive (false);
    }

    public override void OnPanelPause()
    {
    }
    public override void OnPanelResume()
    {
    }


	void OnCancelClick ()
	{
		BoothManager.Instance.PanelPop ();
	}

	void OnSureClick ()
	{
		Debug.Log (input.text);
	}
}
