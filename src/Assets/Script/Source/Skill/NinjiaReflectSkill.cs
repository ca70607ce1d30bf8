/*
 * Parry skill that plays the Skill animation with a pooled parry effect and blocks hero changes.
 * It ends when the skill animation's length has elapsed, or when the player is hit or dies.
 * ApplySkill drives the timing each frame while isTrigger is 1, and ExecuteEnd undoes the cast.
 */
using UnityEngine;

public class NinjiaReflectSkill : HeroSkill
{
	private float timer;

	/// <summary>
	/// Zero means the length is not yet known. It is read once from the animator and not cleared in
	/// ExecuteEnd, so later casts reuse it.
	/// </summary>
	private float animLength;

	private Transform aimline;

	private ShootBehaviour sb;

	private Effect effect;

	public NinjiaReflectSkill(ShootBehaviour sb, string skillname)
		: base(sb, skillname)
	{
		continuousCasting = true;
		isTrigger = 0;
		aimline = shootBehaviour.aimLine.transform;
		sound = "Ninjia_skilltalk";
	}

	public override void ApplySkill()
	{
		if (isTrigger == 0)
		{
			return;
		}
		timer += Time.deltaTime;
		// The length is taken only once the animator is actually in the skill state, which may be
		// some frames after the trigger.
		if (shootBehaviour.animator.GetCurrentAnimatorStateInfo(0).IsName("skill") && animLength == 0f)
		{
			animLength = shootBehaviour.animator.GetCurrentAnimatorStateInfo(0).length;
		}
		// Requiring a known length stops the skill from ending on the first frame, when timer is
		// already above zero.
		if (timer >= animLength && animLength != 0f)
		{
			ExecuteEnd();
			shootBehaviour.animator.SetTrigger("Idle");
		}
		// Ending on hit or death skips the Idle trigger.
		if (shootBehaviour.isHit || shootBehaviour.isDie)
		{
			ExecuteEnd();
		}
	}

	private void ExecuteEnd()
	{
		DestroyEffect();
		GenericityPool<Effect>.SaveGameObject(effect);
		// Recentres the aim.
		shootBehaviour.aimValue = 50f;
		timer = 0f;
		isTrigger = 0;
		shootBehaviour.RemoveForbidChangerHero();
	}

	public override void GetBullet(Bullet bullet)
	{
	}

	public override bool IsTriggerSkill()
	{
		return isTrigger == 0 && !shootBehaviour.isHit && !(base.moveBehaviour.currentMoveEnergy < consume);
	}

	public override void OnButtonClick(global::Define.Skill skill)
	{
		isTrigger = 1;
		shootBehaviour.animator.SetTrigger("Skill");
		shootBehaviour.animator.SetBool("Collimation", false);
		effect = GenericityPool<Effect>.GetGameObject("Effect/Skills/" + HeroType.Ninjia, "Ninjia_Skill_Parry", new Vector3(shootBehaviour.skillPos.position.x, shootBehaviour.skillPos.position.y + 0.2f, shootBehaviour.skillPos.position.z), Quaternion.identity);
		base.moveBehaviour.StateChange(PlayerState.Idle);
		base.OnButtonClick(skill);
		shootBehaviour.aimLine.SetActive(false);
		effect.GetPlayer(shootBehaviour);
		effect.Play(shootBehaviour.skillPos.transform);
		// Flips the effect on X to match the player's facing.
		effect.transform.localScale = new Vector3(shootBehaviour.playerNormal, 1f, 1f);
		shootBehaviour.ForbidChangerHero();
		shootBehaviour.isFireEnd = false;
	}

	public override void Reset()
	{
		isTrigger = 0;
		base.moveBehaviour.StartRecoverEnergy();
	}

	public override void BreakSkill()
	{
		if (isTrigger != 0)
		{
			ExecuteEnd();
			shootBehaviour.animator.SetTrigger("Idle");
		}
	}
}
