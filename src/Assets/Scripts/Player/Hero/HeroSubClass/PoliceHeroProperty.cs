/*
 * Sets the Police stats: path "Hero/Police", aim speed 20, three preloads, fire point 0.1 down.
 */
using UnityEngine;
/// <summary>
/// 角色属性
/// </summary>

public class PoliceHeroProperty : Hero
{
    public PoliceHeroProperty()
    {
        heroType = HeroType.Police;
        url = "Hero/" + heroType;
        aimSpeed = 20;
        preloadNum = 3;
        firePoint = new Vector3(0, -0.1f, 0);
    }
}
