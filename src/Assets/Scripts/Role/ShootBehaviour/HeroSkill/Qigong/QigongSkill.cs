/*
 * Qigong skill: casting fires a shot and, 0.2 seconds later, shows a separate Qigong avatar 1.5
 * units beyond the opponent's start position. The constructor builds that avatar, attaches and
 * initialises QigongPunch, and keeps the avatar hidden. OnButtonClick charges the cast and sets
 * isTrigger to 1. CreateSkillGameObject then turns the aim angle into a height and starts the
 * SetSkill coroutine, which places the avatar or breaks the skill. End, reached through
 * BreakSkill, puts the skill back to idle.
 */
using System.Collections;
using UnityEngine;
public class QigongSkill : HeroSkill
{
    private Animator animator;
    private QigongPunch qigongPunch;
    private float targetX;

    public QigongSkill(ShootBehaviour shootBehaviour, string _skillname)
        : base(shootBehaviour, _skillname)
    {
        // Sound key built from the hero type; base-class click handling plays it.
        sound = HeroType.Qigong + "_skill";
        AvatarSystem.Instance.InitHeroAvatar("Qigong", "QigongAll", shootBehaviour.hero.heroSkin);
        animator = AvatarSystem.Instance.Target.GetComponent<Animator>();
        // Swaps the avatar mesh's material shader to the named built-in one.
        animator.transform.Find("QigongAll").GetComponent<SkinnedMeshRenderer>().material.shader = Shader.Find("Mobile/VertexLit");
        if (animator == null)
        {
            Debug.LogError("气功师技能没有动画");
        }
        qigongPunch = animator.gameObject.AddComponent<QigongPunch>();
        qigongPunch.Init(this, shootBehaviour, shootBehaviour.operation.isLeft);

        // Hidden until SetSkill positions it and fires its "Skill" trigger.
        animator.gameObject.SetActive(false);

        Object.Destroy(animator.GetComponent<NullFunc>());
        // The target column is the opposite side's start x pushed 1.5 further out. For example, a
        // right start x of 6 gives 7.5 for a left-side player.
        if (shootBehaviour.operation.isLeft)
        {
            targetX = GameController.Instance.rightInitPosition.position.x + 1.5f;
        }
        else
        {
            targetX = GameController.Instance.leftInitPosition.position.x - 1.5f;
        }
    }

    public override void ApplySkill()
    {
        // Both branches do nothing; the skill progresses through the coroutine, not through
        // per-frame updates.
        if (isTrigger == 0)
        {
            return;
        }
    }

    /// <summary>
    /// Mirrors the base handler except that it neither stops energy recovery nor plays the talent
    /// cast effect.
    /// </summary>
    public override void OnButtonClick(Define.Skill skill)
    {
        defineSkill = skill;
        int tempConsume = consume;
        ExecuteTalent();
        shootBehaviour.heroSkin.SkinPropertyApply(this);
        SoundManager.instance.Play(sound);
        if (!GameController.connected)
        {
            moveBehaviour.ConsumeEnergy(consume);
        }

        if (consume != tempConsume)
        {
            consume = tempConsume;
        }

        if (skillCDImage != null)
        {
            skillCDImage.SetCDActive(true);
            skillCDImage.SetCDValue(1);
        }

        isTrigger = 1;
        CreateSkillGameObject();
    }

