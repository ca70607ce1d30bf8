/*
 * Component that PoliceStrafeSkill adds to the shooter to end a strafe. It resets the slider and
 * bullet index and calls the skill's StrafeEnd. When networked, it also clears queued server shots
 * and lets the shooter fire again. Init must run before End.
 */
using UnityEngine;

public class PoliceStrafeAim : MonoBehaviour
{
	private ShootBehaviour sb;

	private Animator animator;

	private PoliceStrafeSkill skill;

	private CreatePliceBullet cpb;

	public void Init(ShootBehaviour sb, PoliceStrafeSkill skill)
	{
		this.skill = skill;
		this.sb = sb;
		animator = GetComponent<Animator>();
	}

	public void PoliceStrafeEnd()
	{
		if (!GameController.connected && sb.currentBulletNum <= 0)
		{
			End(isBreak: false);
		}
	}

	public void End(bool isBreak)
	{
		if (cpb == null)
		{
			cpb = GetComponent<CreatePliceBullet>();
		}
		sb.SetSliderValue(0);
		cpb.ResetIndex();
		skill.StrafeEnd(sb, animator);
		// A broken strafe skips the reload.
		if (!isBreak)
		{
			sb.PrepareReload();
		}
		if ((bool)sb.aimSlider)
		{
			sb.aimSlider.value = 50f;
		}
		if (GameController.connected)
		{
			NetWorkingShoot netWorkingShoot = (NetWorkingShoot)sb;
			netWorkingShoot.serverFireList.Clear();
			netWorkingShoot.canFire2 = true;
		}
	}
}
