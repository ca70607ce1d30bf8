// Missing from the first commit: the Bowman's settings, written like the other *HeroProperty classes.
using UnityEngine;
/// <summary>
/// 角色属性
/// </summary>

public class BowmanHeroProperty : Hero
{
    public BowmanHeroProperty()
    {
        heroType = HeroType.Bowman;

        url = "Hero/" + heroType;

        firePoint = new Vector3(0, -0.1f, 0);

        aimSpeed = 20;

        offectAngleZ = 0;

        offectAngleMinZ = -7;

        offectAngleMaxZ = 7;

        preloadNum = 2;
    }
}
