/*
 * Base Unity component for one side's player: vertical sliding movement, the energy pool that
 * movement and hero skills spend, the glide after a move stops, the skill cooldown display,
 * victory fireworks, and switching between heroes in a list. Each physics step, FixedUpdate first
 * advances any running skill cooldown and then runs OnFixedUpdate, which reads operation.move. On
 * Start it moves the transform and drains energy over time; on Stop it charges a one-off cost and
 * hands control to the inertia glide, which slows until it halts. Energy changes go through
 * ConsumeEnergy and RecoverMoveEnergy, which notify OnChangeEnergy subscribers (including the
 * skill-button check added in OnStart) and the energy manager. moveEnabled and stopRecover are
 * counters, so NoMove/StartMove and StopRecoverEnergy/StartRecoverEnergy calls must be made in
 * pairs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class itself assigns only Move, Inertia and Idle; the other values come from outside it.
/// </summary>
public enum PlayerState {
    Batter,
    Idle,
    Move,
    Inertia,
    Dead,
    Aim,
    Fire,
    Reload
}
public abstract class MoveBehaviour : MonoBehaviour {
    #region public
    public PlayerState playerState;
    public bool isPlayer = false;
    protected bool isMoveBtnDown = false;
    public Transform Mytransform;
    public HitPanel hitPanel;
    public bool isRecordBatter;
    /// <summary>
    /// Vertical position kept apart from the transform; movement and inertia add to it and then
    /// copy it into transform.position.y, so it has to equal the transform's y when movement begins
    /// or the player jumps.
    /// </summary>
    public float height;
    public PlayerOperationPanel playerOperationPanel;
    /// <summary>
    /// 用来存储自身的所有英雄
    /// </summary>
    public List<ShootBehaviour> heroList = new List<ShootBehaviour>();
    /// <summary>
    /// 操作所记录的移动值，用于检测是否两个玩家在相同映射下的操作是否一致
    /// </summary>
    [HideInInspector]
    public float absSpeed;
    //初始速率
    public float moveSpeed;
    //惯性加速度
    [SerializeField]
    protected float inertiaRate;
    //主动技总移动力
    protected int moveEnergyNum;
    //消耗的时间
    [HideInInspector]
    public float consumeTimer;
    //恢复的时间
    [HideInInspector]
    public float recoverTimer;
    //单次技主动技消耗  
    public int consumeEnergyOnce;
    //持续性消耗的值
    [SerializeField]
    protected int consumeEnergyContinue;
    //持续性消耗的间隔
    [SerializeField]
    protected float consumeEnergyRate;
    //上下速度方向判断
    [HideInInspector]
    public int positiveAndNegativeValue;
    //当前主动技
    protected int currentmoveEnergy;
    //惯性速率
    protected float currrentInertia;
    //自动恢复主动技
    [SerializeField]
    protected int recoverEnergy;
    //恢复间隔
    [SerializeField]
    protected float recoverRate;
    //是否开启惯性
    [HideInInspector]
    public bool isInertia = false;
    //记录移动停止的时间
    public float moveStopTime = 0;
    //客户端-服务器，
    [HideInInspector]
    public int moveEnabled = 0;
    //滑行音源信息
    [HideInInspector]
    public AudioSource audioSource;
    /// <summary>
    /// True only while the counter is zero; every NoMove raises it by one and every StartMove
    /// lowers it by one.
    /// </summary>
    public bool isMoveEnabled {
        get { return moveEnabled == 0; }
    }
    public NetWorkingSwitchBtn switchBtn;

    /// <summary>
    /// One flag per hero slot; ExChangeHeroCDFinish clears the flag at its index, so an index above
    /// 2 throws.
    /// </summary>
    protected List<bool> isExChangeDown = new List<bool>{ true,
            false,
            false};


    protected int ls;
    //当前英雄的索引
    protected int lastHeroIndex;
    //下一个英雄的索引
    protected int currentHeroIndex;

    protected int heroNum;
    /// <summary>
    /// 胜利后烟花的高度 -ps（相同的烟花在不同的高度上显示，需要配置变量）
    /// </summary>
    private float[] winPosY;

    #endregion
    #region protect

    /// <summary>
    /// Movement reverses direction at these bounds, and inertia clamps to them.
    /// </summary>
    public float maxHeigh {
        get;
        protected set;
    }
    public float minHeigh {
        get;
        protected set;
    }
    [HideInInspector]
    public int currentMoveEnergy {
        get { return currentmoveEnergy; }
        set {
            OnSetCurrentMoveEnergy(value);
        }
    }
    //主动技的消耗
    protected int exChangeConsume {
        // Fixed cost of one energy per hero exchange when not connected.
        get { return 1; }
    }

    #endregion
    #region private

    //右键
    private bool ishit = false;
    public bool recordHit = false;
    [HideInInspector]
    public bool isStopRecoverEnergy {
        get { return stopRecover > 0; }
    }

    //禁止恢复中的计数值
    public int stopRecover { get; protected set; }
    [HideInInspector]
    public bool isHit {
        get { return ishit; }
        set {
            // Setting true also latches recordHit; setting false leaves recordHit unchanged, so it
            // still shows that a hit happened.
            if (value) {
                recordHit = true;
            }
            ishit = value;
        }
    }
    [HideInInspector]
    public bool shootBehaviourEnabled = false;
    [HideInInspector]
    public bool canNotAimLineShow = true;
    public Operation operation;
    [HideInInspector]
    public bool canNotHit;
    //暴击
    public CriticalPanel criticalPanel;
    public MpConsume mpConsume;
    public ShootBehaviour shootBehaviour;

    public SkillBtn skillButton { get; protected set; }


    public bool isDead3v3Enabled = false;
    public bool isDeadAll = false;
    //记录hit次数
    public int hitNum = 0;
    public int maxDoubleHit = 0;
    public int doubleHit = 0;

    #endregion
    /// <summary>
    /// The sb parameter is not read here; the side comes from the shootBehaviour field, so that
    /// field must be assigned before this runs.
    /// </summary>
    virtual protected void OnStart(ShootBehaviour sb) {
        // Firework heights in world y, one Victory effect for each entry in playFireworks.
        winPosY = new float[3];
        winPosY[0] = 4;
        winPosY[1] = 3;
        winPosY[2] = 2;

        stopRecover = 0;
        isMoveBtnDown = false;
        skillButton = shootBehaviour.operation.isLeft ? UiController.Instance.LeftSkillBtn : UiController.Instance.RightSkillBtn;
        if (skillButton != null )  {
            // Subscribed only when a button exists, because CheckUseHeroSkill dereferences
            // skillButton on every energy change.
            OnChangeEnergy += new onChangeEnergy(CheckUseHeroSkill);
            skillButton.SetCDActive(false);
        }
    }

    /// <summary>
    /// Overwrites the inspector tuning with the hero's properties; moveSpeed also takes the
    /// property's sign, which resets any direction reversed at a bound.
    /// </summary>
    public void ReStart(ShootBehaviour sb)
    {
        consumeEnergyOnce = sb.playerProperty.ConsumeEnergyOnce;
        consumeEnergyContinue = sb.playerProperty.ConsumeEnergyContinue;
        consumeEnergyRate = sb.playerProperty.ConsumeEnergyRate;
        recoverEnergy = sb.playerProperty.RecoverEnergy;
        recoverRate = sb.playerProperty.RecoverRate;
        inertiaRate = sb.playerProperty.InertiaRate;
        moveSpeed = sb.playerProperty.MoveSpeed;
	}
    virtual protected void OnSetCurrentMoveEnergy(int value) {
        currentmoveEnergy = value;
    }
    protected void OnSetStopRecoverEnergy(int value) {
        stopRecover = value;
    }

    virtual public void StopRecoverEnergy() {
        // Nested stop and start calls stack; StartRecoverEnergy floors the count at zero so extra
        // starts cannot leave it negative.
        stopRecover++;
    }

    virtual public void StartRecoverEnergy() {
        stopRecover--;
        if (stopRecover < 0)
            stopRecover = 0;

    }

    /// <summary>
    /// Replaces the count outright and ignores any stacked calls.
    /// </summary>
    public void SetStopRecoverEnergy(int num) {
        stopRecover = num;
    }

    //触发天赋
    protected void ExecuteTalent() {
        // Runs after every energy consumption, firing each talent whose CanNotUseTalent returns
        // true while its hero's object is active.
        foreach(TalentBase t in talentList)
            if(t.CanNotUseTalent() && t.shootBehaviour.gameObject.activeSelf)
                t.ExecuteTalent();

    }

    abstract public void SetInitPosition(IHeroType[] hero,Transform energyPos, float energySpacing, bool isLeft, params Talent[][] talent);

    #region NoMove
    public void NoMove() {
        ++moveEnabled;
    }
    #endregion
    #region 重置主动技方法
    public void ResetMoveEnergy() {
        // Refills to the maximum without the setter, so OnSetCurrentMoveEnergy and OnChangeEnergy
        // subscribers are not triggered; only the energy manager is updated.
        currentmoveEnergy = moveEnergyNum;
        Singleton<TalouEnergyManager>.Instance.ChangeEnergy(operation.isLeft, currentMoveEnergy);
    }

    public void StartMove()
    {
                
            // Floors at zero, so a StartMove without a matching NoMove changes nothing.
            if (moveEnabled > 0)
                --moveEnabled;
    }
    #endregion
    #region 复活
    //复活时调用
    abstract public void Resurgence();
    #endregion

    #region 烟花
    public void PlayFireworks(string sceneName) {
        StartCoroutine(playFireworks(sceneName));
    }

    public void PlayFireworks() {
        StartCoroutine(playFireworks(null));
    }
    /// <summary>
    /// Places a winner icon above the other side's player, spawns the Victory effects 0.5 s apart,
    /// then either transitions in place, cleans up and restarts the round through WaitReadyFire, or
    /// transitions to the given scene.
    /// </summary>
    IEnumerator playFireworks(string sceneName) {
        MoveBehaviour temp = operation.isLeft ?GameController.Instance.rightPlayer : GameController.Instance.leftPlayer;
        //播放胜利音效
        SoundManager.instance.Play("winnerBom");
        GameObject go = Instantiate(GameController.Instance.winnerIcon, temp.shootBehaviour.hpPos.position + new Vector3(0, 0.5f, 0), Quaternion.identity, temp.transform);
        // The icon's x scale follows this hero's playerNormal, so it faces with this side.
        go.transform.localScale = new Vector3(shootBehaviour.playerNormal,1,1);
        int len = winPosY.Length;
        Effect[] eff = new Effect[len];
        for (int i = 0; i < len; i++) {
            //位置修复，由Z=12调到Z=19.6
            eff[i] = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Victory_eff", new Vector3(-shootBehaviour.playerNormal*12, winPosY[i],19.6f), Quaternion.identity);
            eff[i].Play(null);
            eff[i].transform.localScale = new Vector3(-shootBehaviour.playerNormal, 1, 1);
            yield return new WaitForSeconds(0.5f);
        }
        if (string.IsNullOrEmpty(sceneName)) {
            yield return UiController.Instance.Transition();
            foreach (Effect e in eff) {
                e.Destroy();
            }
            Destroy(go);
            yield return WaitReadyFire();
        } else {
            yield return UiController.Instance.Transition(sceneName);
        }
    }
    #endregion
    #region 准备技能释放
    public void WaitReady() {
        StartCoroutine(WaitReadyFire());
    }

    /// <summary>
    /// Disabling the component stops Unity from calling FixedUpdate, so the player cannot move or
    /// recover energy during the 2-second wait while the hero component stays enabled.
    /// </summary>
    virtual protected IEnumerator WaitReadyFire() {
        this.enabled = false;
        shootBehaviour.enabled = true;
        yield return new WaitForSeconds(2);
        if (UiController.Instance.blackPanel != null)
            UiController.Instance.blackPanel.gameObject.SetActive(false);
        this.enabled = true;
        shootBehaviourEnabled = true;
        shootBehaviour.enabled = true;
    }
    #endregion


    #region 执行
    private void FixedUpdate() {
        // The cooldown advances before movement in each physics step.
        if (isTiming) {
            CDEnter();
        }
        OnFixedUpdate();
    }
    //允许更改的东西
    virtual protected void OnFixedUpdate() {

        if (operation.move == (int)Move.Start) {
            StateChange(PlayerState.Move);
            //开启 滑行的音源
            audioSource.enabled = true;
            ConsumeEnergyContinue();
            // The bound test uses the position from before this step, so a step can pass the
            // bound; for example, max 5, y 4.9, speed 10, step 0.02 gives 5.1, and the reversed
            // speed brings it back on the next step.
            if (transform.position.y >= maxHeigh || transform.position.y <= minHeigh) {
                moveSpeed = -moveSpeed;
                // The flag is true when the new speed points up.
                UiController.Instance.SetMoveSprite(operation.isLeft, moveSpeed > 0);
            }
            height += moveSpeed * Time.fixedDeltaTime;
            absSpeed = height;
            transform.position = new Vector3(transform.position.x, height, transform.position.z);
        } else if (operation.move == (int)Move.Stop) {
            // PrepareInertance sets move to None, so this branch runs once per release.
            moveStopTime = Time.time;
            ConsumeEnergyOnce();
            PrepareInertance();
        }
        if (isInertia) {
            StartInertance();
        }
        //当角色站立并且主动技小于最大值的时候
        if (!CheckPlayerState(PlayerState.Move) && currentMoveEnergy < moveEnergyNum && !isInertia && !isStopRecoverEnergy)
        {
            PersistRecoverMoveEnergy();
        }
        else if (recoverTimer != 0)
        {
            recoverTimer = 0;
        }
    }
    /// <summary>
    /// 持续回复主动技能
    /// </summary>
    public void PersistRecoverMoveEnergy() {
        if (currentMoveEnergy >= moveEnergyNum)
            return;
        // Inside FixedUpdate Unity returns the fixed step here; for example, rate 1 and step 0.02
        // add recoverEnergy every 50 steps.
        recoverTimer += Time.deltaTime;
        if (recoverTimer >= recoverRate) {
            RecoverMoveEnergy(recoverEnergy);
            recoverTimer = 0;
        }
    }

    public void RecoverMoveEnergy(int energy)
    {
        currentMoveEnergy += energy;
        if (OnChangeEnergy != null)
        {
            OnChangeEnergy(currentMoveEnergy);
        }
        if (currentMoveEnergy >moveEnergyNum)
        {
            currentMoveEnergy = moveEnergyNum;
        }
        Singleton<TalouEnergyManager>.Instance.ChangeEnergy(operation.isLeft, currentMoveEnergy);
    }
    #endregion
    /// <summary>
    /// Tracks total hits and the current streak, and a miss resets the streak; hit, hit, miss, hit
    /// gives hitNum 3, doubleHit 1 and maxDoubleHit 2.
    /// </summary>
    virtual public void RecordNumberOfHits(bool isHit) {
        if (isHit) {
            hitNum++;
            doubleHit++;
            if (doubleHit > maxDoubleHit)
                maxDoubleHit = doubleHit;
        } else
            doubleHit = 0;
    }

    #region 获取当前状态时
    public PlayerState GetPlayerState() {
        return playerState;
    }
    virtual public void StateChange(PlayerState state) {
        playerState = state;
    }

    public bool CheckPlayerState(PlayerState state) {
        return playerState == state;
    }
    #endregion
    #region 主动技消耗 值减少

    //ConsumeEnergy 是减的值 , RecoverEnergy 是加的值
    public delegate void onChangeEnergy(int energy);
    public onChangeEnergy OnChangeEnergy;

    //消耗主动技
    virtual public void  ConsumeEnergy(int energy) {
        currentMoveEnergy -= energy;
        if (OnChangeEnergy != null)
        {
            OnChangeEnergy(currentMoveEnergy);
        }
        if (currentMoveEnergy <= 0) {
            currentMoveEnergy = 0;
            if (operation.move == (int)Move.Start) {
                PrepareInertance();
            }
        }
        ExecuteTalent();
        Singleton<TalouEnergyManager>.Instance.ChangeEnergy(operation.isLeft, currentMoveEnergy);
    }
    // 移动一次 消耗主动技的方法
    public void ConsumeEnergyOnce() {

        // No charge when the hero cannot afford the cost or the timer has already passed the
        // interval.
        if (consumeTimer > consumeEnergyRate || currentMoveEnergy < consumeEnergyOnce) {

            return;
        }
        // Rolls 0–100 and skips the charge below notConsumeMoveEnergyRate, which works as a
        // percent chance of a free move; with 30, a roll of 12 is free and a roll of 45 is
        // charged.
        if (Define.XRandom.Range(0f, 100) >= shootBehaviour.extraAttributes.notConsumeMoveEnergyRate)
            ConsumeEnergy(consumeEnergyOnce);

    }
    //消耗主动技方法。(继续消耗)
    public void ConsumeEnergyContinue() {
            // Charges once per interval with the same free-move roll; rate 0.5 and step 0.02 give
            // one roll every 25 steps.
            consumeTimer += Time.deltaTime;
            if (consumeTimer >= consumeEnergyRate) {
                float f = Define.XRandom.Range(0f, 100);
                if (f >= shootBehaviour.extraAttributes.notConsumeMoveEnergyRate)
                    ConsumeEnergy(consumeEnergyContinue);
                consumeTimer = 0;
            }

    }
    #endregion

    #region 惯性消失
    //惯性
    public void PrepareInertance() {
        // Setting move to None ends the Start branch in OnFixedUpdate; the glide keeps speed and
        // direction in separate fields.
        StateChange(PlayerState.Inertia);
        operation.move = (int)Move.None;
        currrentInertia = Mathf.Abs(moveSpeed);
        positiveAndNegativeValue = (int)Mathf.Sign(moveSpeed);
        consumeTimer = 0;
        isInertia = true;
    }
    virtual public void StartInertance() {
        if (operation.move == (int)Move.Start) {
            isInertia = false;
            return;
        }

        // Past a bound, the glide clamps to the bound it was heading for and reverses both its
        // direction and moveSpeed, so the next move also heads away from that bound.
        if (height > maxHeigh || height < minHeigh) {
            if (positiveAndNegativeValue > 0)
                height = maxHeigh;
            else
                height = minHeigh;
            positiveAndNegativeValue = -positiveAndNegativeValue;

            moveSpeed = -moveSpeed;
            UiController.Instance.SetMoveSprite(operation.isLeft, moveSpeed > 0);
        }
        height = height + currrentInertia * positiveAndNegativeValue * Time.fixedDeltaTime;
        absSpeed = height;
        transform.position = new Vector3(this.transform.position.x, height, this.transform.position.z);
        // Deceleration is a fixed amount per physics step and is not scaled by time; speed 10 with
        // rate 0.5 stops after 20 steps.
        currrentInertia -= inertiaRate;
        if (currrentInertia <= 0) { //惯性速度为零的时候
            isInertia = false;
            recoverTimer = 0;
            audioSource.enabled = false;
			operation.move = (int)Move.None;
            // On stopping, reload when the magazine is empty (with capacity above zero) or a
            // reload is pending; otherwise go Idle only if still in Inertia, so a state set
            // meanwhile is kept.
            if ((shootBehaviour.currentBulletNum <= 0 && shootBehaviour.bulletCapacity>0) || shootBehaviour.isReload) {   
                shootBehaviour.animator.ResetTrigger("Idle");
                shootBehaviour.PrepareReload();
            }else if( CheckPlayerState(PlayerState.Inertia))
                StateChange(PlayerState.Idle);
        }
    }
    #endregion
    #region 中弹
    public void TakeHit() {
        // Only when canNotHit is true: an active move becomes Stop, so the next step charges the
        // one-off cost and glides, and isHit is flagged.
        if(canNotHit){
            if(operation.move == ((int)Move.Start)){
                operation.move = (int)Move.Stop;
            }
            isHit = true;
        }
    }
    #endregion

    #region 主动技能
    public float commonHeroSkillCD = 0;//主动技共同CD
    public float cdTime = 0;
    public bool isTiming = false;
    //移动端开始计时
    public void StartClocking() {
        // When connected, this object is assumed to be a NetWorkingMove; the cast throws
        // otherwise.
        if(GameController.connected){
            ((NetWorkingMove)(object)this).isSkill = false;
        }
        // Starting while already timing does nothing, so repeated calls cannot restart the
        // countdown.
        if (skillButton != null && !isTiming) {
            cdTime = commonHeroSkillCD;
            isTiming = true;
        }
    }
    //计时
    public void CDEnter() {
        cdTime -= Time.fixedDeltaTime;
        // The fill ratio runs from 1 to 0; with a 5-second cooldown it is 0.5 after 2.5 s.
        skillButton.SetCDValue(cdTime / commonHeroSkillCD);
        if (cdTime <= 0) {
            cdTime = 0;
            skillButton.SetCDActive(false);
            isTiming = false;
        }
    }

    //技能CD
    public void ResetCD() {
        // Unity's object bool check, which also catches a destroyed button.
        if (!skillButton)
            return;
        cdTime = 0;
        skillButton.SetCDActive(false);
        Debug.LogError("isTiming = false");
        isTiming = false;
        skillButton.interactable = true;
    }

    /// <summary>
    /// 检测是否能够释放英雄大招， 如果不能释放则disable , 能则enable， 如果disable则不响应点击操作
    /// </summary>
    /// <param name="moveEnergy">主动技数值</param>
    void CheckUseHeroSkill(int moveEnergy) {
        // Changes the button only when affordability flips, so repeated energy updates cause no
        // redundant UI calls.
        if (!shootBehaviour.isEnable)
            return;
        if (moveEnergy < shootBehaviour.heroSkill.consume) {
            if (skillButton.interactable) {
				skillButton.interactable = false;
                skillButton.SetDisableActive (true);
			}
        } else if(!skillButton.interactable){
			skillButton.interactable = true;
			skillButton.SetDisableActive(false);
		}
    }
    #endregion

    #region 3v3 英雄切换
    public List<TalentBase> talentList = new List<TalentBase>();


    //换英雄的方法
    virtual protected IEnumerator ExChangeHero(int index) {     
        // Closes the old hero and plays the effect 9.65 above; after 0.2 s it makes the given
        // index current, resets the hero and charges the cost (0 when connected). ConsumeEnergy
        // already notifies subscribers, so they hear the change twice.
        heroList[lastHeroIndex].Close();
        Effect eff = GenericityPool<Effect>.GetGameObject("Effect/Skills", "Skill_ChangeHeroEff",
            new Vector3(transform.position.x, transform.position.y + 9.65f, transform.position.z) , Quaternion.Euler(-90, 0, 0));
        //播放技能消耗一个英雄出现的动画
        eff.Play(transform);
        //播放音效
        SoundManager.instance.Play("3v3changeHeroEff");
        yield return new WaitForSeconds(0.2f);
        //下次切换时开始在当前index之上开始切换。
        lastHeroIndex = index;
        currentHeroIndex = index;
        shootBehaviour = heroList[index];
        shootBehaviour.Reset();
        shootBehaviour.changeHeroTime = Time.time;
        ConsumeEnergy(GameController.connected? 0 : exChangeConsume);
        if(OnChangeEnergy != null)
            OnChangeEnergy(currentMoveEnergy);
    }

    protected void StatisticsExChangeHeroCD(int currentHero) {
        if(switchBtn != null)
            switchBtn.StartComputingCD(currentHero);
    }

    public void ExChangeHeroCDFinish(int index) {
        isExChangeDown[index] = false;
    }

    abstract public void ExChangeHeroByDie();

    /// <summary>
    /// Round-robin search starting after the current index for a living, exchange-enabled hero;
    /// with three heroes and current 2, it checks 0, 1 and then 2.
    /// </summary>
    protected IEnumerator ExChangeHero(float time, int conseme) {
        bool isChange = false;
        for (int i = 0; i < heroList.Count; i++) {
            currentHeroIndex++;
            currentHeroIndex %= heroList.Count;
            if (!heroList[currentHeroIndex].isDie
                && heroList[currentHeroIndex].isExChangeEnable) {
                isChange = true;
                shootBehaviour = heroList[currentHeroIndex];
                break;
            }
        }
        if (!isChange) {
            // After a failed search the index has come back to where it started, so a living
            // current hero is kept even if it is not exchange-enabled; otherwise the index moves
            // on to the next living hero.
            while (heroList[currentHeroIndex].isDie) {
                currentHeroIndex++;
                currentHeroIndex %= heroList.Count;
            }
        }
        // The caller's delay comes before the old hero is closed and the effect is played.
        yield return new WaitForSeconds(time);
        heroList[lastHeroIndex].Close();
        //播放技能消耗一个英雄出现的动画
        lastHeroIndex = currentHeroIndex;
        Effect eff = GenericityPool<Effect>.GetGameObject("Effect/Skills", "Skill_ChangeHeroEff",
            new Vector3(transform.position.x, transform.position.y + 9.65f, transform.position.z) , Quaternion.Euler(-90, 0, 0));
        eff.Play(transform);
        //播放音效
        SoundManager.instance.Play("3v3changeHeroEff");
        lastHeroIndex = currentHeroIndex;
        yield return new WaitForSeconds(0.2f);
        shootBehaviour = heroList[currentHeroIndex];
        if(switchBtn!=null)
            switchBtn.SetSelectBtn(currentHeroIndex);
        shootBehaviour.Reset();
        if (OnChangeEnergy != null)
            OnChangeEnergy(currentMoveEnergy);
    }

    //其他指挥官指定某个英雄角色充能量
    abstract public void ExChangeHeroByCommand(int index);
    #endregion

    #region ios or android
    /// <summary>
    /// Both methods only track whether the mobile move button is held.
    /// </summary>
    virtual protected void IosOrAndroidMove() {
        if (!isMoveBtnDown) {
            isMoveBtnDown = true;
        }
    }
    virtual protected void IosOrAndroidMoveStop() {
        if (isMoveBtnDown) {
            isMoveBtnDown = false;
        }
    }
    #endregion
}
