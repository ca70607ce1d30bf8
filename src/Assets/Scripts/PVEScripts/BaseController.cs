/*
 * Eases an object's Y rotation toward the nearest multiple of Dis each frame, unless isMag was
 * cleared during that frame.
 */
using UnityEngine;

public class BaseController : MonoBehaviour {

    public float MagY
    {
        get
        {
            return transform.localRotation.eulerAngles.y;
        }
    }

    public float MagSpeed;
    public float Dis;

    public GameObject[] BaseList = new GameObject[3];
    public bool isMag = true;

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
        if (isMag)
        {
            MagPos();
        }
        // Reset after every frame, so other code must clear isMag each frame to hold snapping off.
        isMag = true;
	}

    public void MagPos(){
        if (MagY % Dis >= MagSpeed * 0.1 || MagY % Dis < -MagSpeed * 0.1)
        {
            if (MagY % Dis < (Dis / 2) && MagY % Dis >= -(Dis / 2))
            {
                // Example: Dis 60, MagSpeed 0.1, MagY 70: remainder 10 is below 30, so it rotates
                // by -1.005 degrees toward 60.
                transform.Rotate(new Vector3(0, MagSpeed * (System.Math.Abs(MagY % Dis) + 0.05f), 0) * (MagY % Dis < 0 ? 1 : -1));
            }
            else
            {
                transform.Rotate(new Vector3(0, MagSpeed * (System.Math.Abs(MagY % Dis) + 0.05f), 0) * (MagY % Dis > 0 ? 1 : -1));
            }
        }
    }
}
