/*
 * Sets the Clown stats: path "Hero/Clown", aim speed 20, two preloads, fire point 0.1 down.
 */
using UnityEngine;
/// <summary>
/// 角色属性
/// </summary>

public class ClownHeroProperty : Hero
{
    public ClownHeroProperty()
    {
        heroType = HeroType.Clown;

        url = "Hero/" + heroType;

        aimSpeed = 20;

        preloadNum = 2;

        firePoint = new Vector3(0, -0.1f, 0);
    }
}
