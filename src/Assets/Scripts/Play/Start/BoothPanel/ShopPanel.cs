/*
 * Drives the shop screen in the booth menu: on entry it reads the shop and supply page lists from
 * the cross-scene data, resets the panel and its scroll content to the origin, and rebuilds its
 * three sections (limited-time, box and coin). Awake finds those sections and the back button
 * once. The back button plays a sound and then pops this panel off the BoothManager panel stack.
 * Leaving the panel shifts it off screen instead of deactivating it, so the next entry must move
 * it back to zero.
 */
using Define;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel: PanelBase
{
    /// <summary>
    /// 返回按鈕
    /// </summary>
    private Button Back;

    private ShopLimittime shoplimittime;

    private ShopBox shopbox;

    private ShopCoin shopcoin;

    private RectTransform content;

    //测试用的数组
    public List<ShopThing> shop;

    public List<ShopThing> supply;

    private void Awake()
    {
        // All three section lookups below sit under this Content node, so resetting its
        // anchoredPosition to zero scrolls every section back to the top.
        content = transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>();

        shoplimittime = transform.Find("Scroll View/Viewport/Content/LimitTime").GetComponent<ShopLimittime>();

        shopbox = transform.Find("Scroll View/Viewport/Content/ShopBox").GetComponent<ShopBox>();

        shopcoin = transform.Find("Scroll View/Viewport/Content/ShopCoin").GetComponent<ShopCoin>();

        //返回键
        Back = transform.Find("Btn-Back").GetComponent<Button>();
        // Click listeners run in the order they were added: the sound plays first, then exitshop
        // pops the panel.
        Back.onClick.AddListener(() =>
        {
            SoundManager.instance.Play("btn-change");
        });
        Back.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Btn_Back");
        Back.onClick.AddListener(exitshop);
    }

    public override void OnPanelEnter()
    {
        // The Page value with string.Empty appended becomes the string key into pages, so a
        // missing key throws here before any section is rebuilt.
        var shop = CrossScene.AllInfo.Shoplist.pages[Page.SHOP + string.Empty].page;
        var supply = CrossScene.AllInfo.Shoplist.pages[Page.SUPPLYPAGE + string.Empty].page;
        Debug.Log("数组长度" + shop.Count + "///" + supply.Count);
        transform.localPosition = Vector3.zero;
        content.anchoredPosition = new Vector2(0, 0);
        SoundManager.instance.Play("btn-change");

        //限定商品次序上面的部分需要重新构造
        shoplimittime.setcontent();

        // shopbox needs this back-reference before setcontect runs, so the assignment must come
        // first.
        shopbox.shoppanel = this;

        shopbox.setcontect();

        shopcoin.setcontent();
    }

    public override void OnPanelExit()
    {
        // Leaving adds a large offset instead of disabling the object; OnPanelEnter sets
        // localPosition back to zero, so repeated exits without an entry keep pushing the panel
        // further away.
        transform.localPosition += new Vector3(4000, 4000, 0);
    }

    public override void OnPanelPause()
    {
    }

    public override void OnPanelResume()
    {
        //返回的时候保证容器在原始位置上面
        content.anchoredPosition = new Vector2(0, 0);
    }

    public override void OnStart()
    {
    }

    /// <summary>
    /// 退出店铺
    /// </summary>
    public void exitshop()
    {

        BoothManager.Instance.PanelPop();
    }
}
