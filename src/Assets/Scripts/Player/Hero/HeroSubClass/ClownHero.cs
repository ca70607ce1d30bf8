/*
 * Supplies the Clown hero's objects. The property object is created once and cached in hero, while
 * each bullet or character request builds a new instance. Unlike most heroes here, its aimAction
 * is NoAction.
 */
using UnityEngine;
/// <summary>
/// 小丑
/// </summary>

public class ClownHero : IHeroType
{

    public ClownHero(string heroSkin, string bulletSkin, string sceneName) : base(heroSkin, bulletSkin, sceneName)
    {
        aimAction = AimAction.NoAction;
    }

    public override Hero GetHero()
    {
        if (hero == null)
        {
            hero = new ClownHeroProperty();
        }
        return hero;
    }

    public override IBulletType GetBulletProperty()
    {
        return new ClownBulletType(bulletSkin, sceneName);
    }

    public override HeroCharacter GetHeroCharacter(ShootBehaviour sb)
    {
        return new ClownCharacter(sb);
    }
    public override HeroSkin GetHeroSkin(ShootBehaviour sb)
    {
        return HeroSkinManager.Instance.GetClownSkin(heroSkin, sb);
    }
}
