/*
 * Hover handler for a shop item: it enlarges the item and shows the parent's info panel on enter,
 * and restores both on exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseEnter : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    private MouseParent mouseparent;
    private string[] itemname;
    #region Mono
    void Awake()
    {
        mouseparent = transform.parent.GetComponent<MouseParent>();
        // The parent's name is split on '-', so "Sword-3" later gives setcontent("Sword", 3) and a
        // name without '-' gives ("Sword", 0); int.Parse throws if the second part is not an
        // integer.
        itemname = transform.parent.name.Split(new char[1] { '-' });
    }
    #endregion
    #region Command
    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("谁敢杀我！！！！");
        transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        if (itemname.Length >= 2)
        {
            mouseparent.setcontent(itemname[0], int.Parse(itemname[1]));
        }
        else
        {
            mouseparent.setcontent(itemname[0], 0);
        }
        mouseparent.showinfo();
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        transform.localScale = Vector3.one;
        mouseparent.hideinfo();
    }
    #endregion
}
