/*
 * Turns the ShellWeapon child object, found once at Start, off through Hide and on through Show.
 */
using UnityEngine;

public class BowmanAnim : MonoBehaviour
{
    private GameObject go;
	// Use this for initialization
	void Start ()
    {
        go = GetComponentInChildren<ShellWeapon>().gameObject;
	}

    public void Hide()
    {
        go.SetActive(false);
    }
    public void Show()
    {
        go.SetActive(true);
    }
}
