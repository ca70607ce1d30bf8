/*
 * Sets the Revolver hero's defaults, including a z-angle offset that starts at 0 and is bounded by
 * -7 and 7.
 */
using UnityEngine;
/// <summary>
/// 角色属性
/// </summary>

public class RevolverHeroProperty : Hero
{
    public RevolverHeroProperty()
    {
        heroType = HeroType.Revolver;

        url = "Hero/" + heroType;

        firePoint = new Vector3(0, -0.1f, 0);

        aimSpeed = 20;

        offectAngleZ = 0;

        offectAngleMinZ = -7;

        offectAngleMaxZ = 7;

        preloadNum = 3;
    }
}
