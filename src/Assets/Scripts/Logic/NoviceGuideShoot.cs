/*
 * Acts as the tutorial hero, a ShootBehaviour whose aiming and firing stay blocked until canNotAim
 * and canNotFire are set, either by the guide steps through NoviceGuideMove or by UnLockOperation.
 * Firing goes through a slider that must move 0 → 1 → 2. FixedUpdate fires at stage 2 and resets
 * it. Each shot reports the Fire1 step to NoviceGuideController. Incoming damage is replaced by a
 * flat 5 per hit.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 新手引导专用Shoot类
/// </summary>
public class NoviceGuideShoot : ShootBehaviour
{
    public bool canNotFire;
    public bool canNotAim;

    private void Start()
    {
        // Base setup must run first, since aimLine is used below.
        OnStart();
        Transform go = Instantiate(Resources.Load<Transform>("Effect/NoviceAimline"));
        go.SetParent(aimLine.transform);
        go.localPosition = Vector3.zero;
        go.localEulerAngles = Vector3.zero;
        // Dividing by the parent's y scale keeps the combined length at 20. For example, a parent
        // scale of 4 gives a local scale of 5.
        go.localScale = new Vector3(go.localScale.x, 20f / aimLine.transform.localScale.y, 1f);
    }

    public override void Init(Transform parent, IHeroType hero, Operation operation, int Index, params Talent[] talents)
    {
        base.Init(parent, hero, operation, Index, talents);
        // Adds the weapon bonus to addDamage each time Init runs.
        extraAttributes.addDamage += Define.Weapon.NewAtk(hero.GetHero().HeroType, 0, 1, 1, 1, 0, 0.5f, 0.5f);
        if (moveBehaviour.switchBtn)
        {
            moveBehaviour.switchBtn.SetButtonCD(Index, hero.GetHero().ExChangeCD);
        }
        // Both inputs start blocked until the guide or UnLockOperation enables them.
        canNotAim = false;
        canNotFire = false;
    }

    public void AddATK(int atk, float time)
    {
        StartCoroutine(addATK(atk, time));
    }

    /// <summary>
    /// Overlapping boosts stack, and each removes only its own amount. For example, AddATK(10,2)
    /// and AddATK(5,1) give +15, then +10 after 1s, then 0 after 2s.
    /// </summary>
    private IEnumerator addATK(int atk, float time)
    {
        extraAttributes.addDamage += atk;
        yield return new WaitForSeconds(time);
        extraAttributes.addDamage -= atk;
    }

    public void UnLockOperation()
    {
        canNotAim = true;
        canNotFire = true;
    }

    private IEnumerator DisableAnimator()
    {
        yield return new WaitForSeconds(0.1f);
        animator.enabled = false;
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (slider == 2 && canNotFire)
        {
            Fire();
            // Resetting to 0 means the next shot again needs stage 1 then stage 2.
            slider = 0;
            aimLine.SetActive(false);
        }
    }

    public override void SetSliderValue(int slider)
    {
        // 0 is always accepted. 1 is accepted only from 0, and 2 only from 1 while canNotFire is
        // true; a rejected 2 resets to 0. Other values are stored unchanged. For example, 0 → 2
        // leaves 0, while 0 → 1 → 2 arms the shot.
        switch (slider)
        {
            case 0:
                break;
            case 1:
                if (this.slider != 0)
                {
                    return;
                }
                break;
            case 2:
                if (this.slider != 1 || !canNotFire)
                {
                    this.slider = 0;
                    return;
                }
                break;
            default:
                break;
        }
        this.slider = slider;
    }

    public override bool CanNotAimEnter()
    {
        return base.CanNotAimEnter();
    }

    protected override void Fire()
    {
        // The step is reported before the base shot.
        NoviceGuideController.Instance.StepExecute(NoviceGuideController.NoviceStep.Fire1);
        base.Fire();
    }

    public override void Aim(float angle, bool isUp)
    {
        // Until aiming is enabled, the angle is ignored and the animator is held at 50.
        if (canNotAim)
        {
            base.Aim(angle, isUp);
        }
        else
            animator.SetFloat("Aim", 50f);
    }

    public override void Hit()
    {
        base.Hit();
    }

    public override void PrepareReload()
    {
        base.PrepareReload();
    }

    public override void OnTakeDamage(float damage, bool ishit, bool ishead, Define.ServerFire fire, bool igonre)
    {
        // The damage argument is ignored, so every hit costs 5, floored at 0. For example, 3 hp
        // becomes 0.
        currnetHp -= 5f;
        if (currnetHp < 0f)
        {
            currnetHp = 0f;
        }
        haemalStrand.ReduceHaemal(currnetHp, hp);
        // The popup always reads -5, shown on the side given by operation.isLeft.
        UiController.Instance.DisplayDataShow(operation.isLeft, headSpine.position, "-" + 5, 0.6f);
        if (ishead)
        {
            SoundManager.instance.Play(heroSkin.HeadHitSound);
        }
        if (ishit)
        {
            Hit();
        }
    }

    /// <summary>
    /// These three slider hooks do nothing in the tutorial.
    /// </summary>
    public override void GetAimSliderValue(float value)
    {
    }

    public override void OnSliderDown()
    {
    }

    public override void OnSliderUp()
    {
    }
}
