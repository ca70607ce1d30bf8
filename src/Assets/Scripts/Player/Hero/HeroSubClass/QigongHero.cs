/*
 * Supplies the Qigong hero's objects, with aimAction set to NoAction. It also moves the shooter's
 * fire point according to the aim value. SetAimValue reads the cached hero field, so GetHero must
 * have been called first.
 */
using UnityEngine;
/// <summary>
/// 气功师
/// </summary>

public class QigongHero : IHeroType 
{
	public QigongHero(string heroSkin, string bulletSkin, string sceneName) : base(heroSkin, bulletSkin, sceneName)
    {
        aimAction = AimAction.NoAction;
    }

    public override Hero GetHero()
    {
        if (hero == null)
        {
            hero = new QigongHeroProperty();
        }
        return hero;
    }

    public override IBulletType GetBulletProperty()
    {
        return new QigongBulletType(bulletSkin, sceneName);
    }

    public override HeroCharacter GetHeroCharacter(ShootBehaviour sb)
    {
        return new QigongCharacter(sb);
    }
    public override HeroSkin GetHeroSkin(ShootBehaviour sb)
    {
        return HeroSkinManager.Instance.GetQigongSkin(heroSkin, sb);
    }
    public override void SetAimValue(ShootBehaviour sb, float aimValue)
    {
        // There are four bands. Values from 25 up to but not including 40 give y -0.1. Values from
        // 40 to 50 give y -0.35. Values above 50 give y -0.4, and each of these uses x -0.45.
        // Values below 25 restore the default fire point. For example, 45 gives (-0.45, -0.35, z).
        if (aimValue >= 25 && aimValue < 40)
            sb.firePoint.transform.localPosition = new Vector3(-0.45f, -0.1f, hero.FirePoint.z);
        else if (aimValue >= 40 && aimValue <= 50)
            sb.firePoint.transform.localPosition = new Vector3(-0.45f, -0.35f, hero.FirePoint.z);
        else if (aimValue > 50)
            sb.firePoint.transform.localPosition = new Vector3(-0.45f, -0.4f, hero.FirePoint.z);
        else
            sb.firePoint.transform.localPosition = hero.FirePoint;
    }
}
