/*
 * Silence skill aimed at the opposing player. OnButtonClick silences the opponent, blocks hero
 * changes on both sides, cancels the opponent's skill and starts a timer. ApplySkill closes the
 * cast effect after param3 seconds. After param1 seconds, or when the opponent dies, it deals
 * closing damage to a living opponent and lifts every restriction. AddFiringTarget and
 * ReduceFiringTarget adjust a counter only while the skill is active, and a positive count doubles
 * that damage.
 */
using UnityEngine;

public class FiremagicSilenceSkill : HeroSkill
{
	private float persistTime;

	public int energy;

	/// <summary>
	/// False only while a silence is running; it is set true when the silence ends, breaks or is
	/// destroyed.
	/// </summary>
	public bool isfiring;

	private float timer;

	private float recoverEnergyTime;

	private int firingTarget;

	private ShootBehaviour oppositePlayer;

	private Effect silentEffect;

	/// <summary>
	/// Closing damage is the caster's bonus damage truncated to an integer.
	/// </summary>
	private int skillEndDamage => (int)shootBehaviour.extraAttributes.addDamage;

	public FiremagicSilenceSkill(ShootBehaviour shootBehaviour, string _skillname)
		: base(shootBehaviour, _skillname)
	{
		continuousCasting = false;
		persistTime = base.skillInfo.param1;
		energy = (int)base.skillInfo.param2;
		recoverEnergyTime = base.skillInfo.param3;
		isfiring = false;
		sound = "Firemagic_skill";
	}

	public override void ApplySkill()
	{
		if (isTrigger == 0)
		{
			return;
		}
		// DestroyEffect only acts while useSkillEffect is set, so energy recovery restarts once.
		if (Time.time - timer >= recoverEnergyTime)
		{
			DestroyEffect();
		}
		// Keeps returning until the duration passes, unless the opponent has died early.
		if (!(Time.time - timer >= persistTime) && !oppositePlayer.isDie)
		{
			return;
		}
		if (!oppositePlayer.isDie)
		{
			// With bonus damage 12.7 this deals 12, or 24 if firingTarget is above zero.
			oppositePlayer.TakeDamage(firingTarget > 0 ? (skillEndDamage * 2) : skillEndDamage);
			if (firingTarget > 0)
			{
				oppositePlayer.Hit();
			}
		}
		// Clean-up runs whether or not the opponent died.
		firingTarget = 0;
		shootBehaviour.RemoveForbidChangerHero();
		oppositePlayer.RemoveSilent();
		oppositePlayer.RemoveForbidChangerHero();
		oppositePlayer = null;
		isfiring = true;
		GenericityPool<Effect>.SaveGameObject(silentEffect);
		silentEffect = null;
		shootBehaviour.moveBehaviour.StartClocking();
		isTrigger = 0;
	}

	public override void Destroy()
	{
		base.Destroy();
		if (oppositePlayer != null)
		{
			shootBehaviour.RemoveForbidChangerHero();
			oppositePlayer.RemoveForbidChangerHero();
			oppositePlayer.RemoveSilent();
		}
		isfiring = true;
	}

	public override void GetBullet(Bullet bullet)
	{
	}

	public override bool IsTriggerSkill()
	{
		return isTrigger == 0 && !shootBehaviour.isHit && !(base.moveBehaviour.currentMoveEnergy < consume);
	}

	/// <summary>
	/// Calls after the first do nothing, because the effect reference has already been cleared.
	/// </summary>
	public override void DestroyEffect()
	{
		if (useSkillEffect != null)
		{
			useSkillEffect.Destroy();
			useSkillEffect = null;
			base.moveBehaviour.StartRecoverEnergy();
		}
	}

	public override void OnButtonClick(global::Define.Skill skill)
	{
		// If no opponent is found, the method logs and returns with isTrigger still 0, after
		// base.OnButtonClick has already run.
		base.OnButtonClick(skill);
		oppositePlayer = (shootBehaviour.operation.isLeft ? GameController.Instance.rightPlayer.shootBehaviour : GameController.Instance.leftPlayer.shootBehaviour);
		if (oppositePlayer == null)
		{
			Debug.LogError("oppositePlayer is null");
			return;
		}
		shootBehaviour.ForbidChangerHero();
		oppositePlayer.AddSilent();
		oppositePlayer.ForbidChangerHero();
		// The opponent's own running skill is cancelled before the silence takes hold.
		oppositePlayer.heroSkill.BreakSkill();
		timer = Time.time;
		isfiring = false;
		isTrigger = 1;
		EffectShow(oppositePlayer);
	}

	private void EffectShow(ShootBehaviour sb)
	{
		Effect gameObject = GenericityPool<Effect>.GetGameObject("Effect/Skills/" + HeroType.Firemagic, "Firemagic_ShutUp", shootBehaviour.skillPos.position, Quaternion.identity);
		// Mirrors the caster-side effect on X by the negated playerNormal.
		gameObject.transform.localScale = new Vector3(0f - shootBehaviour.playerNormal, 1f, 1f);
		gameObject.Play(shootBehaviour.skillPos);
		float y = (sb.operation.isLeft ? 0 : 180);
		// The stop icon sits by the target's head, offset 0.4 against the target's facing and 0.2
		// up.
		silentEffect = GenericityPool<Effect>.GetGameObject("Effect/Skills/" + HeroType.Firemagic, "Firemagic_Stop", sb.headSpine.position + new Vector3(0.4f * (0f - sb.playerNormal), 0.2f, 0f), Quaternion.Euler(0f, y, 0f));
		ParticleSystem.MainModule main = silentEffect.Ps.main;
		// Particle start rotation is in radians: 0.017453292 is pi/180, so a Y of 180 gives pi.
		main.startRotationYMultiplier = 0.017453292f * y;
		silentEffect.PlayAndDontDestroy(sb.skillPos);
	}

	public override void Reset()
	{
		isTrigger = 0;
		base.moveBehaviour.StartRecoverEnergy();
	}

	public override void BreakSkill()
	{
		// Restrictions are lifted only while a silence is running, but the effects are cleared in
		// every case.
		if (isTrigger != 0 && oppositePlayer != null)
		{
			shootBehaviour.RemoveForbidChangerHero();
			oppositePlayer.RemoveSilent();
			oppositePlayer.RemoveForbidChangerHero();
			oppositePlayer = null;
			firingTarget = 0;
			isfiring = true;
		}
		isTrigger = 0;
		DestroyEffect();
		if (silentEffect != null)
		{
			GenericityPool<Effect>.SaveGameObject(silentEffect);
			silentEffect = null;
		}
	}

	public void AddFiringTarget()
	{
		if (isTrigger != 0)
		{
			firingTarget++;
		}
	}

	public void ReduceFiringTarget()
	{
		if (isTrigger != 0)
		{
			firingTarget--;
		}
	}
}
