/*
 * Sets the Blackman stats: path "Hero/Blackman", aim speed 20, one preload, fire point 0.1 down.
 */
using UnityEngine;
/// <summary>
/// 角色属性
/// </summary>

public class BlackmanHeroProperty : Hero
{
    public BlackmanHeroProperty()
    {
        heroType = HeroType.Blackman;
        url = "Hero/" + heroType;
        aimSpeed = 20;
        preloadNum = 1;
        firePoint = new Vector3(0, -0.1f, 0);
    }
}
