/*
 * Adjusts the attached camera's field of view once, on Awake, from the current screen size.
 */
using UnityEngine;

public class CameraScale : MonoBehaviour {
	
	private void Awake()
	{
		float defaultWidth = 1920;
		float defaultHeight = 1080;
		
		if (Screen.width > defaultWidth) {
			
			// Height the screen would have at 1920 wide; e.g. 2560x1080 gives 810, so s is 0.75.
			int currHeight = Mathf.RoundToInt((System.Convert.ToSingle (defaultWidth) / Screen.width) * Screen.height);
			
			float s = (float)currHeight / defaultHeight;
			
			GetComponent<Camera>().fieldOfView *= s;
			
		}else
		{
			GetComponent<Camera>().fieldOfView = 5;
		}
	}
}
