/*
 * Skill that enlarges and strengthens a single bullet. GetBullet stores the bullet. Once isTrigger
 * is 1, ApplySkill applies the changes once and returns to the ready state 2.
 */
using UnityEngine;

public class ClownMagicPokerSkill : HeroSkill
{
	private ClownBullet bullet;

	private float scale;

	private int damage;

	public ClownMagicPokerSkill(ShootBehaviour shootBehaviour, string _skillname)
		: base(shootBehaviour, _skillname)
	{
		continuousCasting = false;
		sound = null;
		isTrigger = 2;
		scale = base.skillInfo.param1;
		// param2 is truncated to an integer multiplier, so 2.7 gives 2.
		damage = (int)base.skillInfo.param2;
	}

	public override void ApplySkill()
	{
		if (isTrigger != 1)
		{
			return;
		}
		if (bullet != null)
		{
			bullet.transform.localScale *= scale;
			bullet.poker.localScale *= scale;
			// A body damage of 30 with a multiplier of 2 becomes 60, and head damage is then
			// recomputed from it.
			bullet.bodyDamage *= damage;
			bullet.headDamage = (int)((float)bullet.bodyDamage * shootBehaviour.playerProperty.BulletHeadDamage);
			isTrigger = 2;
			bullet = null;
		}
	}

	public override void GetBullet(Bullet bullet)
	{
		this.bullet = (ClownBullet)bullet;
	}

	public override bool IsTriggerSkill()
	{
		return isTrigger == 2 && base.moveBehaviour.currentMoveEnergy >= consume && !shootBehaviour.isHit;
	}

	public override void OnButtonClick(global::Define.Skill skill)
	{
		isTrigger = 0;
		base.OnButtonClick(skill);
	}

	public override void Reset()
	{
		isTrigger = 2;
		base.moveBehaviour.StartRecoverEnergy();
	}

	public override void BreakSkill()
	{
		if (isTrigger != 2)
		{
			isTrigger = 2;
			DestroyEffect();
		}
	}
}
