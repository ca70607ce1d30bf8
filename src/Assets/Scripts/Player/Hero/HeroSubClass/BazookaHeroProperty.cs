/*
 * Sets the Bazooka stats: path "Hero/Bazooka", aim speed 20, Z angle offset 10 within 0 to 20, one
 * preload. Auto-aim lowers the value by 10, so 35 becomes 25.
 */
using UnityEngine;
/// <summary>
/// 角色属性
/// </summary>

public class BazookaHeroProperty : Hero
{
    public BazookaHeroProperty()
    {
        heroType = HeroType.Bazooka;

        url = "Hero/" + heroType;

        firePoint = new Vector3(0, -0.1f, 0);

        aimSpeed = 20;

        offectAngleZ = 10;

        offectAngleMinZ = 0;

        offectAngleMaxZ = 20;

        preloadNum = 1;
    }
    public override float GetAutoAimValue(ShootBehaviour sb, float aimValue)
    {
        return aimValue - 10;
    }
}
