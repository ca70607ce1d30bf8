/*
 * Fills the shop's box section: setcontect sets the localized heading, then sets up four child box
 * items with their index and the shop panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShopBox : MonoBehaviour
{

    private Text kind;
    private List<ShopBoxItem> shopboxlist;
    public ShopPanel shoppanel;
    #region Mono
    void Awake()
    {
        kind = transform.Find("Kind/Text").GetComponent<Text>();
        shopboxlist = new List<ShopBoxItem>();
    }
    #endregion
    #region Command
    public void setcontect()
    {
        kind.text = Multilingual.GetLanguage("Shop_Box");
        setlist();
    }
    private void setlist()
    {
        // Children are found by the names ShopBox-0 to ShopBox-3; each gets its index before
        // setcontent runs, but shoppanel is assigned only afterwards.
        for (int i = 0; i < 4; i++)
        {
            shopboxlist.Add(transform.Find("GameObject/ShopBox-" + i).GetComponent<ShopBoxItem>());
            shopboxlist[i].boxnumber = i;
            shopboxlist[i].setcontent();
            shopboxlist[i].shoppanel = shoppanel;
        }
    }
    #endregion
}