    private void CreateSkillGameObject()
    {
        float y = 0;
        float zAngle = 0;
        shootBehaviour.heroCharacter.BreakCharacter();
        shootBehaviour.isShoot = true;
        shootBehaviour.fireEnd = false;
        shootBehaviour.animator.SetFloat("FireSpeed", 1);

        Debug.LogError("Slider = " + shootBehaviour.slider);
        // Slider 0 or 2 fires straight (Shot 50) and leaves y at 0, so the avatar appears level
        // with the shooter. Slider 1 uses the current aim.
        if (shootBehaviour.slider == 0 || shootBehaviour.slider == 2)
        {
            shootBehaviour.animator.SetFloat("Shot", 50);
            shootBehaviour.animator.SetTrigger("Fire");
        }
        else if (shootBehaviour.slider == 1)
        {
            float distanceX = targetX - shootBehaviour.aimLine.transform.position.x;
            // When connected, the aim comes from the skill message as a percentage (AimValue 4500
            // gives 45); offline it uses the local aimValue.
            float value = GameController.connected ? defineSkill.AimValue / 100f : shootBehaviour.aimValue;
            shootBehaviour.animator.SetFloat("Shot", value);
            zAngle = shootBehaviour.GetFireAngle(value).z;
            // The height is the tangent of the fire angle times the horizontal gap. For example, a
            // 10° angle over 10 units gives about 0.176 × 10 ≈ 1.76.
            y = Mathf.Tan(zAngle * Mathf.Deg2Rad) * distanceX;

            shootBehaviour.aimLine.SetActive(false);
            shootBehaviour.animator.SetBool("Collimation", false);
        }

        shootBehaviour.isFireEnd = false;
        // Moves the slider to state 3 for the duration of the cast and recentres the aim slider at
        // 50 before clearing slider data.
        shootBehaviour.SetSliderValue(3);
        if (shootBehaviour.aimSlider != null)
        {
            shootBehaviour.aimSlider.value = 50;
        }
        shootBehaviour.ResetSliderData();

        // HeroSkill is not a MonoBehaviour, so the coroutine runs on the CoroutineManager
        // singleton.
        Singleton<CoroutineManager>.Instance.StartCoroutine(SetSkill(zAngle, y));
    }

    private IEnumerator SetSkill(float angle, float y)
    {
        GenericityPool<Effect>.GetGameObject("Effect/Skills/" + HeroType.Qigong.ToString(), "Qigong_skill_" + "start"
                                , shootBehaviour.aimLine.transform.position
                                , Quaternion.Euler(0, shootBehaviour.operation.isLeft ? 0 : 180, angle * shootBehaviour.playerNormal))
                                .Play(null, 2);

        // The height is computed from the shooter's position at cast time, before the wait.
        float posy = shootBehaviour.transform.position.y + y;
        yield return new WaitForSeconds(0.2f);

        // Only heights strictly between -3.2 and 4.2 spawn the avatar, and any below -2.3 are
        // raised to -2.3. For example, -3.0 becomes -2.3, while 5 breaks the skill.
        if (posy < 4.2f && posy > -3.2f)
        {
            posy = Mathf.Max(posy, -2.3f);
            animator.transform.position = new Vector3(targetX, posy, shootBehaviour.transform.position.z);
            animator.gameObject.SetActive(true);
            animator.SetTrigger("Skill");
        }
        else
        {
            BreakSkill();
        }

        // Runs on both branches, so the slider and aim line are reset whether or not the avatar
        // appeared.
        shootBehaviour.SetSliderValue(0);
        shootBehaviour.aimLine.SetActive(false);
        if (shootBehaviour.animator.GetBool("Collimation"))
        {
            shootBehaviour.animator.SetBool("Collimation", false);
        }
    }

    public override void BreakSkill()
    {
        End();
        shootBehaviour.SetSliderValue(0);
    }

    public void End()
    {
        // Clears any pending "Skill" trigger so a later activation does not replay it, then
        // returns isTrigger to 0.
        animator.ResetTrigger("Skill");
        isTrigger = 0;
        DestroyEffect();
    }

    public override void GetBullet(Bullet bullet)
    {

    }

    public override bool IsTriggerSkill()
    {
        // Castable only when idle, not being hit, and with current energy at least the cast cost.
        return isTrigger == 0 && !shootBehaviour.isHit && moveBehaviour.currentMoveEnergy >= consume;
    }

    public override void Reset()
    {
        isTrigger = 0;
        moveBehaviour.StartRecoverEnergy();
    }
}
