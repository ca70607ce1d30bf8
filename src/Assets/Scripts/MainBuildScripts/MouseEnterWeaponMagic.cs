/*
 * Shows a shared MagicInfo panel with this item's magic name and level while the pointer hovers
 * over it, and hides the panel when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseEnterWeaponMagic : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    WeaponMagicInfo info;
    public string magicname;
    public int level;
    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log(magicname + "                      " + level);
        info.setcontent(magicname, level);
        info.showinfo();
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        info.hideinfo();
    }
    // Use this for initialization
    void Start()
    {
        // MagicInfo is looked up as a child of this object's great-grandparent.
        info = transform.parent.parent.parent.Find("MagicInfo").GetComponent<WeaponMagicInfo>();
    }
}
