/*
 * Shows and sells one slot of the time-limited shop page. setcontent reads the slot's ShopThing
 * from the shared shop list and renders it by kind: a hero avatar for skins, a pooled weapon
 * model, sized title text or a tower sprite. An empty slot, or one with Num == -1, is drawn as
 * sold out. buyitem clears the slot locally, charges coins and starts ShopBuy, which posts the
 * purchase and, after the reply, adds the item to the shared player data through additem. additem
 * reads the shopthing and weapon fields, so these must still describe the purchased item when the
 * reply arrives.
 */
using Define;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class ShopItem : MonoBehaviour
{
    ShopPanel shoppanel;

    Button buy;

    /// <summary>
    /// Price cached by setcontent and checked again in buyitem.
    /// </summary>
    int price;

    Text pricenumber;

    Text itemname;

    public int itemnumber;

    Vector3 itemposition;

    Image background;

    Text title;

    /// <summary>
    /// Deserialized in setcontent for weapon slots and reused by additem when the purchase
    /// completes.
    /// </summary>
    Weapon weapon;

    Image tower;

    /// <summary>
    /// Display objects currently placed in this slot. Index 0 is the avatar or weapon model that
    /// setblank hides.
    /// </summary>
    public List<GameObject> golist;

    private GameObject weaponobject;

    private Define.ShopThing shopthing ;

    void Awake()
    {
        buy = transform.Find("Price").GetComponent<Button>();
        pricenumber = transform.Find("Price/Text").GetComponent<Text>();
        itemname = transform.Find("Name").GetComponent<Text>();
        buy.onClick.AddListener(buyitem);
        title = transform.Find("Background/Title").GetComponent<Text>();
        background = transform.Find("Background").GetComponent<Image>();
        tower = transform.Find("Background/Tower").GetComponent<Image>();

        golist = new List<GameObject>();
        weaponobject = transform.Find("Background/Weapon").gameObject;
        // The weapon holder is shrunk to 80% once; setweapon places models inside it at scale one.
        weaponobject.transform.localScale = Vector3.one * 0.8f;
    }

    public void setcontent(int num)
    {
        itemnumber = num;
        // The raycast target and the tower image are reset on each call, because setblank and
        // tower slots change them.
        background.raycastTarget = true;
        tower.transform.localScale = Vector3.zero;
        shopthing = CrossScene.AllInfo.Shoplist.pages[Page.SHOP + ""].page[num];
        // buyitem nulls bought slots in the shared list, and Num == -1 marks another sold-out
        // case; both cases show the blank state.
        if (shopthing == null)
        {
            setblank();
            return;
        }
        if(shopthing.Num == -1)
        {
            setblank();
            return;
        }
        itemname.text = Multilingual.GetLanguage("Shopitem_" + shopthing.Kind);
        price = shopthing.Price;
        // A price equal to the gold balance can still be bought; only a higher price disables the
        // button.
        if (price > CrossScene.AllInfo.GoldCoin)
        {
            buy.interactable = false;
        }
        else
        {
            buy.interactable = true;
        }
        pricenumber.text = price.ToString();
        title.text = string.Empty;
        if (shopthing.Kind == PropKind.SKIN)
        {
            string[] heroSkin = shopthing.ID.Split('_');
            // Skin IDs are split on underscores: element 1 is the hero key and element 2 the skin.
            // The avatar is built for that hero with that skin and given the default weapon.
            AvatarSystem.Instance.InitHeroAvatar(heroSkin[1], heroSkin[1] + "All", heroSkin[2]);
            AvatarSystem.Instance.Target.AddWeapon(heroSkin[1], "Default");
            if (golist.Count != 0)
            {
                for (int i = 0; i < golist.Count; i++)
                {
                    golist[i].SetActive(false);
                    golist.Clear();
                }
            }
            // The avatar is parented under the background and posed at scale 140 and position (0,
            // -120, -300), turned 90 degrees about Y.
            golist.Add(AvatarSystem.Instance.Target.gameObject);
            golist[0].transform.parent = background.transform;
            golist[0].transform.localScale = Vector3.one * 140;
            golist[0].transform.localPosition = new Vector3(0, -120, -300);
            golist[0].transform.localRotation = Quaternion.Euler(0, 90, 0);
        }
        else if (shopthing.Kind == PropKind.WEAPON)
        {
            weapon = DataZip.DeSerialize<Weapon>(shopthing.Value);
            itemname.text = Multilingual.GetLanguage("Boxitem_weapon");
            setweapon(weapon.Hero + "",weapon.Name+"");
        }
        else if (shopthing.Kind == PropKind.TITLE)
        {
            string titlename = shopthing.ID;
            Debug.Log("称号内容" + titlename);
            title.text = titlename;
            // Font size depends on title length: 1 character gets 160, 2 or 4 characters get 100,
            // and 3 characters get 75. A 5-character title also gets 75 and breaks after the
            // second character, e.g. "ABCDE" becomes "AB" above "CDE". Other lengths keep the
            // previous size.
            if(titlename.Length == 1)
            {
                title.fontSize = 160;
            }
            else if(titlename.Length == 2 || titlename.Length == 4)
            {
                title.fontSize = 100;
            }
            else if(titlename.Length == 3)
            {
                title.fontSize = 75;
            }
            else if(titlename.Length == 5)
            {
                title.fontSize = 75;
                titlename = titlename.Insert(2, "\n");
                title.text = titlename;
            }

        }else if(shopthing.Kind == PropKind.TOWER)
        {
            tower.transform.localScale = Vector3.one;
            tower.sprite = TowerManager.Instance.GetTowerSprite(shopthing.ID);
        }
        else
        {
            title.fontSize = 20;
            title.text = "未能识别的 商品类型 " + shopthing.Kind;
        }
    }

    /// <summary>
    /// Sold-out state: hides and forgets the first display object, clears the name and price, and
    /// disables both the button and clicks on the background.
    /// </summary>
    public void setblank()
    {
        if (golist.Count!= 0)
        {
            golist[0].SetActive(false);
            golist[0].transform.localScale = Vector3.zero;
            golist.Clear();
        }
        title.fontSize = 70;
        title.text = "商品 已出售";
        itemname.text = string.Empty;
        buy.interactable = false;
        pricenumber.text = string.Empty;
        background.raycastTarget = false;
    }
    private void buyitem()
    {
        // Clicks are ignored unless the slot's screen x lies within 100 to 1820 pixels.
        if(Camera.main.WorldToScreenPoint(transform.position).x < 100 || Camera.main.WorldToScreenPoint(transform.position).x > 1820)
        {
            Debug.Log("位置靠外");
            return;
        }
        if (price > CrossScene.AllInfo.GoldCoin) return;
        StartCoroutine(ShopBuy(shopthing,ShopCode.BUY, itemnumber));
        // The coroutine has already sent the request by this point, since it runs up to its first
        // yield. The slot is then nulled and coins deducted without waiting for the reply, so any
        // later setcontent draws this slot as sold.
        CrossScene.AllInfo.Shoplist.pages[Page.SHOP + ""].page[itemnumber] = null;
        CrossScene.CoinChange(-1 * price);
        SoundManager.instance.Play("btn-sure"); 
        setblank();
        Debug.Log("购买道具");

    }

    private IEnumerator ShopBuy(ShopThing thing, ShopCode state, int Num)
    {
        WWWForm form = new WWWForm();
        Business b = new Business();
        Debug.LogError("ShopBuy");
        b.ControlCode = state;
        b.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        b.user = CrossScene.AllInfo.OnlyCode;
        b.goodID = new List<string>();
        // goodID is the page number followed by the slot index.
        b.goodID.Add(thing.Page + "");
        b.goodID.Add(Num + "");

        Request request = new Request();
        request.bys = DataZip.Serialize(b);
        form.AddField("BUSINESS", JsonUtility.ToJson(request));

        WWW w = new WWW(UploadData.Server, form);
        yield return w;
        Response response = new Response();
        if (CrossScene.IsPhone)
        {
            ReYunGame.Instance.Game_SetEconomy(thing.Kind.ToString(), 1, thing.Price);
        }

        // Uses the shopthing field rather than the thing parameter; it still holds the bought item
        // unless setcontent ran for this slot while the request was pending.
        additem(shopthing.Kind.ToString());

    }
    private void setweapon(string hero,string name)
    {
        if (golist.Count != 0)
        {
            for (int i = 0; i < golist.Count; i++)
            {
                golist[i].SetActive(false);
                golist.Clear();
            }
        }
        // Weapon models come from the pool under "Hero/<hero>/Weapon" by weapon name. Each is
        // parented to the holder's child named after the hero and reset to an identity pose.
        golist.Add(Pool.GetGameObject("Hero/" + hero + "/Weapon", name, Vector3.one, Quaternion.identity));
        golist[0].transform.parent = weaponobject.transform.Find(hero).transform;
        golist[0].transform.localScale = Vector3.one;
        golist[0].transform.localPosition = new Vector3(0, 0, 0);
        golist[0].transform.localRotation = Quaternion.Euler(0, 0, 0);
    }

    /// <summary>
    /// Adds the item named by the kind string to the shared player data, taking details from the
    /// shopthing and weapon fields. Titles go to the front of the title list, which is created if
    /// null. Weapons are added by key with Dictionary.Add, which throws if the hero already has
    /// that key. Skins append the skin name to the hero's list, and heroes are unlocked. Other
    /// kinds change nothing.
    /// </summary>
    public void additem(string kind)
    {
        Dictionary<string, RoleInfo> roles = CrossScene.AllInfo.PlayerOwn.playerown;
        if (kind == PropKind.TITLE.ToString())
        {
            if(CrossScene.AllInfo.titleSet.titleset == null)
            {
                CrossScene.AllInfo.titleSet.titleset = new List<string>();
            }
            CrossScene.AllInfo.titleSet.titleset.Insert(0, shopthing.ID);
        }
        else if (kind == PropKind.WEAPON.ToString())
        {
            RoleInfo roleinfo = roles[weapon.Hero.ToString()];
            Dictionary<string, Weapon> weaponinfo = roleinfo.WeaponInfo;
            weaponinfo.Add(weapon.Key + "", weapon);
            roleinfo.WeaponInfo = weaponinfo;
            roles[weapon.Hero.ToString()] = roleinfo;
            CrossScene.AllInfo.PlayerOwn.playerown = roles;
        }
        else if (kind == PropKind.SKIN.ToString())
        {
            RoleInfo roleinfo = roles[shopthing.ID.Split('_')[1]];
            List<string> skinInfo = roleinfo.SkinInfo;
            skinInfo.Add(shopthing.ID.Split('_')[2]);
            roleinfo.SkinInfo = skinInfo;
            roles[shopthing.ID.Split('_')[1]] = roleinfo;
        }
        else if (kind == PropKind.HERO.ToString())
        {
            RoleInfo roleinfo = roles[shopthing.ID];
            Debug.Log(roleinfo);
            roleinfo.isLock = false;
            roles[shopthing.ID] = roleinfo;
        }
        
    }
}
