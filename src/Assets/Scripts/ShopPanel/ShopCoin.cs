/*
 * Fills the coin shop section. ShopCoin sets its localized header and configures the children
 * Coin0 to Coin3. Each ShopCoinItem shows a localized name, a coin amount derived from its index
 * and a fixed text where the price would be. Its buy button only logs and plays the confirm sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopCoin : MonoBehaviour
{
    Text kind;

    List<ShopCoinItem> shopcoinlist;

    void Awake()
    {
        kind = transform.Find("Kind/Text").GetComponent<Text>();
        shopcoinlist = new List<ShopCoinItem>();
    }

    public void setcontent()
    {
        kind.text = Multilingual.GetLanguage("Shop_Coin");

        setlist();
    }

    private void setlist()
    {
        // Each child gets its index before setcontent, because both its name key and its amount
        // are derived from that index.
        for(int i = 0; i < 4; i++)
        {
            shopcoinlist.Add(transform.Find("GameObject/Coin" + i).GetComponent<ShopCoinItem>());
            shopcoinlist[i].itemnumber = i;
            shopcoinlist[i].setcontent();
        }
    }
}

public class ShopCoinItem : MonoBehaviour
{
    Text number;

    Text cointype;

    Text pricenumber;

    Button buy;

    Text itemname;

    public int itemnumber;

    void Awake()
    {
        itemname = transform.Find("Name").GetComponent<Text>();
        number = transform.Find("Background/Number/Text").GetComponent<Text>();
        cointype = transform.Find("Price/Number/CoinType").GetComponent<Text>();
        pricenumber = transform.Find("Price/Number").GetComponent<Text>();
        buy = transform.Find("Price").GetComponent<Button>();
        buy.onClick.AddListener(buycoin);
        buy.onClick.AddListener(() =>
        {
            SoundManager.instance.Play("btn-sure");
        });

    }

    public void setcontent()
    {
        itemname.text = Multilingual.GetLanguage("Shop_Coin" + itemnumber);
        // The amount grows by 5000 per slot: index 0 shows 5000 and index 3 shows 20000.
        number.text = ((itemnumber + 1) * 5000).ToString();
        pricenumber.text = "暂未开放";
    }

    private void buycoin()
    {
        Debug.Log("点击购买");
    }
}
