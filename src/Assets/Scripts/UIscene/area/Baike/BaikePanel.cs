/*
 * Fills each child Text with the Multilingual string keyed by that Text object's name, then scales
 * the panel to zero so it starts hidden.
 */
using UnityEngine
	;
using UnityEngine.UI
	;
using System.Collections
	;
using System.Collections.Generic
	;

public class BaikePanel : MonoBehaviour
{
	private List<Image> baikelilst;
	private List<Text> textlist;
	// Use this for initialization
	void Start ()
	{
		textlist = new List<Text> ();
		textlist.AddRange (transform.GetComponentsInChildren<Text> ());
		setcontent ();
		transform.localScale = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	private void setcontent ()
	{
		for (int i = 0; i < textlist.Count; i++) {
			// The object name serves as the lookup key, so renaming a Text in the scene changes
			// which string it shows.
			textlist [i].text = Multilingual.GetLanguage (textlist [i].name);
		}
	}
}
