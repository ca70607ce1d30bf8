/*
 * A component that marks its ad options dictionary as incentivized on Start; ShowAd only writes a
 * log line.
 */
using UnityEngine
	;
using System.Collections
	;
using System.Collections.Generic
	;

public class VungleAdUse : MonoBehaviour
{

	Dictionary<string, object> options = new Dictionary<string, object> ();
	// Use this for initialization
	void Start ()
	{
		options ["incentivized"] = true;
	}

	public void ShowAd ()
	{
		Debug.Log ("OK!");
	}

}
