/*
 * Supplies the Ninjia hero's objects, with aimAction set to NoAction. The property object is
 * created on first request and reused. Bullet and character objects are built new on each call,
 * and the skin comes from HeroSkinManager.
 */
using UnityEngine;
/// <summary>
/// 忍者
/// </summary>

public class NinjiaHero : IHeroType
{

    public NinjiaHero(string heroSkin, string bulletSkin, string sceneName) : base(heroSkin, bulletSkin, sceneName)
    {
        aimAction = AimAction.NoAction;
    }

    public override Hero GetHero()
    {
        if (hero == null)
        {
            hero = new NinjiaHeroProperty();
        }
        return hero;
    }

    public override IBulletType GetBulletProperty()
    {
        return new NinjiaBulletType(bulletSkin, sceneName);
    }

    public override HeroCharacter GetHeroCharacter(ShootBehaviour sb)
    {
        return new NinjiaCharacter(sb);
    }
    public override HeroSkin GetHeroSkin(ShootBehaviour sb)
    {
        return HeroSkinManager.Instance.GetNinjiaSkin(heroSkin, sb);
    }
}
