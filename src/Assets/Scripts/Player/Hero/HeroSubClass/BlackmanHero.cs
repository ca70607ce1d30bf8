/*
 * Supplies the Blackman hero's property, bullet, character and skin objects. It overrides damage
 * so that an active light-shield skill absorbs hits instead of the base handling.
 */
using UnityEngine;
/// <summary>
/// 黑警
/// </summary>

public class BlackmanHero : IHeroType
{
    private BlackmanLightShieldSkill skill;
    public BlackmanHero(string heroSkin, string bulletSkin, string sceneName) : base(heroSkin, bulletSkin, sceneName)
    {
        aimAction = AimAction.HaveAction;
    }
    public override Hero GetHero()
    {
        if (hero == null)
        {
            hero = new BlackmanHeroProperty();
        }
        return hero;
    }

    public override IBulletType GetBulletProperty()
    {
        return new BlackmanBulletType(bulletSkin, sceneName);
    }

    public override HeroCharacter GetHeroCharacter(ShootBehaviour sb)
    {
        return new BlackmanCharacter(sb);
    }
    public override HeroSkin GetHeroSkin(ShootBehaviour sb)
    {
        return HeroSkinManager.Instance.GetBlackmanSkin(heroSkin, sb);
    }

    public override void TakeDamage(ShootBehaviour sb, float damage, bool ishit, bool ishead, Define.ServerFire fire, bool igonre)
    {
        // The cast is tried again on each hit until it succeeds. After that the reference is kept
        // for the life of this handler.
        if (skill == null)
            skill = sb.heroSkill as BlackmanLightShieldSkill;
        // While isTrigger is nonzero, the whole damage goes to the shield skill and the base
        // TakeDamage, with its hit, head and fire handling, is skipped.
        if (skill != null && skill.isTrigger != 0)
        {
            skill.AddDamage(damage);
            return;
        }
        base.TakeDamage(sb, damage, ishit, ishead, fire, igonre);
    }
}
