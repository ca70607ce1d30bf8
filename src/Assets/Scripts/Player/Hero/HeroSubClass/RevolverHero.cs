/*
 * Supplies the Revolver hero's objects, with aimAction set to HaveAction. The property object is
 * created once, and a new bullet type is built per call. Like Bazooka, it returns no character
 * object, so callers get null from GetHeroCharacter.
 */
using UnityEngine;
/// <summary>
/// 左轮手枪
/// </summary>

public class RevolverHero : IHeroType
{
    public RevolverHero(string heroSkin, string bulletSkin, string sceneName) : base(heroSkin, bulletSkin, sceneName)
    {
        aimAction = AimAction.HaveAction;
    }

    public override Hero GetHero()
    {
        if (hero == null)
        {
            hero = new RevolverHeroProperty();
        }
        return hero;
    }

    public override IBulletType GetBulletProperty()
    {
        return new RevolverBulletType(bulletSkin, sceneName);
    }

    public override HeroCharacter GetHeroCharacter(ShootBehaviour sb)
    {
        return null;
    }
    public override HeroSkin GetHeroSkin(ShootBehaviour sb)
    {
        return HeroSkinManager.Instance.GetRevolverSkin(heroSkin, sb);
    }
}
