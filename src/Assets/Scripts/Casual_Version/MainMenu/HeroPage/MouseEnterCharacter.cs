/*
 * Shows a shared CharacterInfo with this hero's name and number while the pointer is over the
 * object, and hides it when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseEnterCharacter : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    CharacterInfo info;
    public string heroname;
    public int number;
    public void OnPointerEnter(PointerEventData eventData)
    {
        info.setcontent(heroname,number);
        info.showinfo();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        info.hideinfo();
    }

    // Use this for initialization
    void Start () {
        // The info object is the grandparent's child named CharacterInfo.
        info = transform.parent.parent.Find("CharacterInfo").GetComponent<CharacterInfo>();
    }
	
}
