/*
 * Each physics step, this object is placed at the target's screen position under the main camera.
 */
using UnityEngine;

public class UIFollow : MonoBehaviour
{
    public Transform Tar;

	void FixedUpdate () {
        if (Tar != null)
        {
            transform.position = Camera.main.WorldToScreenPoint(Tar.position);
        }
	}
}
