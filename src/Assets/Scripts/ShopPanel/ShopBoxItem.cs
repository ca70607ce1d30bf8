/*
 * Sells one supply box. The displayed price comes from the supply page of the shared shop list.
 * Pressing the price button charges coins, closes the shop, opens the box-opening panel and posts
 * a buy request. When the server replies, each reward it lists is merged into the player's shared
 * data (titles, hero weapons, skins, unlocked heroes, towers) and the list is then handed to the
 * panel's BoxItem for display. setcontent must run before a purchase, because buybox and ShopBuy
 * read the shopthing it loads.
 */
using Define;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class ShopBoxItem : MonoBehaviour
{
    Button buy;

    Text pricenumber;

    public int price;

    Text itemname;

    /// <summary>
    /// Index into the supply page and suffix of the localized name key; setcontent reads
    /// page[boxnumber], so this must be set first.
    /// </summary>
    public int boxnumber;

    private BoxOpenPanel boxopenpanel;

    private BoxEnter boxenterpanel;

    private BoxResult boxresult;

    /// <summary>
    /// The box-opening panel parts are looked up on the first purchase and reused afterwards.
    /// </summary>
    private BoxItem boxitem;

    /// <summary>
    /// Rewards from the last purchase reply. It stays empty when the reply is not a success, so the
    /// opening panel is then given an empty list.
    /// </summary>
    private List<NewBean.Prop> boxProp = new List<NewBean.Prop>();

    private Define.ShopThing shopthing;

    public ShopPanel shoppanel;

    void Awake()
    {
        buy = transform.Find("Price").GetComponent<Button>();
        // Two listeners on one button: the purchase and the confirm sound both run on each click.
        buy.onClick.AddListener(buybox);
        buy.onClick.AddListener(() =>
        {
            SoundManager.instance.Play("btn-sure");
        });
        pricenumber = transform.Find("Price/Text").GetComponent<Text>();
        itemname = transform.Find("Name").GetComponent<Text>();

    }

    public void setcontent()
    {
        itemname.text = Multilingual.GetLanguage("Shop_Box" + boxnumber);
        shopthing = CrossScene.AllInfo.Shoplist.pages[Page.SUPPLYPAGE + ""].page[boxnumber];
        pricenumber.text = shopthing.Price+"";
        // The button is enabled only while gold covers the price; a balance equal to the price,
        // e.g. 500 gold for a 500 price, still allows buying.
        if(shopthing.Price > CrossScene.AllInfo.GoldCoin)
        {
            buy.interactable = false;
        }
        else
        {
            buy.interactable = true;
        }
    }

    private void buybox()
    {
        // The balance is checked again because coins may have changed since setcontent enabled the
        // button.
        if (CrossScene.AllInfo.GoldCoin < shopthing.Price) return;
        // A purchase only happens when the item's screen x lies strictly between 100 and 1820
        // pixels; otherwise only a log line is written.
        if (Camera.main.WorldToScreenPoint(transform.position).x > 100 && Camera.main.WorldToScreenPoint(transform.position).x < 1820)
        {
            // Coins are deducted locally before the server answers; the reply corrects the balance
            // only when the server reports too little gold.
            CrossScene.CoinChange(-1 * shopthing.Price);
            shoppanel.exitshop();
            CrossScene.CoinChange(price);

            BoothManager.Instance.PanelPush("BoxOpen", transform.root);
            if (boxopenpanel == null)
            {
                boxopenpanel = (BoxOpenPanel)BoothManager.Instance.GetPanel("BoxOpen");
                boxenterpanel = boxopenpanel.transform.GetComponentInChildren<BoxEnter>();
                boxresult = boxopenpanel.transform.GetComponentInChildren<BoxResult>();
                boxitem = boxopenpanel.transform.GetComponentInChildren<BoxItem>();
            }
            // Starting state of the opening panel: the result and entry views are collapsed to
            // zero scale, and only the box view is shown.
            boxresult.transform.localScale = Vector3.zero;
            boxitem.transform.localScale = Vector3.one;
            boxenterpanel.transform.localScale = Vector3.zero;

            // Started after the panel is prepared, because showboxopen at the end of the coroutine
            // uses boxitem.
            StartCoroutine(ShopBuy(shopthing, ShopCode.BUY, boxnumber));
        }
        else
        {
            Debug.Log("显示不全");
        }
    }
    private IEnumerator ShopBuy(ShopThing thing, ShopCode state, int Num)
    {
        Debug.LogError("ShopBuy");
        WWWForm form = new WWWForm();
        Business b = new Business();
        b.ControlCode = state;
        b.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        b.user = CrossScene.AllInfo.OnlyCode;
        b.goodID = new List<string>();
        // goodID carries the page number and then the slot index, e.g. box 2 sends the page
        // followed by "2".
        b.goodID.Add(thing.Page + "");
        b.goodID.Add(Num + "");

        Request request = new Request();
        request.bys = DataZip.Serialize(b);
        // The business object is serialized to bytes, wrapped in a Request and posted as JSON
        // under the BUSINESS form field; the reply bytes go back through DataZip.DeSerialize.
        form.AddField("BUSINESS", JsonUtility.ToJson(request));

        WWW w = new WWW(UploadData.Server, form);
        yield return w;
        Response response = DataZip.DeSerialize<Response>(w.bytes);
        boxProp = new List<NewBean.Prop>();
        switch (response.Code)
        {
            case ResponseCode.GOLDCOIN_NOT_ENOUGHT:
                Toust.Pull(Language.GetText("Toust_Coin_NotEnouth"), 1, 1);
                // In this case the reply body is the server's gold balance as UTF-8 text, and it
                // replaces the local value.
                CrossScene.AllInfo.GoldCoin = int.Parse(System.Text.Encoding.UTF8.GetString(response.bys));
                break;
            case ResponseCode.BUSINESS_SUCCESS:
                boxProp = DataZip.DeSerialize<RewardList>(response.bys).list;
                break;
            default:
                Debug.LogError(response.Code);
                break;
        }
        if (CrossScene.IsPhone)
        {
            ReYunGame.Instance.Game_SetEconomy(thing.ID, 1, thing.Price);
        }

        List<string> titleSet = CrossScene.AllInfo.titleSet.titleset;
        if (titleSet == null)
        {
            titleSet = new List<string>();
        }

        Dictionary<string, RoleInfo> roles = CrossScene.AllInfo.PlayerOwn.playerown;

        // Each reward is merged into local data. Weapons, skins, heroes and towers that are
        // already owned are skipped, and only new ones are flagged through AddNewProp. Titles are
        // inserted at the front without a duplicate check.
        for (int i = 0; i < boxProp.Count; i++)
        {
            if (boxProp[i].Kind == PropKind.TITLE)
            {
                titleSet.Insert(0, boxProp[i].ID);
            }
            else if (boxProp[i].Kind == PropKind.WEAPON)
            {
                Weapon w2 = boxProp[i].Value;
                w2.LoadWeaponATKTable();

                Dictionary<string, Weapon> weaponinfo = roles[w2.Hero.ToString()].WeaponInfo;
                if (!weaponinfo.ContainsKey(w2.Key + ""))
                {
                    weaponinfo.Add(w2.Key + "", w2);
                    HeroListInfo.Instance.AddNewProp(PropType.WEAPON, w2.Key + "");
                }

            }
            else if (boxProp[i].Kind == PropKind.SKIN)
            {
                // Skin IDs are split on underscores: element 1 is the hero key and element 2 the
                // skin name, e.g. "s_Knight_Red" gives hero "Knight" and skin "Red".
                string[] heroSkin = boxProp[i].ID.Split('_');
                if (!roles[heroSkin[1]].SkinInfo.Contains(heroSkin[2]))
                {
                    roles[heroSkin[1]].SkinInfo.Add(heroSkin[2]);
                    HeroListInfo.Instance.AddNewProp(PropType.SKIN, boxProp[i].ID);
                }
            }
            else if (boxProp[i].Kind == PropKind.HERO)
            {
                Debug.Log(boxProp[i].ID);
                // A hero is unlocked and flagged only while it is still locked, so a repeated hero
                // reward changes nothing.
                if (roles[boxProp[i].ID].isLock)
                {
                    roles[boxProp[i].ID].isLock = false;
                    HeroListInfo.Instance.AddNewProp(PropType.HERO, boxProp[i].ID);
                }
            }
            else if (boxProp[i].Kind == PropKind.TOWER)
            {
                if (!CrossScene.AllInfo.Towers.towers.Contains(boxProp[i].ID))
                {
                    CrossScene.AllInfo.Towers.towers.Add(boxProp[i].ID);
                    HeroListInfo.Instance.AddNewProp(PropType.TOWER, boxProp[i].ID);
                }
            }
        }

        // Writes back the title list, which is a new list if the stored one was null, and the role
        // dictionary.
        CrossScene.AllInfo.titleSet.titleset = titleSet;
        CrossScene.AllInfo.PlayerOwn.playerown = roles;

        
        Debug.Log(boxProp);
        // Runs whether or not the purchase succeeded; boxProp then holds either the rewards or an
        // empty list.
        showboxopen();
        
    }

    private void showboxopen()
    {
        boxitem.showshopfirst(boxnumber,boxProp);
    }
}
