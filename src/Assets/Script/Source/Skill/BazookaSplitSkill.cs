/*
 * Hero skill that arms a talent from the time it is cast until the next bullet is fired. It keeps
 * that bullet so ApplySkill can split it while isTrigger is 1.
 */
using UnityEngine;

public class BazookaSplitSkill : HeroSkill
{
	private BazookaBullet bazookaBullet;

	private BazookaSkillTalent bazookaTalent;

	public BazookaSplitSkill(ShootBehaviour sb, string skillname)
		: base(sb, skillname)
	{
		continuousCasting = false;
		sound = "Bazooka_skill";
		// 2 means ready to cast. OnButtonClick sets it to 0, and BreakSkill or Reset return it to
		// 2.
		isTrigger = 2;
		bazookaTalent = new BazookaSkillTalent(sb, new Talent
		{
			param2 = base.skillInfo.param2.ToString()
		});
		sb.talentList.Add(bazookaTalent);
	}

	public override void ApplySkill()
	{
		if (isTrigger == 1)
		{
			bazookaBullet.Split();
		}
	}

	public override bool IsTriggerSkill()
	{
		return isTrigger == 2 && base.moveBehaviour.currentMoveEnergy >= consume && !shootBehaviour.isHit;
	}

	public override void OnButtonClick(global::Define.Skill skill)
	{
		isTrigger = 0;
		shootBehaviour.canNotHit = false;
		bazookaTalent.isTrigger = true;
		base.OnButtonClick(skill);
	}

	/// <summary>
	/// The bullet must be a BazookaBullet or the cast throws. Capturing it also disarms the talent
	/// and sets canNotHit again.
	/// </summary>
	public override void GetBullet(Bullet bullet)
	{
		shootBehaviour.canNotHit = true;
		bazookaTalent.isTrigger = false;
		bazookaBullet = (BazookaBullet)bullet;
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
			shootBehaviour.canNotHit = true;
			isTrigger = 2;
			DestroyEffect();
		}
	}
}
