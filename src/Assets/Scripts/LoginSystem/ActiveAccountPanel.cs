/*
 * A panel with cancel and confirm buttons around an activation code field. Confirming non-empty
 * text starts a coroutine that waits for UploadData.ActiveAccount, then hides the panel and calls
 * back into LandUI.
 */
using UnityEngine
	;
using UnityEngine.UI
	;
using System.Collections
	;

public class ActiveAccountPanel : MonoBehaviour
{
	Button cancel;
	Button confirm;

	InputField CDK;

	public string CDK_Value;

	void Start ()
	{
		cancel = transform.Find ("Image/ButtonCancel").GetComponent<Button> ();
		cancel.onClick.AddListener (Clickcancel);

		confirm = transform.Find ("Image/ButtonConfirm").GetComponent<Button> ();
		confirm.onClick.AddListener (Clickconfirm);

		CDK = transform.Find ("Image/InputField").GetComponent<InputField> ();
	}

	void Clickcancel ()
	{
		CDK.text = string.Empty;
		Debug.Log ("取消");
	}

	void Clickconfirm ()
	{
		// CDK_Value is stored before the empty check, so it can hold an empty string.
		CDK_Value = CDK.text;
		if (CDK.text.Length == 0) {
			return;
		}
		StartCoroutine (OnConfirmClick (CDK.text));
	}

	IEnumerator OnConfirmClick (string text)
	{
		// The panel closes only after the yielded request finishes, whatever its result.
		yield return UploadData.ActiveAccount (text);

		LoginManager.Instance.ActiveAccountPanel.SetActive (false);
		LandUI.Instance.OnPrBackClick (null);
	}
}
