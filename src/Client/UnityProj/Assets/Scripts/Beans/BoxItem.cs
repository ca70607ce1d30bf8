/*
 * Shows the items from an opened box or a shop purchase one at a time on a UI card. Awake calls
 * init, which caches the child widgets by fixed paths and hides every type-specific visual.
 * showfirst or showshopfirst then loads the item list and shows the first item. Each click on the
 * card calls shownext, which clears the previous display and shows the next item; once the list is
 * used up it hides the card and hands control back to the parent BoxOpenPanel. Update plays a
 * 1.5-second reveal animation driven by time, which showitem resets.
 */
using Define;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoxItem : MonoBehaviour
{
    private Button btn;
    private Button skip;
    private Text kind;
    private Text info;
    private Text leveltext;
    private Text count;
    private Text atktext;

    private GridLayoutGroup infogrid;
    private Text magicinfo_0;
    private Text magicinfo_1;
    private Text magicinfo_2;
    private List<Text> magiclist;
    private GameObject background;

    private GridLayoutGroup stargrid;
    private Image star0;
    private Image star1;
    private Image star2;
    private Image backimage;
    private Image tower;
    private Image coin;
    private Image prop;
    private GameObject model;
    private GameObject weapon;
    private Text titletext;

    /// <summary>
    /// One slot holding the 3D hero avatar or weapon object currently on display, so shownext and
    /// skipall can deactivate it before moving on.
    /// </summary>
    public GameObject[] golist; 
    /// <summary>
    /// Count of items already shown, which is also the index of the next item to show. It is reset
    /// to 0 once the sequence finishes.
    /// </summary>
    public int number;
    /// <summary>
    /// Selects which BoxOpenPanel result method runs at the end: the shop result gets the list
    /// passed in, the box result takes none.
    /// </summary>
    public bool ifshop;

    private BoxOpenPanel boxopenpanel;
    private int boxnum;
    private List<NewBean.Prop> boxProp = new List<NewBean.Prop>();

    private Color oldcolor;

    /// <summary>
    /// Countdown in seconds for the reveal animation. Update does nothing once it drops below zero.
    /// </summary>
    private float time;

    private void Awake()
    {
        init();
    }
    private void Update()
    {
        if(time<0)
        {
            return;
        }
        else
        {
            time -= Time.deltaTime;
            // Bands of the countdown: from 1.5 to 1.35 the info text is hidden and the background
            // grows; from 1.35 to 1 it shrinks back; below 1 everything sits at normal scale.
            if (time>=1.35&& time<=1.5)
            {
                info.transform.localScale = Vector3.zero;
                backimage.transform.localScale = Vector3.one;
                // Grows from 1.0 at time 1.5 to 1.3 at time 1.35, since (1.5 - 1.35) * 2 = 0.3.
                background.transform.localScale=Vector3.one+(Vector3.one)* (1.5f - time)*2;
            }
            else if(time >= 1f && time < 1.35)
            {
                info.transform.localScale = Vector3.one;
                // Scale equals 1 + (time - 1), so it goes from 1.35 down to 1.0 over the last 0.35
                // seconds of the band.
                background.transform.localScale = Vector3.one + (Vector3.one) * (time-1f);
            }
            else if(time<1f)
            {
                info.transform.localScale = Vector3.one;
                background.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Every Find path must exist under this card, otherwise the following GetComponent call
    /// throws. The parent object must also carry a BoxOpenPanel.
    /// </summary>
    private void init()
    {
        btn = transform.GetComponent<Button>();
        btn.onClick.AddListener(shownext);
        skip = transform.Find("ShowAll").GetComponent<Button>();
        skip.onClick.AddListener(skipall);
        skip.transform.Find("Text").GetComponent<Text>().text= Multilingual.GetLanguage("Box_skip");
        count = transform.Find("Count/Text").GetComponent<Text>();
        kind = transform.Find("Kind/Text").GetComponent<Text>();
        info = transform.Find("Info/Text").GetComponent<Text>();
        leveltext = transform.Find("Info/LevelText").GetComponent<Text>();
        atktext= transform.Find("Info/AtcText").GetComponent<Text>();

        leveltext.text = string.Empty;
        atktext.text = string.Empty;

        magiclist = new List<Text>();
        // GetComponentInChildren also checks the Info object itself, so this takes the first
        // GridLayoutGroup at or under Info.
        infogrid = info.transform.parent.GetComponentInChildren<GridLayoutGroup>();
        magicinfo_0 = infogrid.transform.Find("Text0").GetComponent<Text>();
        magiclist.Add(magicinfo_0);
        magicinfo_1 = infogrid.transform.Find("Text1").GetComponent<Text>();
        magiclist.Add(magicinfo_1);
        magicinfo_2 = infogrid.transform.Find("Text2").GetComponent<Text>();
        magiclist.Add(magicinfo_2);
        // There are exactly three magic-property slots. setmagicinfo writes into these same three.
        for (int i = 0; i < 3; i++)
        {
            magiclist[i].color = Color.green;
        }
        background = transform.Find("Background").gameObject;
        backimage = transform.Find("Backgroundimage").GetComponent<Image>();
        coin = transform.Find("Background/Coin").GetComponent<Image>();
        prop= transform.Find("Background/Prop").GetComponent<Image>();
        tower = transform.Find("Background/Tower").GetComponent<Image>();
        titletext= transform.Find("Background/Text").GetComponent<Text>();
        model = transform.Find("Background/Model").gameObject;
        weapon = transform.Find("Background/Weapon").gameObject;

        stargrid= transform.Find("Background/Model/StarGrid").GetComponent<GridLayoutGroup>();
        star0 = transform.Find("Background/Model/StarGrid/Image0").GetComponent<Image>();
        star1 = transform.Find("Background/Model/StarGrid/Image1").GetComponent<Image>();
        star2 = transform.Find("Background/Model/StarGrid/Image2").GetComponent<Image>();
        // Type-specific visuals are hidden by zero scale rather than deactivation; showitem scales
        // only the one matching the current item back to one.
        titletext.transform.localScale = Vector3.zero;
        coin.transform.localScale = Vector3.zero;
        prop.transform.localScale = Vector3.zero;
        model.transform.localScale = Vector3.zero;
        infogrid.transform.localScale = Vector3.zero;
        stargrid.transform.localScale = Vector3.zero;
        tower.transform.localScale = Vector3.zero;
        boxopenpanel = transform.parent.GetComponent<BoxOpenPanel>();
        // A single slot, because only one 3D object is shown at a time.
        golist = new GameObject[1];
    }

    public void showfirst(int boxnumber)
    {
        boxnum = boxnumber;
        // Uses the panel's own list rather than a copy. The list must hold at least one item,
        // because showitem reads index 0 straight away.
        boxProp = boxopenpanel.boxProp;
        showitem(0);
        number = 1;
        ifshop = false;
        // With five items this shows "1/5".
        count.text = number + "/" + boxProp.Count;
    }
    public void showshopfirst(int num,List<NewBean.Prop> list)
    {
        // Keeps the caller's list, which is passed back to showshopresult when the sequence ends.
        boxProp = list;
        showitem(0);
        number = 1;
        ifshop = true;
        count.text = number + "/" + boxProp.Count;
    }

    /// <summary>
    /// Resets the card to a blank state before the next item is drawn: every visual is scaled to
    /// zero and the level, attack and magic texts are emptied.
    /// </summary>
    void shownext()
    {
        titletext.transform.localScale = Vector3.zero;
        coin.transform.localScale = Vector3.zero;
        prop.transform.localScale = Vector3.zero;
        model.transform.localScale = Vector3.zero;
        stargrid.transform.localScale = Vector3.zero;
        tower.transform.localScale = Vector3.zero;
        infogrid.transform.localScale = Vector3.zero;

        leveltext.text =string.Empty;
        atktext.text = string.Empty;
        for (int i = 0; i < 3; i++)
        {
            magiclist[i].text = string.Empty;
        }
        // Hides the avatar or weapon left by the previous item, so two models never show at once.
        if (golist[0] != null)
        {
            golist[0].SetActive(false);
            golist[0] = null;
        }
        // Trace with three items: showfirst leaves number at 1. The first click shows index 1 and
        // reads "2/3", the second shows index 2 and reads "3/3". The third click finds 3 > 2 and
        // ends the sequence.
        if (number <= boxProp.Count-1)
        {
            time = 1.5f;
            Debug.Log(number);
            showitem(number);
            number++;
            
            count.text = number + "/" + boxProp.Count;
        }
        else
        {
            // Zero scale hides the whole card. number returns to 0 for the next use.
            transform.localScale = Vector3.zero;
            number = 0;
            if(ifshop)
            {
                boxopenpanel.showshopresult(boxProp);
            }
            else
            {
                boxopenpanel.showboxresult();
            }
        }
    }
    /// <summary>
    /// Draws one item by type: it sets the kind label and info text, scales up the matching visual
    /// and plays a sound. It then restarts the reveal animation and spawns the opening effect.
    /// </summary>
    void showitem(int propnumber)
    {
        infogrid.transform.localScale = Vector3.zero;
        Debug.LogError(propnumber);
        // Kind is turned into its name and parsed as a PropType, so that name must match a
        // PropType member exactly, or Enum.Parse throws.
        PropType TYPE = (PropType)System.Enum.Parse(typeof(PropType), boxProp[propnumber].Kind.ToString());
        Debug.Log(TYPE);
        switch (TYPE)
        {
            case PropType.GOLDCOIN:
                coin.transform.localScale = Vector3.one;
                info.text = boxProp[propnumber].Num.ToString();
                kind.text = Multilingual.GetLanguage("Boxitem_coin");
                SoundManager.instance.Play("boxOpen_goldGet");
                break;
            case PropType.WEAPON:
                Define.Weapon weapon = boxProp[propnumber].Value;
                Debug.Log(boxProp[propnumber].Value);
                Debug.Log(Define.Json.GetJson(weapon));
                int level = (int)weapon.Level().x;
                // Fills each linear value of the first feature from the "WeaponProperty_&Data"
                // table. The row key is the feature name plus "hero_name", and this runs before
                // Attack is read below.
                for (int i = 0; i < weapon.Featrues[0].Linears.Count; i++)
                {
                    Debug.Log(weapon.Name);
                    weapon.Featrues[0].Linears[i].SetValueFromTable("WeaponProperty_&Data", weapon.Featrues[0].Name, weapon.Hero + "_" + weapon.Name);
                }
                int atk = (weapon.Attack);
                // The rank goes through CrossScene.inttoroma, then the rank label, two spaces, the
                // attack label and the attack number.
                info.text = CrossScene.inttoroma(weapon.Rank) + Multilingual.GetLanguage("Rank_Text") + "  " + Multilingual.GetLanguage("Weapon_Attack")+" "+ atk;
                leveltext.text = string.Empty;
                atktext.text = string.Empty;
                Debug.Log(atk);
                // With no magic properties the info grid stays at the zero scale set at the top of
                // showitem, and the texts stay empty from shownext.
                if(weapon.MagicProperty != null)
                {
                    Debug.Log(weapon.MagicProperty.Count);
                    setmagicinfo(weapon);
                }
                setstar(weapon.Star, weapon.Quality);
                setweapon(weapon.Hero.ToString(), weapon.Name + string.Empty);
                kind.text = Multilingual.GetLanguage("Boxitem_weapon");
                SoundManager.instance.Play("boxOpen_itemGet");
                break;
            case PropType.SKIN:
                info.text = Multilingual.GetLanguage(boxProp[propnumber].ID + "_name");
                kind.text = Multilingual.GetLanguage("Boxitem_skin");
                SoundManager.instance.Play("boxOpen_itemGet");
                // Passes the kind name ("SKIN" here, "HERO" below), which sethero uses to choose
                // how to read the ID.
                sethero(boxProp[propnumber].Kind.ToString(), boxProp[propnumber].ID);
                break;
            case PropType.HERO:
                info.text = Multilingual.GetLanguage("RI_" + boxProp[propnumber].ID + "_Name");
                kind.text = Multilingual.GetLanguage("Boxitem_hero");
                SoundManager.instance.Play("boxOpen_itemGet");
                sethero(boxProp[propnumber].Kind.ToString(), boxProp[propnumber].ID);
                break;
            case PropType.TOWER:
                info.text = Multilingual.GetLanguage("Tower_Name_"+boxProp[propnumber].ID);
                kind.text = Multilingual.GetLanguage("Boxitem_tower");
                tower.transform.localScale = Vector3.one;
                // TowerManager supplies the sprite for the tower ID.
                tower.sprite = TowerManager.Instance.GetTowerSprite(boxProp[propnumber].ID);
                SoundManager.instance.Play("boxOpen_itemGet");
                break;
            // Energy reuses the prop icon and shows the amount in the info text.
            case PropType.ENERGY:
                info.text = string.Empty;
                kind.text = Multilingual.GetLanguage("Boxitem_energy");
                info.text = boxProp[propnumber].Num.ToString();
                prop.transform.localScale = Vector3.one;
                SoundManager.instance.Play("boxOpen_itemGet");
                break;
            case PropType.PROP:
                prop.transform.localScale = Vector3.one;
                info.text = string.Empty;
                kind.text = Multilingual.GetLanguage("Boxitem_prop");
                SoundManager.instance.Play("boxOpen_itemGet");
                break;
            case PropType.TITLE:
                SoundManager.instance.Play("boxOpen_itemGet");
                kind.text = Multilingual.GetLanguage("Boxitem_title");
                titletext.transform.localScale = Vector3.one;
                info.text = string.Empty;
                string titlename = boxProp[propnumber].ID;
                // Font size follows the title's length: 1 character gives 160, 2 or 4 give 100, 3
                // gives 80. Five characters give 80 and split the title after the second
                // character, so "ABCDE" becomes "AB" over "CDE". Any other length keeps whatever
                // size was set last.
                if (titlename.Length == 1)
                {
                    titletext.fontSize = 160;
                }
                else if (titlename.Length == 2||titlename.Length==4)
                {
                    titletext.fontSize = 100;
                }
                else if (titlename.Length == 3)
                {
                    titletext.fontSize = 80;
                }
                else if(titlename.Length==5)
                {
                    titletext.fontSize = 80;
                    titlename = titlename.Insert(2, "\n");
                }
                titletext.text = titlename;
                break;
            // An unknown type shows nothing new, but the animation and effect below still run.
            default:
                Debug.LogError("未能识别的战利品类型" + TYPE);
                break;
        }
        // Matches the 1.5-second effect lifetime below, so the card animation and the particle
        // effect end together.
        time = 1.5f;
        Effect eff_0 = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Open_Item_eff", Vector3.zero, Quaternion.identity);
        eff_0.Play(transform.parent, 1.5f);
        eff_0.transform.localScale = Vector3.one;
        // The effect is parented to this card's parent and placed 100 units above its origin.
        eff_0.transform.localPosition = new Vector3(0, 100, 0);
    }

    /// <summary>
    /// Loads the shared AvatarSystem target and parents it under model, so the target moves into
    /// this card.
    /// </summary>
    void sethero(string kind,string ID)
    {
        if(kind == "HERO")
        {
            string name = ID;
            // For a hero the ID is the hero name itself, loaded with "All" appended and the
            // "Default" skin.
            AvatarSystem.Instance.InitHeroAvatar(name, name + "All", "Default");
            AvatarSystem.Instance.Target.AddWeapon(name, "Default");
        }
        else if(kind=="SKIN")
        {
            // A skin ID is read as underscore-separated parts: part 1 is the hero and part 2 is
            // the skin, so "a_B_C" loads hero "B" with skin "C". IDs with fewer than three parts
            // throw here.
            string[] Parameter = ID.Split('_');
            AvatarSystem.Instance.InitHeroAvatar(Parameter[1], Parameter[1]+"All", Parameter[2]);
            AvatarSystem.Instance.Target.AddWeapon(Parameter[1], "Default");
        }
        // Any other kind string leaves the avatar as it was but still shows and repositions it.
        golist[0] = AvatarSystem.Instance.Target.gameObject;
        golist[0].SetActive(true);
        model.transform.localScale = Vector3.one;
        AvatarSystem.Instance.Target.transform.parent = model.transform;
        // Scale 140, a fixed offset and a 90-degree turn set the 3D model's size and pose inside
        // the UI.
        AvatarSystem.Instance.Target.transform.localScale = Vector3.one * 140;
        AvatarSystem.Instance.Target.transform.localPosition = new Vector3(0, -120, -300);
        AvatarSystem.Instance.Target.transform.localRotation = Quaternion.Euler(0, 90, 0);
    }

    void setweapon( string hero,string name)
    {
        // Takes the weapon from the pool under "Hero/{hero}/Weapon". It is parented under the
        // child of weapon named after the hero, so that child must exist.
        golist[0] = Pool.GetGameObject("Hero/" + hero + "/Weapon", name, Vector3.one, Quaternion.identity);
        // The star grid sits under Model, so Model must be at full scale for setstar's stars to
        // show.
        model.transform.localScale = Vector3.one;
        golist[0].transform.parent = weapon.transform.Find(hero).transform;
        golist[0].transform.localScale = Vector3.one;
        golist[0].transform.localPosition = new Vector3(0, 0, 0);
        golist[0].transform.localRotation = Quaternion.Euler(0, 0, 0);
    }

    /// <summary>
    /// Colours all three stars by quality and shows as many as num asks for.
    /// </summary>
    void setstar(int num,int quality)
    {
        stargrid.transform.localScale = Vector3.one;
        star0.gameObject.SetActive(true);
        star1.gameObject.SetActive(true);
        star2.gameObject.SetActive(true);
        Color color = new Color();
        // Qualities 1 to 6 map to white, green, blue, purple, orange and red. Any other value
        // keeps the default Color, which is fully transparent.
        switch (quality)
        {
            case 1:
                color = Color.white;
                break;
            case 2:
                color = Color.green;
                break;
            case 3:
                color = Color.blue;
                break;
            case 4:
                color = new Color32(223, 60, 223, 255);
                break;
            case 5:
                color = new Color32(255, 120, 0, 255);
                break;
            case 6:
                color = Color.red;
                break;
        }
        star0.color = color;
        star1.color = color;
        star2.color = color;
        // Only 1, 2 or 3 trims the stars. Any other num leaves all three visible from the lines
        // above.
        if (num == 1)
        {
            star0.gameObject.SetActive(true);
            star1.gameObject.SetActive(false);
            star2.gameObject.SetActive(false);
        }
        else if (num == 2)
        {
            star0.gameObject.SetActive(true);
            star1.gameObject.SetActive(true);
            star2.gameObject.SetActive(false);
        }
        else if (num == 3)
        {
            star0.gameObject.SetActive(true);
            star1.gameObject.SetActive(true);
            star2.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Each magic property is a string "name_level". It shows the localized "Wp_Magic_name" text
    /// followed by the level run through CrossScene.inttoroma. There can be at most three entries,
    /// since magiclist has three slots.
    /// </summary>
    void setmagicinfo(Weapon weapon)
    {
        infogrid.transform.localScale = Vector3.one;
        for (int i = 0; i < weapon.MagicProperty.Count; i++)
        {
            string[] result = weapon.MagicProperty[i].Split('_');
            magiclist[i].text = Multilingual.GetLanguage("Wp_Magic_" + result[0]) + CrossScene.inttoroma(int.Parse(result[1]));
        }
        // Clears the slots the weapon does not use, so with one property slots 1 and 2 are
        // emptied.
        for (int i = weapon.MagicProperty.Count; i < 3; i++)
        {
            magiclist[i].text = string.Empty;
        }
    }

    /// <summary>
    /// Ends the sequence at once from any item: it clears the visuals, hides the card and opens the
    /// same result view that shownext reaches after the last item.
    /// </summary>
    void skipall()
    {
        titletext.transform.localScale = Vector3.zero;
        coin.transform.localScale = Vector3.zero;
        prop.transform.localScale = Vector3.zero;
        model.transform.localScale = Vector3.zero;
        stargrid.transform.localScale = Vector3.zero;
        tower.transform.localScale = Vector3.zero;
        infogrid.transform.localScale = Vector3.zero;

        leveltext.text = string.Empty;
        atktext.text = string.Empty;

        transform.localScale = Vector3.zero;
        if (golist[0] != null)
        {
            golist[0].SetActive(false);
            golist[0] = null;
        }
        number = 0;
        if (ifshop)
        {
            boxopenpanel.showshopresult(boxProp);
        }
        else
        {
            boxopenpanel.showboxresult();
        }
    }
}
