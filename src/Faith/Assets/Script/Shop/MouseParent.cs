/*
 * Fills and shows a hover tooltip for shop items, shop boxes and mission rewards. Awake finds the
 * "Info" panel next to this object's parent, hides it with zero scale, and caches its three star
 * images and four info slots. setcontent branches on a kind string and fills those slots from shop
 * data, from language-table text, or from the inspector lists below. showinfo and hideinfo then
 * toggle the panel by scale; showinfo only scales and positions it, so content comes from the last
 * setcontent call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MouseParent : MonoBehaviour
{

    private GameObject info;//信息栏
    private GridLayoutGroup stargrid;//星星集合
    private GridLayoutGroup infogrid;//信息集合
    private List<Image> starlist;
    private List<Image> infolist;
    /// <summary>
    /// For "Background": index 0 is the rank, index 1 the star count and index 2 the quality, all
    /// parsed as integers.
    /// </summary>
    public List<string> message;

    /// <summary>
    /// Entries take the form name_level, for example "Fire_2"; multimagic uses the same form.
    /// </summary>
    public List<string> magic;
    /// <summary>
    /// For "Multiground": index 0 is the star count and index 1 the quality.
    /// </summary>
    public List<string> multimessage;
    public List<string> multimagic;

    private Define.ShopThing shopthing;
    #region Mono
    void Awake()
    {
        // Found through the grandparent, so this object must sit two levels below the parent of
        // the Info panel.
        info = transform.parent.parent.Find("Info").gameObject;
        // Hidden by scale rather than deactivation; showinfo and hideinfo switch the same scale.
        info.transform.localScale = Vector3.zero;
        stargrid = info.transform.Find("StarGrid").GetComponent<GridLayoutGroup>();
        infogrid = info.transform.Find("InfoGrid").GetComponent<GridLayoutGroup>();
        starlist = new List<Image>();
        infolist = new List<Image>();
        init();
    }
    #endregion
    #region Command

    private void init()
    {
        // Image0 to Image2 fill starlist in order, and Special0 to Special3 fill infolist; slot 3
        // is the level and attack row.
        for (int i = 0; i < 3; i++)
        {
            starlist.Add(info.transform.Find("StarGrid/Image" + i).GetComponent<Image>());
        }
        for (int i = 0; i < 4; i++)
        {
            infolist.Add(info.transform.Find("InfoGrid/Special" + i).GetComponent<Image>());
        }
    }
    /// <summary>
    /// Kinds are compared as exact strings, and an unknown kind changes nothing. num is read only
    /// for "Shopitem" and "ShopBox".
    /// </summary>
    public void setcontent(string kind, int num)
    {

        if (kind == "Shopitem")
        {
            setiteminfo(num);
        }
        else if (kind == "ShopBox")
        {
            stargrid.transform.localScale = Vector3.zero;
            infogrid.transform.localScale = Vector3.one;
            infolist[0].gameObject.SetActive(true);
            infolist[1].gameObject.SetActive(true);
            for (int i = 2; i < 4; i++)
            {
                infolist[i].gameObject.SetActive(false);
            }
            setboxinfo(num);
        }
        else if (kind == "Background")
        {
            // Unlike the other branches, this one leaves the star and info grid scales as an
            // earlier call set them. int.Parse throws on non-numeric text or a list shorter than
            // three.
            setmissionreward(int.Parse(message[1]), int.Parse(message[2]), magic);
            infolist[3].gameObject.SetActive(true);
            // A rank above zero goes through CrossScene.inttoroma; zero or below shows "??".
            if (int.Parse(message[0]) > 0)
            {
                infolist[3].transform.Find("LevelText").GetComponent<Text>().text = CrossScene.inttoroma(int.Parse(message[0])) + Multilingual.GetLanguage("Rank_Text");
            }
            else
            {
                infolist[3].transform.Find("LevelText").GetComponent<Text>().text = "??" + Multilingual.GetLanguage("Rank_Text");
            }
            infolist[3].transform.Find("AtcText").GetComponent<Text>().text = Multilingual.GetLanguage("Weapon_Attack") + " ???";
        }
        else if (kind == "Multiground")
        {
            setmissionreward(int.Parse(multimessage[0]), int.Parse(multimessage[1]), multimagic);
            infolist[3].gameObject.SetActive(true);
            infolist[3].transform.Find("LevelText").GetComponent<Text>().text = "??" + Multilingual.GetLanguage("Rank_Text");
            infolist[3].transform.Find("AtcText").GetComponent<Text>().text = Multilingual.GetLanguage("Weapon_Attack") + " ???";
        }
    }
    public void showinfo()
    {
        info.transform.localScale = Vector3.one;
        info.transform.position = this.transform.position;
        // First snaps to this object's world position, then shifts -600 on local z.
        info.transform.localPosition += new Vector3(0, 0, -600);
        Debug.Log("showinfo");
    }
    public void hideinfo()
    {
        info.transform.localScale = Vector3.zero;
        // Only slots 0 to 2 go back to white, because only those get tinted green by the magic
        // lines.
        for (int i = 0; i < 3; i++)
        {
            infolist[i].transform.Find("Text2").GetComponent<Text>().color = Color.white;
        }
    }
    private void setboxinfo(int num)
    {
        Text main = infolist[0].transform.Find("Text2").GetComponent<Text>();
        string read = Multilingual.GetLanguage("Shop_Box" + num + "_Info");
        // The localized text holds two parts split by '&', each with three pieces split by '|'.
        // For example, "A|B|C&D|E|F" gives slot 0 "A<color=#00B0F0FF>B</color>C" and slot 1 the
        // same from D, E and F. Fewer pieces throw IndexOutOfRangeException.
        string[] info = read.Split(new char[1] { '&' });
        main.text = info[0].Split(new char[1] { '|' })[0] + "<color=#00B0F0FF>" + info[0].Split(new char[1] { '|' })[1] + "</color>" + info[0].Split(new char[1] { '|' })[2];
        infolist[1].transform.Find("Text2").GetComponent<Text>().text = info[1].Split(new char[1] { '|' })[0] + "<color=#00B0F0FF>" + info[1].Split(new char[1] { '|' })[1] + "</color>" + info[1].Split(new char[1] { '|' })[2];
    }
    private void setiteminfo(int num)
    {
        // The shop page is keyed by Define.Page.SHOP as a string. A null entry returns early and
        // leaves the panel as it was.
        shopthing = CrossScene.AllInfo.Shoplist.pages[Define.Page.SHOP + ""].page[num];

        if (shopthing == null)
        {
            return;
        }
        if (shopthing.Kind == Define.PropKind.WEAPON)
        {
            Define.Weapon weapon = Define.DataZip.DeSerialize<Define.Weapon>(shopthing.Value);

            stargrid.transform.localScale = Vector3.one;
            infogrid.transform.localScale = Vector3.one;
            var lv = (int)weapon.Level().x;
            // Each linear of the first feature takes its value from the "WeaponProperty_&Data"
            // table, keyed by the feature name and Hero_Name.
            for (int i = 0; i < weapon.Featrues[0].Linears.Count; i++)
            {
                weapon.Featrues[0].Linears[i].SetValueFromTable("WeaponProperty_&Data", weapon.Featrues[0].Name, weapon.Hero.ToString() + "_" + weapon.Name);
            }
            int tmp = weapon.Attack;
            // Slots 0 to 2 are hidden first, then the magic loop shows one slot per MagicProperty
            // entry in order.
            for (int i = 0; i < 3; i++)
            {
                infolist[i].gameObject.SetActive(false);
            }
            infolist[3].gameObject.SetActive(true);
            infolist[3].transform.Find("LevelText").GetComponent<Text>().text = CrossScene.inttoroma(weapon.Rank) + Multilingual.GetLanguage("Rank_Text");
            infolist[3].transform.Find("AtcText").GetComponent<Text>().text = Multilingual.GetLanguage("Weapon_Attack") + tmp;
            if (weapon.MagicProperty != null)
            {
                for (int i = 0; i < weapon.MagicProperty.Count; i++)
                {
                    // For example, "Fire_2" shows the localized "Wp_Magic_Fire", a space, then
                    // inttoroma(2).
                    var magic = weapon.MagicProperty[i].Split(new char[1] { '_' });
                    infolist[i].gameObject.SetActive(true);
                    infolist[i].transform.Find("Text2").GetComponent<Text>().color = Color.green;
                    infolist[i].transform.Find("Text2").GetComponent<Text>().text = Multilingual.GetLanguage("Wp_Magic_" + magic[0]) + " " + CrossScene.inttoroma(int.Parse(magic[1]));
                }
            }
           
            setstar(weapon.Star, weapon.Quality);
        }
        else if (shopthing.Kind == Define.PropKind.SKIN)
        {

            stargrid.transform.localScale = Vector3.zero;
            infogrid.transform.localScale = Vector3.one;
            for (int i = 1; i < 4; i++)
            {
                infolist[i].gameObject.SetActive(false);
            }
            infolist[0].gameObject.SetActive(true);
            Text main = infolist[0].transform.Find("Text2").GetComponent<Text>();
            main.text = Multilingual.GetLanguage(shopthing.ID.ToString() + "_name");
        }
        else if (shopthing.Kind == Define.PropKind.TITLE)
        {

            stargrid.transform.localScale = Vector3.zero;
            infogrid.transform.localScale = Vector3.zero;
        }
        else if (shopthing.Kind == Define.PropKind.TOWER)
        {
            stargrid.transform.localScale = Vector3.zero;
            infogrid.transform.localScale = Vector3.zero;
        }

    }
    /// <summary>
    /// Quality 1 to 6 picks the tint. Any other value keeps new Color(), which is zero in every
    /// channel.
    /// </summary>
    private void setstar(int num, int quality)
    {
        Color color = new Color();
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
                color = new Color32((byte)233, (byte)66, (byte)233, (byte)255);
                break;
            case 5:
                color = new Color32((byte)255, (byte)120, (byte)0, (byte)255);
                break;
            case 6:
                color = Color.red;
                break;
        }
        // All three stars are tinted, but only the first num stay active. For example, with num 2,
        // Image0 and Image1 show and Image2 hides. A num of 3 or more shows all three.
        for (int i = 0; i < 3; i++)
        {
            starlist[i].color = color;
        }
        for (int i = num; i < 3; i++)
        {
            starlist[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < num; i++)
        {
            starlist[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sets stars from stras and quality, then lists the magics in the same name_level form the
    /// weapon branch uses.
    /// </summary>
    private void setmissionreward(int stras, int quality, List<string> magics)
    {
        setstar(stras, quality);
        // With a null list, slots 0 to 2 keep whatever an earlier call left in them.
        if (magics != null)
        {
            for (int i = 0; i < magics.Count; i++)
            {
                var magic = magics[i].Split('_');
                infolist[i].gameObject.SetActive(true);
                infolist[i].transform.Find("Text2").GetComponent<Text>().color = Color.green;
                infolist[i].transform.Find("Text2").GetComponent<Text>().text = Multilingual.GetLanguage("Wp_Magic_" + magic[0]) + " " + CrossScene.inttoroma(int.Parse(magic[1]));
            }
            // Hides the slots between the last magic and slot 2. For example, one magic leaves
            // slots 1 and 2 hidden.
            for (int i = magics.Count; i < 3; i++)
            {
                infolist[i].gameObject.SetActive(false);
            }
        }
    }
    #endregion
}
