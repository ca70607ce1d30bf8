/*
 * Sets the Ninjia stats: path "Hero/Ninjia", fire point (-0.05, -0.01, 0), aim speed 20, Z offset
 * 0 within -7 to 7, three preloads.
 */
using UnityEngine;
/// <summary>
/// 角色属性
/// </summary>

public class NinjiaHeroProperty : Hero
{
    public NinjiaHeroProperty()
    {
        heroType = HeroType.Ninjia;

        url = "Hero/" + heroType;

        firePoint = new Vector3(-0.05f, -0.01f, 0);

        aimSpeed = 20;

        offectAngleZ = 0;

        offectAngleMinZ = -7;

        offectAngleMaxZ = 7;

        preloadNum = 3;
    }
}
