/*
 * Supplies the Sniper hero's objects, with aimAction set to HaveAction. The property object is
 * cached in hero after first creation. Bullet and character objects are built per call, and the
 * skin comes from HeroSkinManager by heroSkin.
 */
using UnityEngine;
/// <summary>
/// 狙击手
/// </summary>

public class SniperHero : IHeroType
{
    public SniperHero(string heroSkin, string bulletSkin, string sceneName) : base(heroSkin, bulletSkin, sceneName)
    {
        aimAction = AimAction.HaveAction;
    }
    public override Hero GetHero()
    {
        if (hero == null)
        {
            hero = new SniperHeroProperty();
        }
        return hero;
    }

    public override IBulletType GetBulletProperty()
    {
        return new SniperBulletType(bulletSkin, sceneName);
    }

    public override HeroCharacter GetHeroCharacter(ShootBehaviour sb)
    {
        return new SniperCharacter(sb);
    }
    public override HeroSkin GetHeroSkin(ShootBehaviour sb)
    {
        return HeroSkinManager.Instance.GetSniperSkin(heroSkin, sb);
    }
}
