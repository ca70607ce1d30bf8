/*
 * Supplies the Bowman hero's property, bullet, character and skin objects, with aimAction set to
 * HaveAction. AddComponent attaches a BowmanAnim to the hero object and keeps it, and ReStart
 * calls its Show.
 */
using UnityEngine;
/// <summary>
/// 弓箭手
/// </summary>

public class BowmanHero : IHeroType
{
    private BowmanAnim ba;
    public BowmanHero(string heroSkin, string bulletSkin, string sceneName) : base(heroSkin, bulletSkin, sceneName)
    {
        aimAction = AimAction.HaveAction;
    }

    public override Hero GetHero()
    {
        if (hero == null)
        {
            hero = new BowmanHeroProperty();
        }
        return hero;
    }

    public override IBulletType GetBulletProperty()
    {
        return new BowmanBulletType(bulletSkin, sceneName);
    }

    public override HeroCharacter GetHeroCharacter(ShootBehaviour sb)
    {
        return new BowmanCharacter(sb);
    }

    public override HeroSkin GetHeroSkin(ShootBehaviour sb)
    {
        return HeroSkinManager.Instance.GetBowManSkin(heroSkin, sb);
    }


    public override void AddComponent(GameObject go)
    {
        ba = go.AddComponent<BowmanAnim>();
    }
    public override void ReStart()
    {
        // ba is null until AddComponent has run, so ReStart must come after it.
        ba.Show();
    }
}
