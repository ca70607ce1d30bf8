/*
 * Supplies the Police hero's objects, with aimAction set to HaveAction. It is the only hero here
 * that sets fireNum, to 3. The property object is cached after its first creation, while bullets
 * and characters are built per call.
 */
using UnityEngine;
/// <summary>
/// 警察
/// </summary>

public class PoliceHero : IHeroType
{
    public PoliceHero(string heroSkin, string bulletSkin, string sceneName) : base(heroSkin, bulletSkin, sceneName)
    {
        aimAction = AimAction.HaveAction;
        fireNum = 3;
    }

    public override Hero GetHero()
    {
        if (hero == null)
        {
            hero = new PoliceHeroProperty();
        }
        return hero;
    }

    public override IBulletType GetBulletProperty()
    {
        return new PoliceBulletType(bulletSkin, sceneName);
    }

    public override HeroCharacter GetHeroCharacter(ShootBehaviour sb)
    {
        return new PoliceCharacter(sb);
    }
    public override HeroSkin GetHeroSkin(ShootBehaviour sb)
    {
        return HeroSkinManager.Instance.GetPoliceSkin(heroSkin, sb);
    }
}
