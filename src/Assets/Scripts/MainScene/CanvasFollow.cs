/*
 * Keeps this UI element beside `Tar` every frame. It offsets 100 px toward the screen centre
 * (right when `Tar` is at negative world x, otherwise left), 200 px up and -5000 in z. Nothing
 * moves while `Tar` is null.
 */
using UnityEngine;
using UnityEngine.UI;
public class CanvasFollow : MonoBehaviour {
    public Transform Tar;
    void Update() {
        int change = (Tar != null && Tar.position.x < 0) ? 1 : (-1);
        if(Tar!=null)
        transform.localPosition = Camera.main.WorldToScreenPoint(Tar.position)- new Vector3(Screen.width / 2, Screen.height / 2,0)+new Vector3(100*change,200,-5000);
    }
}
