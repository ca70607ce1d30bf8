/*
 * Supplies the Bazooka hero's parts for the IHeroType flow: a property object created once, a new
 * bullet type on each call, a skin from HeroSkinManager, and no character object. AddComponent
 * attaches a ShellSpecialEffect that ReStart later resets, so AddComponent must run first.
 */
using UnityEngine;

/// <summary>
/// 火炮兵
/// </summary>

public class BazookaHero : IHeroType
{
    private ShellSpecialEffect shell;
    public BazookaHero(string heroSkin, string bulletSkin, string sceneName) : base(heroSkin, bulletSkin, sceneName)
    {
        aimAction = AimAction.HaveAction;
    }

    public override IBulletType GetBulletProperty()
    {
        return new BazookaBulletType(bulletSkin, sceneName);
    }
    public override Hero GetHero()
    {
        if (hero == null)
        {
            hero = new BazookaHeroProperty();
        }
        return hero;
    }

    public override HeroCharacter GetHeroCharacter(ShootBehaviour sb)
    {
        return null;
    }
    public override HeroSkin GetHeroSkin(ShootBehaviour sb)
    {
        return HeroSkinManager.Instance.GetBazookaSkin(heroSkin, sb);
    }

    public override void AddComponent(GameObject go)
    {
        shell = go.AddComponent<ShellSpecialEffect>();
    }
    public override void ReStart()
    {
        // shell stays null until AddComponent has run.
        shell.Reset();
    }
    public override float AimDirection(float distance)
    {
        return -1;
    }
}
