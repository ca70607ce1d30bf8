/*
 * Drives the left-side tower in the tutorial, a MoveBehaviour whose movement, firing, skill and
 * hero-switch inputs are enabled step by step. Start creates the NoviceGuideManager and hands this
 * instance to NoviceGuideController, with shooting disabled. SetInitPosition then builds one
 * NoviceGuideShoot per hero, shows only the first, and calls OnStart to set heights and energy.
 * Each fixed step moves the tower up and down between its limits while operation.move is 1.
 * Reaching a limit reports the Move step and places a destination marker. The Register* methods
 * are reached through the guide steps and attach the inputs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


/// <summary>
/// 新手引导专用Move类
/// </summary>
public class NoviceGuideMove : MoveBehaviour
{
    /// <summary>
    /// Created in Start, and its constructor keeps a reference back to this mover.
    /// </summary>
    public NoviceGuideManager noviceGuideManager;
    public Effect moveTargetEffect;
    public bool isMoveUse = true;

    public delegate void onMove(Operation operation);

    public event onMove OnMove;

    private void Start()
    {
        noviceGuideManager = new NoviceGuideManager(this);
        NoviceGuideController.Instance.noviceGuideMove = this;
        // While this is false, IosOrAndroidMove, IosOrAndroidMoveStop and the skill button return
        // early, so the player cannot move or use the skill.
        shootBehaviourEnabled = false;
    }

    protected override void OnStart(ShootBehaviour sb)
    {
        base.OnStart(sb);
        // The limits come from the active hero's properties, so OnStart must receive a hero that
        // is already initialised.
        maxHeigh = sb.playerProperty.TowerMax;
        minHeigh = sb.playerProperty.TowerMin;
        moveEnergyNum = sb.playerProperty.MoveEnegy;
        currentMoveEnergy = moveEnergyNum;
        audioSource = GetComponent<AudioSource>();
        // Starts at the midpoint. For example, min 2 and max 6 give a height of 4.
        height = minHeigh + (maxHeigh - minHeigh) / 2f;
        Vector3 pos = transform.position;
        pos.y = height;
        transform.position = pos;
        canNotHit = true;
        shootBehaviourEnabled = false;
        // Per OnFixedUpdate, move 1 means moving, 2 means a stop is requested and 0 means idle.
        operation.move = 0;
        operation.clientMove = false;
        ReStart(sb);
    }

    public override void SetInitPosition(IHeroType[] hero, Transform energyPos, float energySpacing, bool isLeft, params Talent[][] talents)
    {
        // Built before the loop because each hero's Init receives this operation.
        operation = new Operation(KeyCode.LeftControl, KeyCode.J, KeyCode.K, isLeft);
        // The left-side panels are used whatever isLeft is.
        hitPanel = UiController.Instance.LeftHitPanel;
        criticalPanel = UiController.Instance.LeftCriticalPanel;
        playerOperationPanel = UiController.Instance.leftPlayerOperation;

        // talents must have at least as many entries as hero.
        for (int i = 0; i < hero.Length; i++)
        {
            string heroName = hero[i].GetHero().HeroType.ToString();
            AvatarSystem.Instance.InitHeroAvatar(heroName, heroName + "All", hero[i].heroSkin);
            AvatarSystem.Instance.Target.AddWeapon(heroName, hero[i].bulletSkin);
            GameObject go = AvatarSystem.Instance.Target.gameObject;
            NoviceGuideShoot ns = go.AddComponent<NoviceGuideShoot>();
            ns.Init(transform, hero[i], operation, i, talents[i]);
            heroList.Add(ns);
            // Later heroes start hidden and disabled. UnLockOperation lets them aim and fire as
            // soon as they are swapped in, while the first hero gets these abilities only through
            // the guide steps.
            if (i > 0)
            {
                ns.UnLockOperation();
                ns.gameObject.SetActive(false);
                ns.enabled = false;
            }
        }
        // hero must contain at least one entry, or this indexing throws.
        shootBehaviour = heroList[0];
        // Counts the heroes still alive. ExChangeHeroByDie decrements it.
        ls = hero.Length;
        OnStart(shootBehaviour);

        // Uses moveEnergyNum, which OnStart sets, so the call order above matters.
        TalouEnergyManager.Instance.CreateTalouEnergy(isLeft ? UiController.Instance.leftEneryPos : UiController.Instance.rightEneryPos, moveEnergyNum, energySpacing, isLeft);
    }

    protected override void OnFixedUpdate()
    {
        if (operation.move == 1)
        {
            StateChange(PlayerState.Move);  // 移动状态
            audioSource.enabled = true;
            ConsumeEnergyContinue();
            // The limit is checked before the step, so the tower can pass a bound by up to
            // moveSpeed * fixedDeltaTime before it reverses.
            if (transform.position.y >= maxHeigh || transform.position.y <= minHeigh)
            {
                moveSpeed = -moveSpeed;
                UiController.Instance.SetMoveSprite(operation.isLeft, moveSpeed > 0f);
            }
            height = height + moveSpeed * Time.fixedDeltaTime;
            // absSpeed holds the height rather than a speed. The gear scripts rotate by it, so the
            // gears turn with the tower's position.
            absSpeed = height;
            transform.position = new Vector3(transform.position.x, height, transform.position.z);
        }
        else if (operation.move == 2)
        {
            moveStopTime = Time.time;
            ConsumeEnergyOnce();
            // 惯性
            PrepareInertance();
        }
        // 这里触发塔升空教学
        if (transform.position.y >= maxHeigh || transform.position.y <= minHeigh)
        {
            NoviceGuideController.Instance.StepExecute(NoviceGuideController.NoviceStep.Move);
            if (moveTargetEffect)
            {
                // Moving down (negative speed) puts the marker at y 5.5 with angle -90. Otherwise
                // it goes to y -2 with angle 90.
                CreateMoveTargetEffect(moveSpeed < 0f ? 5.5f : -2f, moveSpeed < 0f ? -90 : 90);
            }
        }
        // 执行惯性
        if (isInertia)
        {
            StartInertance();
        }
        // 没有在移动过程中，且当前能量小于最大能量并且不处于惯性状态，那么就能量回复
        if (!CheckPlayerState(PlayerState.Move) && currentMoveEnergy < moveEnergyNum && !isInertia && !isStopRecoverEnergy)
        {
            PersistRecoverMoveEnergy();
        }
        else
        {
            // 在移动过程中把计时器清0
            if (recoverTimer != 0f) recoverTimer = 0f;
        }
    }

    public void CreateMoveTargetEffect(float y, float angle)
    {
        // Markers appear only during the Move step.
        if (NoviceGuideController.Instance.CurrentStep != NoviceGuideController.NoviceStep.Move)
            return;
        // Passing false keeps the reference, which the next line replaces anyway. This keeps a
        // single marker on screen.
        DeleteMoveTargetEffect(false);
        Vector3 v = transform.position;
        v.y = y;
        // The marker keeps the tower's x and z and takes only the new height.
        moveTargetEffect = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Guide_Destination", v, Quaternion.Euler(0f, 0f, angle));
    }

    public void DeleteMoveTargetEffect(bool isNull)
    {
        if (moveTargetEffect)
        {
            moveTargetEffect.Destroy();
        }
        // Once this is cleared, the moveTargetEffect check in OnFixedUpdate fails, so no further
        // markers are spawned from there.
        if (isNull)
        {
            moveTargetEffect = null;
        }
    }

    /// <summary>
    /// 技能按钮
    /// </summary>
    private void OnHeroSkillBtnClick()
    {
        // Both the hero's skill readiness and the guide's enable flag are required.
        if (shootBehaviour.IsTriggerSkill() && shootBehaviourEnabled)
        {
            NoviceGuideController.Instance.StepExecute(NoviceGuideController.NoviceStep.Skill, 1.5f);
            shootBehaviour.OnHeroSkillBtnClick(null);
        }
    }

    public void RegisterMoveEvent()
    {
        UiController.Instance.leftMoveButton.AddDownListen(IosOrAndroidMove, false, true);
        UiController.Instance.leftMoveButton.AddExitListen(IosOrAndroidMoveStop, true);
    }

    /// <summary>
    /// Setting canNotAim makes NoviceGuideShoot.Aim forward to real aiming instead of holding a
    /// fixed pose.
    /// </summary>
    public void RegisterAimEvent()
    {
        (shootBehaviour as NoviceGuideShoot).canNotAim = true;
    }

    public void RegisterFireEvent()
    {
        // canNotFire lets SetSliderValue accept stage 2 and lets FixedUpdate fire.
        playerOperationPanel.Init(this);
        (shootBehaviour as NoviceGuideShoot).canNotFire = true;
    }

    public void RegisterSkillEvent()
    {
        UiController.Instance.LeftSkillBtn.AddListener(OnHeroSkillBtnClick);
    }

    public override void ExChangeHeroByCommand(int index)
    {
        // A request is refused if only one hero is alive, swapping is off, energy is short, the
        // button is already down, the target is dead, or it is already the current hero. The guide
        // also refuses it while shooting is disabled (except on the ExChangeHero step), on every
        // Skill step, and for any index other than 1 on ExChangeHero. For example, on ExChangeHero
        // index 2 fails while index 1 passes.
        if (ls <= 1 || !shootBehaviour.isExChangeEnable || currentMoveEnergy < exChangeConsume || isExChangeDown[index] || heroList[index].isDie || currentHeroIndex == index ||
            ((!shootBehaviourEnabled && NoviceGuideController.Instance.CurrentStep != NoviceGuideController.NoviceStep.ExChangeHero) || NoviceGuideController.Instance.CurrentStep == NoviceGuideController.NoviceStep.Skill || (NoviceGuideController.Instance.CurrentStep == NoviceGuideController.NoviceStep.ExChangeHero && index != 1)))
        {
            SoundManager.instance.Play("noBtn01");
            return;
        }

        // On the exchange step, the tip is closed and the step reported before the swap begins.
        if (NoviceGuideController.Instance.CurrentStep == NoviceGuideController.NoviceStep.ExChangeHero)
        {
            NoviceGuideController.Instance.OnDownTipsBtn();
            NoviceGuideController.Instance.StepExecute(NoviceGuideController.NoviceStep.ExChangeHero);
        }

        // Marks the button as pressed, so a repeat request for this index is refused.
        isExChangeDown[index] = true;
        if (switchBtn != null)
        {
            switchBtn.SetSelectBtn(index);
        }
        StatisticsExChangeHeroCD(lastHeroIndex);
        StartCoroutine(ExChangeHero(index));
    }

    public override void ExChangeHeroByDie()
    {
        // When the count reaches zero, no replacement hero is brought in.
        ls--;
        if (switchBtn != null)
        {
            switchBtn.SetBtnDieState(currentHeroIndex);
        }
        if (ls > 0)
        {
            StartCoroutine(ExChangeHero(2f, 0));
        }
    }

    /// <summary>
    /// 玩家复活
    /// </summary>
    public override void Resurgence() { }

    protected override void IosOrAndroidMove()
    {
        // The base handler always runs. The tutorial rules below apply only after it.
        base.IosOrAndroidMove();
        // When the hero is dead or shooting is disabled, pressing does nothing beyond the base
        // handler.
        if (shootBehaviour.currnetHp < 0f || !shootBehaviourEnabled)
        {
            return;
        }
        // 是否可以移动,是否产生过撞击
        if (isMoveEnabled && !recordHit && !isHit)
        {
            // 按下时开始移动
            if (currentMoveEnergy >= consumeEnergyOnce && operation.move != 1)
            {
                operation.clientMove = true;
                operation.move = 1;
                // Subscribers are told each time a move begins.
                OnMove.Invoke(operation);
            }
            // 如果此时的状态是可以移动状态，但是因为一点点精度，能量无法显示够一次移动的消耗能量，那么停止移动
            else if (currentMoveEnergy < consumeEnergyOnce && operation.move == 1)
            {
                operation.clientMove = false;
                operation.move = 2;
            }
        }
    }

    protected override void IosOrAndroidMoveStop()
    {
        base.IosOrAndroidMoveStop();
        // Cleared on release, even when shooting is disabled, so a previous hit does not block the
        // next press.
        if (recordHit)
        {
            recordHit = false;
        }

        if (!shootBehaviourEnabled)
            return;
        // Only an active move becomes a stop request. Idle or stopping states are left alone.
        if (operation.move == 1)
        {
            operation.move = 2;
            operation.clientMove = false;
        }
    }
}
