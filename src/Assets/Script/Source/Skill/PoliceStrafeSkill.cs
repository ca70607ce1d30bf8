/*
 * Strafe skill that puts the shooter into a continuous strafe. OnButtonClick sets up the animator
 * once through Fire, fixes the fire point and angle, and blocks hero changes. PoliceStrafeAim.End
 * and StrafeEnd undo this, and BreakSkill takes that path when the player is hit. While the skill
 * is active, ApplySkill turns the panel's aim state off each frame. ManualAim maps slider movement
 * onto aimValue and pins it at the 0 and 100 limits.
 */
using UnityEngine;

public class PoliceStrafeSkill : HeroSkill
{
	private bool isRegister;

	public bool registerStart;

	private PoliceStrafeAim policeStrafeAim;

	private PlayerOperationPanel playerOperationPanel;

	public int currentBulletNum;

	public int _currentBulletNum;

	public PoliceStrafeSkill(ShootBehaviour shootBehaviour, string _skillname)
		: base(shootBehaviour, _skillname)
	{
		continuousCasting = true;
		// The helper component lives on the shooter's GameObject and is given this skill so it can
		// call StrafeEnd.
		policeStrafeAim = shootBehaviour.gameObject.AddComponent<PoliceStrafeAim>();
		policeStrafeAim.Init(shootBehaviour, this);
		isRegister = false;
		registerStart = false;
		sound = "Police_skill";
		playerOperationPanel = shootBehaviour.moveBehaviour.playerOperationPanel;
	}

	public override void ApplySkill()
	{
		if (isTrigger != 0)
		{
			if ((bool)playerOperationPanel)
			{
				playerOperationPanel.OnAim(isAim: false);
			}
			if (shootBehaviour.isHit)
			{
				BreakSkill();
			}
		}
	}

	public override void Destroy()
	{
		base.Destroy();
		// Ends the strafe even when none is running, so the shooter is unblocked and the animator
		// leaves the strafe.
		StrafeEnd(shootBehaviour, shootBehaviour.animator);
	}

	public override void GetBullet(Bullet bullet)
	{
	}

	public override bool IsTriggerSkill()
	{
		// Unlike the other skills here, it also needs at least one loaded bullet.
		return isTrigger == 0 && !shootBehaviour.isHit && base.moveBehaviour.currentMoveEnergy >= consume && shootBehaviour.currentBulletNum > 0;
	}

	public override void OnButtonClick(global::Define.Skill skill)
	{
		shootBehaviour.SetSliderValue(3);
		isTrigger = 1;
		base.OnButtonClick(skill);
		Fire();
		shootBehaviour.ForbidChangerHero();
		// A null skill falls back to the shooter's loaded bullet count; _currentBulletNum keeps
		// the starting count.
		currentBulletNum = ((skill == null) ? shootBehaviour.currentBulletNum : skill.BulletOnSkill);
		_currentBulletNum = currentBulletNum;
		Debug.Log(currentBulletNum);
		if (GameController.connected)
		{
			((NetWorkingShoot)shootBehaviour).canFire2 = false;
		}
	}

	public override void Reset()
	{
		isTrigger = 0;
		base.moveBehaviour.StartRecoverEnergy();
	}

	private void Fire()
	{
		// registerStart guards the animator setup, so repeated calls do nothing until StrafeEnd
		// clears it.
		if (!registerStart)
		{
			registerStart = true;
			shootBehaviour.isFireEnd = false;
			shootBehaviour.animator.SetBool("Collimation", false);
			shootBehaviour.animator.SetFloat("FireSpeed", 1f);
			shootBehaviour.animator.SetFloat("Aim", shootBehaviour.aimValue);
			shootBehaviour.animator.SetBool("isStrafe", true);
			shootBehaviour.FirePoint = shootBehaviour.firePoint.position;
			// The angle is taken at the centre aim value 50, whatever the current aim.
			shootBehaviour.FireAngle = shootBehaviour.GetFireAngle(50f);
		}
	}

	private void GetAimSliderValue(float value)
	{
		if (isTrigger != 0)
		{
			shootBehaviour.currentSliderValue = value;
			// -1 marks that no anchor is set yet, so the first slider value becomes the anchor.
			if (shootBehaviour.sliderDownValue == -1f)
			{
				shootBehaviour.sliderDownValue = shootBehaviour.currentSliderValue;
			}
			ManualAim();
		}
	}

	private void ManualAim()
	{
		// When aim is at or past a limit and the slider keeps moving outward, the anchor moves so
		// the offset pins at plus or minus 50. Example: anchor 20 and slider 75 give offset 55 and
		// aim 105. Slider 80 then moves the anchor to 30, giving offset 50 and aim 100.
		if (shootBehaviour.aimValue <= 0f && shootBehaviour.currentSliderValue - shootBehaviour.sliderDownValue < shootBehaviour.currentNormal)
		{
			shootBehaviour.sliderDownValue = shootBehaviour.currentSliderValue + 50f;
		}
		else if (shootBehaviour.aimValue >= 100f && shootBehaviour.currentSliderValue - shootBehaviour.sliderDownValue > shootBehaviour.currentNormal)
		{
			shootBehaviour.sliderDownValue = shootBehaviour.currentSliderValue - 50f;
		}
		shootBehaviour.currentNormal = shootBehaviour.currentSliderValue - shootBehaviour.sliderDownValue;
		shootBehaviour.aimValue = 50f + shootBehaviour.currentNormal;
		shootBehaviour.animator.SetFloat("Shot", shootBehaviour.aimValue);
	}

	public override void BreakSkill()
	{
		if (isTrigger != 0)
		{
			// isBreak true skips the reload, and End also calls StrafeEnd.
			policeStrafeAim.End(isBreak: true);
			currentBulletNum = 0;
			if (GameController.connected)
			{
				NetWorkingShoot netWorkingShoot = (NetWorkingShoot)shootBehaviour;
				netWorkingShoot.serverFireList.Clear();
			}
		}
	}

	public void StrafeEnd(ShootBehaviour sb, Animator animator)
	{
		DestroyEffect();
		currentBulletNum = 0;
		_currentBulletNum = 0;
		isTrigger = 0;
		// Uses the skill's own shooter for state, but the animator passed in for the isStrafe
		// flag.
		shootBehaviour.RemoveForbidChangerHero();
		if ((bool)shootBehaviour.aimSlider)
		{
			shootBehaviour.aimSlider.value = 50f;
		}
		registerStart = false;
		animator.SetBool("isStrafe", false);
	}
}
