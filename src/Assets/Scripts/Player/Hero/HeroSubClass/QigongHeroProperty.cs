/*
 * Sets the Qigong stats: path "Hero/Qigong", aim speed 20, two preloads, fire point (-0.05, 0, 0).
 */
using UnityEngine;
/// <summary>
/// 角色属性
/// </summary>

public class QigongHeroProperty : Hero
{
    public QigongHeroProperty()
    {
        heroType = HeroType.Qigong;

        url = "Hero/" + heroType;

        aimSpeed = 20;

        preloadNum = 2;

        firePoint = new Vector3(-0.05f, 0, 0);
    }

}
