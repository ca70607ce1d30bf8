/*
 * Shooting behaviour for the AI fighter, linking the shooter's slider states (DEFAULT, AIMED,
 * FIRED) to the AI state machine in FightAiMove. AI states set the slider, and FixedUpdate acts on
 * it: it aims on every physics step while AIMED and fires once on FIRED before dropping back to
 * DEFAULT. Events such as idle, hit, hit end, reload and death send the matching transitions to
 * FightAiMove. Hit points are scaled by the AI's rank, and damage is applied here directly; a
 * killing blow records gold statistics for the left player.
 */
using UnityEngine;
using AI;
using AI.FightAI;

public class FightAiShoot : ShootBehaviour
{
    private FightAiMove fightAiMove;

	void Start () 
    {
        OnStart();
        // Every transition call below goes through this field, so moveBehaviour must be a
        // FightAiMove.
        fightAiMove = moveBehaviour as FightAiMove;
	}

    public override void Init(Transform parent, IHeroType hero, Operation operation, int index, params Talent[] talents)
    {
        base.Init(parent, hero, operation, index, talents);
        extraAttributes.addDamage += Define.Weapon.NewAtk(hero.GetHero().HeroType, 0, 1, 1, 1, 0, 0.5f, 0.5f);
    }

    protected override void InitHp(bool isleft)
    {
        // Scales base hp by the HPAdd factor for the AI's rank, e.g. 1000 with factor 1.2 gives
        // 1200; current hp starts full.
        hp = (int)(hp * Define.Fame.set[AiMatching.Instance.rank].HPAdd);
        StatisticaManager.Instance.RecordHp(isleft, hero.GetHero().HeroType, (int)hp);
        currnetHp = hp;
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (slider == (int)SHOOTSTATE.AIMED)
        {
            Aim();
        }
        if (slider == (int)SHOOTSTATE.FIRED)
        {
            Fire();
            // Resetting the slider right after Fire keeps the next step from firing again, and the
            // aim line is hidden.
            slider= (int)SHOOTSTATE.DEFAULT;
            aimLine.SetActive(false);
        }
    }

    public override void SetSliderValue(int slider)
    {
        // Enforces the order DEFAULT, AIMED, FIRED. AIMED is ignored unless the slider is DEFAULT,
        // and FIRED from any state but AIMED resets to DEFAULT instead. Other values are stored as
        // given.
        switch (slider)
        {
            case (int)SHOOTSTATE.DEFAULT: break;
            case (int)SHOOTSTATE.AIMED:
                if (this.slider != (int)SHOOTSTATE.DEFAULT)
                {
                    return;
                }
                break;
            case (int)SHOOTSTATE.FIRED:
                if (this.slider != (int)SHOOTSTATE.AIMED)
                {
                    this.slider = (int)SHOOTSTATE.DEFAULT;
                    return;
                }
                break;
        }
        this.slider = slider;
    }

    public override bool CanNotAimEnter()
    {
        return isFireEnd && !isHit && moveBehaviour.shootBehaviourEnabled;
    }

    protected override void InIdle()
    {
        base.InIdle();
        fightAiMove.Transition(AIState.Idle, TransitionState.Action);
    }

    public bool CheckAimClamp()
    {
        // True when aimValue is within 20 of either end of the aim range; e.g. with a range of 0
        // to 100 it is true at 20 or less and at 80 or more. AimState uses it to reverse the sweep
        // or fire.
        return aimValue <= (playerProperty.MinAimValue + 20) || aimValue >= (playerProperty.MaxAimValue - 20);
    }

    public override void Aim(float angle, bool isUp)//从平移状态瞄准加了这一段
    {
        // When canNotAim is true the base aim runs; otherwise only the animator's Aim parameter is
        // set to a fixed 50.
        if (canNotAim)
        {
            base.Aim(angle, isUp);
        }
        else
        {
            animator.SetFloat("Aim", 50f);
        }
    }

    public override void Hit()
    {
        fightAiMove.Transition(AIState.Hit, TransitionState.Action);
        base.Hit();
    }

    protected override void HitEnd()
    {
        base.HitEnd();
        fightAiMove.Transition(AIState.Idle, TransitionState.Action);
    }

    public override void PrepareReload()
    {
        fightAiMove.Transition(AIState.Reload, TransitionState.Action);
        base.PrepareReload();
    }

    public override void Die()
    {
        // Stops a second death call from repeating the Die transition and the group hero exchange.
        if (isDie)
        {
            return;
        }
        base.Die();
        fightAiMove.Transition(AIState.Die, TransitionState.Action);
        if (GameController.Instance.fightMode == FightMode.Group)
        {
            moveBehaviour.ExChangeHeroByDie();
        }
    }

    public override void OnTakeDamage(float _damage, bool ishit, bool ishead, Define.ServerFire fire, bool igonre)
    {
        // Damage applies only while canNotTakeDamage is true; otherwise nothing changes.
        if (!canNotTakeDamage)
        {
            return;
        }
        isHead = ishead;
        damage = _damage;
        // Hit talents run before hp is reduced, so they see this hit's damage and head flag.
        // ResetTalent and clearing isHead at the end undo that for the next hit.
        ExecuteTalent(TalentType.Hit);
        ExecuteTalentAgain(TalentType.Hit);
        // Damage is cut to an int, e.g. 12.7 removes 12 hp and shows "-12".
        currnetHp -= (int)damage;
        UiController.Instance.DisplayDataShow(operation.isLeft, headSpine.position, "-" + ((int)damage), 0.6f);
        haemalStrand.ReduceHaemal(currnetHp, hp);
        if (currnetHp <= 0)
        {
            // At zero hp or below it dies instead of playing the head sound or hit reaction; kill
            // gold goes to the left player only if that player is a PlayerShoot.
            Die();
            PlayerShoot player = GameController.Instance.leftPlayer.shootBehaviour as PlayerShoot;
            if (player != null)
            {
                StatisticaManager.Instance.StatisticaGold(player.isLimit == 1, player.hero.GetHero().HeroType,BonesType.LimitKill, true);
            }
        }
        else
        {
            if (ishead)
            {
                SoundManager.instance.Play(heroSkin.HeadHitSound);
            }
            if (ishit)
            {
                Hit();
            }
        }
        ResetTalent(TalentType.Hit);
        isHead = false;
    }

    public override void ReStart()
    {
        // Hit points and move energy are refilled before the base restart, and the aim manager is
        // set up again afterwards.
        currnetHp = hp;
        haemalStrand.ReduceHaemal(currnetHp, hp);
        moveBehaviour.ResetMoveEnergy();
        base.ReStart();
        fightAiMove.InitAimManager(3.0f);
    }

    /// <summary>
    /// The AI has no slider input, so these callbacks do nothing; SetSliderValue drives the slider
    /// instead.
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
