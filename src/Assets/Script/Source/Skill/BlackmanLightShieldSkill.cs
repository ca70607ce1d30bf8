/*
 * Shield skill: a cast spawns a pooled Cover effect and sets isTrigger to 1. The shield closes
 * after param1 seconds in ApplySkill, or at once when AddDamage is called. AddDamage grants a
 * one-shot damage bonus that GetBullet removes on the next bullet.
 */
using UnityEngine;

public class BlackmanLightShieldSkill : HeroSkill
{
	private float time;

	private Effect effect;

	private float damage;

	public BlackmanLightShieldSkill(ShootBehaviour shootBehaviour, string _skillname)
		: base(shootBehaviour, _skillname)
	{
		continuousCasting = false;
		isTrigger = 0;
		sound = "Blackman_Skill";
	}

	public override void ApplySkill()
	{
		if (isTrigger != 0 && Time.time - time >= base.skillInfo.param1)
		{
			EffectClose();
		}
	}

	public override void GetBullet(Bullet bullet)
	{
		if (damage != 0f)
		{
			shootBehaviour.extraAttributes.addDamage -= damage;
			damage = 0f;
		}
	}

	public override void Reset()
	{
		isTrigger = 0;
		base.moveBehaviour.StartRecoverEnergy();
	}

	/// <summary>
	/// Replaces the bonus rather than stacking it: with addDamage 5, AddDamage(10) gives 15, a
	/// later AddDamage(20) gives 25, and the next GetBullet brings it back to 5.
	/// </summary>
	public void AddDamage(float _damage)
	{
		if (damage != 0f)
		{
			shootBehaviour.extraAttributes.addDamage -= damage;
		}
		damage = _damage;
		shootBehaviour.extraAttributes.addDamage += damage;
		EffectClose();
	}

	public void EffectClose()
	{
		DestroyEffect();
		// A second close finds no effect and returns here, before energy recovery and the state
		// reset.
		if (effect == null)
		{
			Debug.LogError("黑衣人技能是空的");
			return;
		}
		effect.Destroy();
		effect = null;
		base.moveBehaviour.StartRecoverEnergy();
		isTrigger = 0;
		shootBehaviour.moveBehaviour.StartClocking();
	}

	public override bool IsTriggerSkill()
	{
		return isTrigger == 0 && !shootBehaviour.isHit && !(base.moveBehaviour.currentMoveEnergy < consume);
	}

	public override void OnButtonClick(global::Define.Skill skill)
	{
		isTrigger = 1;
		base.OnButtonClick(skill);
		// The effect faces 0 or 180 degrees on Y, depending on which side the player is on.
		Quaternion rotation = (shootBehaviour.operation.isLeft ? Quaternion.Euler(0f, 0f, 0f) : Quaternion.Euler(0f, 180f, 0f));
		effect = GenericityPool<Effect>.GetGameObject("Effect/Skills/" + HeroType.Blackman, "Cover", shootBehaviour.skillPos.position + new Vector3(0f, 0.3f, 0f), rotation);
		effect.Play(shootBehaviour.skillPos);
		effect.GetPlayer(shootBehaviour);
		time = Time.time;
	}

	public override void BreakSkill()
	{
	}
}
