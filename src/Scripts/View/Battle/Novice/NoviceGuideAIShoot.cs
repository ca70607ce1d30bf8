/*
 * Shooting behaviour for the tutorial opponent, driven by a slider value that acts as a stage. At
 * 1 it aims on every FixedUpdate; at 2 it fires once, resets to 0 and hides the aim line. The AI
 * states and this class's own Update request stages through SetSliderValue, which keeps the order
 * 0, 1, 2 unless directFire is set. Base-class events for idling, being hit and reloading are
 * forwarded to the move behaviour's AiStateManager, and damage depends on the current tutorial
 * step.
 */
using AI;
using Define;
using System.Collections;
using UnityEngine;

public class NoviceGuideAIShoot : ShootBehaviour
{
    private NoviceGuideAlMove noviceGuideAIMove;
    public bool directFire = false;
    private bool firstInIdle = true;

    private void Start()
    {
        directFire = false;
        OnStart();
        noviceGuideAIMove = (NoviceGuideAlMove)moveBehaviour;
    }

    IEnumerator DisableAnimator()
    {
        yield return new WaitForSeconds(0.1f);
        animator.enabled = false;
    }

    protected override void Update()
    {
        base.Update();
        // Sweep mode runs while aimAtPlayer is 2 and the AI is in Idle. aimValue moves 20 per
        // second by the player's height until it reaches 0 or 100, or until the ray from firePoint
        // along its right axis hits a Body or Barrier collider; the hit requests the shot. Either
        // way, setting aimAtPlayer to 1 ends the sweep.
        if (noviceGuideAIMove.aimAtPlayer == 2 && noviceGuideAIMove.aiStateManager.currentAiState == AIState.Idle)
        {
            SetSliderValue(1);
            if (GameController.Instance.leftPlayer.transform.position.y > moveBehaviour.transform.position.y)
            {
                aimValue = aimValue - 20f * Time.deltaTime;
            }
            else
            {
                aimValue = aimValue + 20f * Time.deltaTime;
            }
            if (aimValue >= 100 || aimValue <= 0)
            {
                noviceGuideAIMove.SetAimAtPlayer(1);
            }

            RaycastHit hit;
            if (Physics.Raycast(firePoint.position, firePoint.right.normalized, out hit))
            {
                if (hit.collider.CompareTag("Body") || hit.collider.CompareTag("Barrier"))
                {
                    SetSliderValue(2);
                    noviceGuideAIMove.SetAimAtPlayer(1);
                }
            }
        }

    }
    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (slider == 1)
        {
            Aim();
        }
        if (slider == 2)
        {
            Fire();
            slider = 0;
            aimLine.SetActive(false);
        }
    }

    public override void SetSliderValue(int slider)
    {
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
                // Fire is accepted from stage 1, or from any stage while directFire is set;
                // otherwise the request cancels to 0, e.g. slider 0 with directFire false asking
                // for 2 ends at 0.
                if (this.slider != 1)
                {
                    if (!directFire)
                    {
                        this.slider = 0;
                        return;
                    }
                }
                break;
            default:
                break;

        }
        this.slider = slider;
    }
    protected override void InIdle()
    {
        base.InIdle();
        noviceGuideAIMove.aiStateManager.Transition(AIState.Idle);
        // Promoting 1 to 2 starts the sweep in Update, which needs the Idle state requested just
        // above.
        if (noviceGuideAIMove.aimAtPlayer == 1)
        {
            noviceGuideAIMove.SetAimAtPlayer(2);
        }
    }

    public override void Hit()
    {
        base.Hit();
        noviceGuideAIMove.aiStateManager.Transition(AIState.Hit);

    }
    public override void PrepareReload()
    {
        base.PrepareReload();

        noviceGuideAIMove.aiStateManager.Transition(AIState.Reload);
    }

    /// <summary>
    /// 受到伤害
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="ishit"></param>
    public override void OnTakeDamage(float damage, bool ishit, bool ishead, ServerFire fire, bool igonre)
    {
        int demage;
        
        // Outside the Fight and Buff steps every hit costs exactly 3 and HP is floored at 1, so
        // the opponent cannot die; e.g. 2 HP minus 3 gives -1, reset to 1. In those steps the
        // damage is truncated, so 7.9 becomes 7.
        if (NoviceGuideController.Instance.CurrentStep == NoviceGuideController.NoviceStep.Fight || NoviceGuideController.Instance.CurrentStep == NoviceGuideController.NoviceStep.Buff)
        {
            demage = (int)damage;
        }
        else
        {
            demage = 3;
        }

        NoviceGuideController.Instance.StepExecute(NoviceGuideController.NoviceStep.Fire2);

        currnetHp -= demage;

        if (currnetHp <= 0 && NoviceGuideController.Instance.CurrentStep != NoviceGuideController.NoviceStep.Buff && NoviceGuideController.Instance.CurrentStep != NoviceGuideController.NoviceStep.Fight)
        {
            currnetHp = 1;
        }

        haemalStrand.ReduceHaemal(currnetHp, hp);

        UiController.Instance.DisplayDataShow(operation.isLeft, headSpine.position, "-" + demage, .6f);

        if (currnetHp <= 0)
        {
            Die();
        }
        else
        {
            if (ishead)
            {
                NoviceGuideController.Instance.StepExecute(NoviceGuideController.NoviceStep.Fire3);
                
                SoundManager.instance.Play(heroSkin.HeadHitSound);
            }
            if (ishit)
            {
                Hit();
            }
        }
    }


    public override void Die()
    {
        // Returns early once isDie is set, so a repeated call does not execute the Buff step
        // again.
        if (isDie)
        {
            return;
        }
        base.Die();
        NoviceGuideController.Instance.StepExecute(NoviceGuideController.NoviceStep.Buff);
    }

    public override void GetAimSliderValue(float value) { }
    public override void OnSliderDown() { }
    public override void OnSliderUp() { }
}
