/*
 * Runs a Sniper skill that is gated by the isTrigger flag. A click sets the flag, spawns a pooled
 * effect and starts a coroutine on CoroutineManager. After param1 seconds, the coroutine destroys
 * the effect and clears the flag. While the flag is set, ApplySkill opens the parclose on the
 * bullet passed in through GetBullet. BreakSkill clears the same state early.
 */
using System.Collections;
using UnityEngine;

public class SniperParcloseSkill : HeroSkill
{
    private SniperBullet sb;
    private float skillTime;
    private Effect skillEffect;

    public SniperParcloseSkill(ShootBehaviour sb, string skillname)
        : base(sb, skillname)
    {
        continuousCasting = false; //解决加特林转圈
        sound = "Sniper_skill";
        isTrigger = 0;
    }

    public override void ApplySkill()
    {

        if (isTrigger == 0)
        {
            return;
        }
        if (sb != null)
        {
            sb.OpenParclose();
        }
    }

    public override void GetBullet(Bullet bullet)
    {
        // The cast throws if the bullet is not a SniperBullet.
        sb = (SniperBullet)bullet;
    }

    public override bool IsTriggerSkill()
    {
        Debug.LogError(isTrigger);
        // The skill can trigger only when it is not already active, energy is at least consume,
        // and the shooter is not being hit.
        return isTrigger != 1 && moveBehaviour.currentMoveEnergy >= consume && !shootBehaviour.isHit;
    }

    public override void OnButtonClick(Define.Skill skill)
    {
        isTrigger = 1;
        base.OnButtonClick(skill);
        skillEffect = GenericityPool<Effect>.GetGameObject("Effect/Skills/" + HeroType.Sniper, "Skill_SniperGirl"
                                        , new Vector3(0, 3, 0), Quaternion.identity);
        skillEffect.Play();
        skillTime = Time.time;
        Singleton<CoroutineManager>.Instance.StartCoroutine(DestroySkillEffect());
        SoundManager.instance.Play("Sniper_skillhit");
    }


    private IEnumerator DestroySkillEffect()
    {
        // The coroutine is not stopped by BreakSkill, so after the delay it still calls
        // DestroyEffect and sets isTrigger back to 0.
        yield return new WaitForSeconds(skillInfo.param1);

        if (skillEffect != null)
        {
            skillEffect.Destroy();
            skillEffect = null;
        }
        DestroyEffect();
        isTrigger = 0;
    }

    public override void Reset()
    {
        isTrigger = 0;
        // Reset clears the flag and restarts energy recovery on the move behaviour.
        moveBehaviour.StartRecoverEnergy();
    }

    public override void BreakSkill()
    {
        if (isTrigger == 0)
        {
            return;
        }

        if (skillEffect)
        {
            skillEffect.Destroy();
            skillEffect = null;
        }
        isTrigger = 0;
        DestroyEffect();
    }
}
