/*
 * Sets the Sniper stats: path "Hero/Sniper", aim speed 20, Z offset 0 within -7 to 7, one preload.
 * It also derives two charge thresholds from the player data.
 */
using UnityEngine;
/// <summary>
/// 角色属性
/// </summary>

public class SniperHeroProperty : Hero
{
    public SniperHeroProperty()
    {
        heroType = HeroType.Sniper;

        url = "Hero/" + heroType;

        firePoint = new Vector3(0, -0.1f, 0);

        aimSpeed = 20;

        offectAngleZ = 0;

        offectAngleMinZ = -7;

        offectAngleMaxZ = 7;

        preloadNum = 1;
    }
    public override void SetHero(PlayerProperty pp)
    {
        bulletCapacity = pp.BulletCapacity;
        reloadTime = pp.ReloadTime;
        hp = pp.Hp;
        storageTime = new float[2];
        // The two thresholds are half the maximum aim-line time and that time minus 0.1. For
        // example, 2.0 gives 1.0 and 1.9.
        storageTime[0] = pp.AimLineMaxAsTime / 2;
        storageTime[1] = pp.AimLineMaxAsTime - 0.1f;
        exChangeCD = 6;
    }
}
