/*
 * Shows one reward from a box. setcontent turns the kind string into a PropType, hides the icon
 * children by setting their scale to zero, then shows and fills only the ones that kind needs.
 * Child lookups happen once in Awake, so setcontent must run after Awake. Hero and skin rewards
 * take the model from AvatarSystem's current Target and move it under this item. Weapon rewards
 * take a model from Pool, place it under a Weapon child named by the hero part of the ID, and show
 * a row of stars. Visibility is switched by localScale rather than SetActive.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宝箱结果子项
/// </summary>
public class BoxresultItem : MonoBehaviour {
    private Image image;
    private Image image2;
    private Image imagetitle;
    private Image tower;
    private Text titlecontent;
    /// <summary>
    /// Model currently shown in this item, either from AvatarSystem or from Pool.
    /// </summary>
    private GameObject go;
    private GameObject weapon;
    private GridLayoutGroup stargrid;
    private Image star0;
    private Image star1;
    private Image star2;
    private Text text;
    /// <summary>
    /// Only its rgb is reused, with alpha 0, to make image invisible while its scale stays one.
    /// </summary>
    private Color oldcolor;

    private void Awake() {
        init();
    }

    private void init() {
        image = transform.Find("Image").GetComponent<Image>();
        image2 = transform.Find("Image2").GetComponent<Image>();
        imagetitle = transform.Find("ImageTitle").GetComponent<Image>();
        tower = transform.Find("Tower").GetComponent<Image>();
        titlecontent = imagetitle.transform.Find("content").GetComponent<Text>();
        text = transform.Find("Text").GetComponent<Text>();
        weapon = transform.Find("Weapon").gameObject;
        stargrid = transform.Find("Stargrid").GetComponent<GridLayoutGroup>();
        star0 = stargrid.transform.Find("Image0").GetComponent<Image>();
        star1 = stargrid.transform.Find("Image1").GetComponent<Image>();
        star2 = stargrid.transform.Find("Image2").GetComponent<Image>();
        // The star row stays hidden until a weapon reward calls setstar.
        stargrid.transform.localScale = Vector3.zero;
    }

    public void setcontent(string kind, string ID) {
        // Enum.Parse throws when kind is not a PropType name, and the match is case-sensitive. The
        // final else therefore only sees defined values that no branch handles.
        PropType type = (PropType)System.Enum.Parse(typeof(PropType), kind);
        // Each call starts with all four icon children hidden, so nothing from an earlier kind
        // stays visible.
        tower.transform.localScale = Vector3.zero;
        image.transform.localScale = new Vector3(0, 0, 0);
        image2.transform.localScale = new Vector3(0, 0, 0);
        imagetitle.transform.localScale = new Vector3(0, 0, 0);
        if (type == PropType.GOLDCOIN) {
            image.transform.localScale = Vector3.one;
            imagetitle.transform.localScale = Vector3.zero;
            // For gold coins, ID holds the amount and is shown as it is.
            text.text = ID;
        } else if (type == PropType.TOWER) {
            tower.transform.localScale = Vector3.one;
            image.transform.localScale = Vector3.zero;
            imagetitle.transform.localScale = Vector3.zero;
            tower.sprite = TowerManager.Instance.GetTowerSprite(ID);
            text.text = Multilingual.GetLanguage("Tower_Name_" + ID);
        } else if (type == PropType.TITLE) {
            image.transform.localScale = Vector3.zero;
            imagetitle.transform.localScale = Vector3.one;
            text.text = "称号";
            string st = ID;
            // Font size depends on title length: 1 character gives 100, 2 or 4 give 60, 3 gives
            // 40, and 5 gives 40 with a line break after the second character ("ABCDE" becomes
            // "AB\nCDE"). Any other length keeps the previous font size.
            if (st.Length == 1) {
                titlecontent.fontSize = 100;
            } else if (st.Length == 2 || st.Length == 4) {
                titlecontent.fontSize = 60;
            } else if (st.Length == 3) {
                titlecontent.fontSize = 40;
            } else if (st.Length == 5) {
                titlecontent.fontSize = 40;
                st = st.Insert(2, "\n");
            }
            titlecontent.text = st;
        } else if (type == PropType.HERO) {
            string hero = ID;
            imagetitle.transform.localScale = Vector3.zero;
            AvatarSystem.Instance.InitHeroAvatar(hero, hero + "All", "Default");
            AvatarSystem.Instance.Target.AddWeapon(hero, "Default");
            // The model is read from Target after the two AvatarSystem calls, so those calls must
            // come first.
            go = AvatarSystem.Instance.Target.gameObject;
            setgo();
            text.text = Multilingual.GetLanguage("RI_" + ID + "_Name");
        } else if (type == PropType.SKIN) {
            imagetitle.transform.localScale = Vector3.zero;
            // Expects at least three '_' parts: a[1] is the hero and a[2] the skin, so "X_H_S"
            // gives hero H with skin S. Fewer parts throw IndexOutOfRangeException.
            string[] a = ID.Split('_');
            AvatarSystem.Instance.InitHeroAvatar(a[1], a[1] + "All", a[2]);
            AvatarSystem.Instance.Target.AddWeapon((a[1]), "Default");
            text.text = Multilingual.GetLanguage(ID + "_name");
            go = AvatarSystem.Instance.Target.gameObject;
            setgo();
            text.text = Multilingual.GetLanguage(ID + "_name");
        } else if (type == PropType.WEAPON) {
            // Expects four '_' parts: a[0] is the hero folder and Weapon child name, a[1] the
            // prefab, a[2] the star count and a[3] the quality code passed to setstar.
            string[] a = ID.Split('_');
            imagetitle.transform.localScale = Vector3.one;
            Debug.Log(a[1]);
            go = Pool.GetGameObject("Hero/" + a[0] + "/Weapon", a[1], Vector3.one, Quaternion.identity);
            image.color = new Color(oldcolor.r, oldcolor.g, oldcolor.b, 0);
            image.transform.localScale = Vector3.one;
            // If Weapon has no child named a[0], Find returns null and this line throws.
            go.transform.parent = weapon.transform.Find(a[0]).transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localEulerAngles = Vector3.zero;
            Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
            foreach (var i in renderers) {
                i.gameObject.layer = LayerMask.NameToLayer("UI");
            }
            text.text = Multilingual.GetLanguage("Boxitem_weapon");
            titlecontent.text = string.Empty;
            setstar(a[2], a[3]);
        } else if (type == PropType.ENERGY) {
            image2.transform.localScale = Vector3.one;
            imagetitle.transform.localScale = Vector3.zero;
            text.text = ID;
        } else {
            Debug.LogError("不能识别的类型：" + kind);
        }
    }

    /// <summary>
    /// Moves go under this item at 100 times scale, 55 units down and turned 90 degrees around Y.
    /// The image slot is made transparent but keeps scale one.
    /// </summary>
    private void setgo() {
        image.color = new Color(oldcolor.r, oldcolor.g, oldcolor.b, 0);
        image.transform.localScale = Vector3.one;
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one * 100;
        go.transform.localPosition = new Vector3(0, -55, 0);
        go.transform.localRotation = Quaternion.Euler(0, 90, 0);
    }

    /// <summary>
    /// str picks how many stars are shown ("1" to "3"). Any other value leaves all three active
    /// from the steps above. A quality outside "1" to "6" leaves ca as new Color(), which is all
    /// zeros, so the stars are fully transparent.
    /// </summary>
    private void setstar(string str, string quality) {
        stargrid.transform.localScale = Vector3.one;
        star0.gameObject.SetActive(true);
        star1.gameObject.SetActive(true);
        star2.gameObject.SetActive(true);
        Color ca = new Color();
        switch (quality) {
            case "1":
                ca = Color.white;
                break;

            case "2":
                ca = Color.green;
                break;

            case "3":
                ca = Color.blue;
                break;

            case "4":
                ca = new Color32(0xdf, 0x42, 0xdf, 0xff);
                break;

            case "5":
                ca = new Color32(0xff, 0x78, 0x00, 0xff);
                break;

            case "6":
                ca = Color.red;
                break;

            default:
                break;
        }
        star0.color = ca;
        star1.color = ca;
        star2.color = ca;
        Debug.Log(str);
        if (str == "1") {
            star0.gameObject.SetActive(true);
            star1.gameObject.SetActive(false);
            star2.gameObject.SetActive(false);
        } else if (str == "2") {
            star0.gameObject.SetActive(true);
            star1.gameObject.SetActive(true);
            star2.gameObject.SetActive(false);
        } else if (str == "3") {
            star0.gameObject.SetActive(true);
            star1.gameObject.SetActive(true);
            star2.gameObject.SetActive(true);
        } else {
        }
    }//6 红色，5橙色，4紫色，3蓝色，2绿色，1白色,一星，二星，三星
}
