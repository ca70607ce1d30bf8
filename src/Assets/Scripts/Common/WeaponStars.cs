/*
 * Shows a weapon's star count as quality-tinted child Images, and optionally its rank and level
 * text; SetStarShow relies on the images and text that Awake caches.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 武器展示展期
/// </summary>
public class WeaponStars : MonoBehaviour
{

    private GridLayoutGroup gridGroup;
    private Image[] stars;
    private Text level;

    void Awake()
    {
        // Every active Image on this object or its children counts as a star, in hierarchy order.
        stars = GetComponentsInChildren<Image>();
        level = transform.Find("Text").GetComponent<Text>();
        level.text = string.Empty;
    }

    public void SetChildAlignment(TextAnchor textAnchor)
    {
        if (!gridGroup)
        {
            gridGroup = transform.Find("Stars").GetComponent<GridLayoutGroup>();
        }
        gridGroup.childAlignment = textAnchor;
    }

    public void SetStarShow(Define.Weapon weapon, bool isShowLevel)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            // With Star 3 and five images, the first three show and the last two hide.
            if (i < weapon.Star)
            {
                stars[i].gameObject.SetActive(true);
                stars[i].color = Define.Weapon.GetStarColorFromQuality(weapon.Quality);
            }
            else
            {
                stars[i].gameObject.SetActive(false);
            }
        }
        // Otherwise the text keeps its last value, which is empty after Awake.
        if (isShowLevel)
        {
            level.text = CrossScene.inttoroma(weapon.Rank) + Multilingual.GetLanguage("Rank_Text") + " LV"+ weapon.Level().x ;
        }
    }
}
