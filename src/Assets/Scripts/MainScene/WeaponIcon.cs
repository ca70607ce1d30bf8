/*
 * Declares a serializable weapon item record and an icon that finds its weapon image, level image
 * and level text.
 */
using UnityEngine;
using UnityEngine.UI;
using Define;

[System.Serializable]
public class WeaponItemInfo
{
    int exp;
    int maxExp;
    int level;
}
public class WeaponIcon:MonoBehaviour {
    public Image weapon;
    public Image level;
    public Text levelText;
    // Use this for initialization
    public void Start()
    {
        weapon = transform.Find("Weapon").GetComponent<Image>();
        // The level image sits under Weapon, while the level text is a direct child.
        level = transform.Find("Weapon/Level").GetComponent<Image>();
        levelText = transform.Find("Level").GetComponent<Text>();
    }

}
