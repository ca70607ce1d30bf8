/*
 * Skill that turns the next param1 bullets into fixed-body shots. OnButtonClick loads the count
 * and flags the BowmanCharacter. Each GetBullet rewrites one bullet's damage until the count
 * reaches zero, and that ends the skill. ApplySkill does nothing, so the skill is driven only by
 * bullets.
 */
using UnityEngine;

public class BowmanFixedBodySkill : HeroSkill
{
	private BowmanCharacter bowmanCharacter;

	private BowmanBullet bowBullet;

	private int skillBulletNum;

	public float fixedBodyTime;

	public BowmanFixedBodySkill(ShootBehaviour shootBehaviour, string _skillname)
		: base(shootBehaviour, _skillname)
	{
		continuousCasting = false;
		sound = "Bowman_skill";
		isTrigger = 2;
		fixedBodyTime = base.skillInfo.param3;
		bowmanCharacter = (BowmanCharacter)shootBehaviour.heroCharacter;
	}

	public override void ApplySkill()
	{
	}

	public override void GetBullet(Bullet bullet)
	{
		// Bullets fired while no charges remain keep their normal damage.
		if (skillBulletNum <= 0)
		{
			return;
		}
		bowBullet = (BowmanBullet)bullet;
		// The explicit cast throws for another bullet type, so this check only skips a null
		// bullet.
		if (bowBullet != null)
		{
			// Damage is the bullet's last damage entry plus bonus damage, times param2, truncated:
			// (40 + 10) * 1.5 gives 75, and a head factor of 2 then gives 150.
			int bodyDamage = (int)((bowBullet.damage[bowBullet.damage.Length - 1] + shootBehaviour.extraAttributes.addDamage) * base.skillInfo.param2);
			bowBullet.bodyDamage = bodyDamage;
			bowBullet.headDamage = (int)((float)bowBullet.bodyDamage * shootBehaviour.playerProperty.BulletHeadDamage);
			bowBullet.isFiexdBody = true;
			isTrigger = 0;
			bowBullet = null;
			skillBulletNum--;
			bowmanCharacter.skillEffectShow = false;
			if (skillBulletNum <= 0)
			{
				bowmanCharacter.isTriggerSkill = false;
				bowmanCharacter.BreakCharacter();
				DestroyEffect();
				isTrigger = 2;
			}
		}
	}

	public override bool IsTriggerSkill()
	{
		return isTrigger == 2 && base.moveBehaviour.currentMoveEnergy >= consume && !shootBehaviour.isHit;
	}

	public override void OnButtonClick(global::Define.Skill skill)
	{
		isTrigger = 0;
		skillBulletNum = (int)base.skillInfo.param1;
		base.OnButtonClick(skill);
		bowmanCharacter.isTriggerSkill = true;
	}

	public override void Reset()
	{
		isTrigger = 2;
		base.moveBehaviour.StartRecoverEnergy();
		skillBulletNum = 0;
	}

	public override void BreakSkill()
	{
		isTrigger = 2;
		DestroyEffect();
		bowmanCharacter.isTriggerSkill = false;
		base.moveBehaviour.StartRecoverEnergy();
		skillBulletNum = 0;
	}
}
