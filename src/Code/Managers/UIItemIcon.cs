/*
 * Holds an item icon's image, its level badge image and its level text, each found by child path
 * when Start runs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIItemIcon : MonoBehaviour
{

    public Image Icon;
    public Image level;
    public Text levelText;

    public void Start()
    {
        Icon = transform.Find("Icon").GetComponent<Image>();
        level = transform.Find("Icon/Level").GetComponent<Image>();
        levelText = transform.Find("Level").GetComponent<Text>();
    }

    public void Init()
    {
    }
}
