/*
 * Supplies the Firemagic hero's objects, with aimAction set to HaveAction. The property object is
 * created once and cached in hero. Each bullet or character request builds a fresh instance, and
 * the skin comes from HeroSkinManager by heroSkin.
 */
using UnityEngine;
/// <summary>
/// 火法师
/// </summary>

public class FiremagicHero : IHeroType
{
    public FiremagicHero(string heroSkin, string bulletSkin, string sceneName) : base(heroSkin, bulletSkin, sceneName)
    {
        aimAction = AimAction.HaveAction;
    }

    public override Hero GetHero()
    {
        if (hero == null)
        {
            hero = new FiremagicHeroProperty();
        }
        return hero;
    }

    public override IBulletType GetBulletProperty()
    {
        return new FiremagicBulletType(bulletSkin, sceneName);
    }

    public override HeroCharacter GetHeroCharacter(ShootBehaviour sb)
    {
        return new FiremagicCharacter(sb);
    }
    public override HeroSkin GetHeroSkin(ShootBehaviour sb)
    {
        return HeroSkinManager.Instance.GetFireMagicSkin(heroSkin, sb);
    }
}
