/*
 * Base boss behaviour, run as a per-frame state machine. Awake calls OnAwake, which adds a silent
 * audio source. Start creates the audio-name table and calls OnStart, which registers the Approach
 * and Die states and copies bossConfig.Health into both hp values, so Init must have been called
 * before Start. Start then enters Approach and shows the right-hand HP bar. Update runs the
 * current state and then the OnUpdate hook, and does neither while EnemyManager is paused. Damage
 * lowers currnetHp and switches to Die at zero. Subclasses extend the virtual hooks to add their
 * own states.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boss : EnemyBase
{
    private EnemyStateManager enemyStateManager;
    protected AudioSource audioSource;
    protected BossConfig bossConfig;
    protected AttackKind attackKind;
    protected Animator animator;
    protected Transform firePoint;
    protected Dictionary<string, string> audioNames;

    /// <summary>
    /// Reads the behaviour of whichever state the manager is running, so subclasses can branch on
    /// it without touching the manager.
    /// </summary>
    protected EnemyStateManager.EnemyBehavior currentState
    {
        get
        {
            return enemyStateManager.currentState.currentBehavior;
        }
    }

    /// <summary>
    /// Maximum health, set from bossConfig.Health in OnStart and used as the denominator for the HP
    /// bar.
    /// </summary>
    public override float hp
    {
        get;
        set;
    }
    /// <summary>
    /// Current health, starting equal to hp; OnTakeDamage lowers it and may push it below zero.
    /// </summary>
    public override float currnetHp
    {
        get;
        set;
    }

    protected float moveSpeed;
    protected Vector3 target;

    void Awake()
    {
        OnAwake();
    }

    void Start()
    {
        audioNames = new Dictionary<string, string>();
        enemyStateManager = new EnemyStateManager();
        OnStart();

        SetDefaultState(EnemyStateManager.EnemyBehavior.Approach);
        enemyStateManager.currentState.OnStateEnter();
        UiController.Instance.RightHp.gameObject.SetActive(true);
        UiController.Instance.RightHp.SetHpRatio((int)currnetHp, (int)hp);
    }
    /// <summary>
    /// Sign of the x position when the object is enabled: 1 on the right half, -1 on the left.
    /// Subclasses use it to choose bullet facing.
    /// </summary>
    protected float normal;
    void OnEnable()
    {
        normal = Mathf.Sign(transform.position.x);
    }

    void Update()
    {
        if (EnemyManager.Instance.isPause)
        {
            return;
        }
        enemyStateManager.ExecuteCurrentState();
        OnUpdate();
    }

    public void Init(string bossName)
    {
        // Both lookups go through the loaded definition tables: the boss name selects its config,
        // and the config's AttackKind key selects the attack data passed to bullets.
        bossConfig = (BossConfig)LoadDefineFile<BossConfig>.DataDict[bossName];
        attackKind = (AttackKind)LoadDefineFile<AttackKind>.DataDict[bossConfig.AttackKind];
    }

    protected virtual void OnAwake()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.loop = false;
        audioSource.playOnAwake = false;
    }

    protected virtual void OnStart()
    {
        // The states registered below go into this instance, which replaces the one Start assigned
        // just before calling OnStart.
        enemyStateManager = new EnemyStateManager();
        animator = GetComponent<Animator>();
        firePoint = transform.Find("FirePoint");
        EnemyState dieState = new EnemyState(OnDieEnter, OnDieUpdate, OnDieExit);
        // Idle is passed along with the approach callbacks, and OnApproachUpdate switches to Idle
        // on arrival; Boss1 is the class that registers the Idle state.
        EnemyState approachState = new EnemyState(OnApproachEnter, OnApproachUpdate, OnApproachExit, EnemyStateManager.EnemyBehavior.Idle);
        AddState(EnemyStateManager.EnemyBehavior.Approach, approachState);
        AddState(EnemyStateManager.EnemyBehavior.Die, dieState);
        hp = bossConfig.Health;
        currnetHp = hp;
    }

    protected virtual void OnUpdate()
    {
    }

    #region 状态机处理
    protected virtual void Move()
    {
        // Moves at a constant speed toward target. When the boss sits exactly on the target,
        // normalized gives a zero vector and it stays put.
        transform.position += (target - transform.position).normalized * moveSpeed * Time.deltaTime;
    }

    protected void AddState(EnemyStateManager.EnemyBehavior eb, EnemyState es)
    {
        enemyStateManager.AddEnemyState(eb, es);
    }

    protected void SetDefaultState(EnemyStateManager.EnemyBehavior eb)
    {
        enemyStateManager.SetDefaultState(eb);
    }

    protected void ChangeState(EnemyStateManager.EnemyBehavior eb)
    {
        enemyStateManager.ChangeState(eb);
    }
    #endregion

    #region 受伤处理
    /// <summary>
    /// 返回true代表受伤之后还活着
    /// 返回false代表Boss死了
    /// </summary>
    protected virtual bool OnTakeDamage(float damage)
    {
        // Once the boss is at or below zero, later hits are ignored, so the HP bar is not touched
        // again and Die is not re-entered.
        if (currnetHp <= 0)
        {
            return false;
        }
        currnetHp -= damage;
        // The bar is refreshed before the death check, so it also receives negative values.
        UiController.Instance.RightHp.ReduceHaemal(currnetHp, hp);
        if (currnetHp <= 0)
        {
            ChangeState(EnemyStateManager.EnemyBehavior.Die);
        }
        return currnetHp > 0;
    }

    public override void TakeDamageFromDeBuff(float damage, int numberoftimes)
    {
    }

    public override void TakeDamage(float damage)
    {
        OnTakeDamage(damage);
    }

    public override void TakeDamage(float damage, bool ishit, bool ishead, Define.ServerFire fire, bool ignore)
    {
        OnTakeDamage(damage);
    }

    //没有受伤 用于爆炸没有击中Boss
    public override void NotTakeDamage()
    {
    }

    public override void AddHp(float hp)
    {
    }
    #endregion

    #region 死亡状态
    protected virtual void OnDieEnter()
    {
        animator.SetTrigger("Die");
    }

    protected virtual void OnDieUpdate()
    {
    }

    protected virtual void OnDieExit()
    {
    }
    #endregion

    #region 靠近状态

    protected virtual void OnApproachEnter()
    {
        // The approach always ends at x = -10.4, keeping the current height and depth.
        target = new Vector3(-10.4f, transform.position.y, transform.position.z);
    }

    protected virtual void OnApproachUpdate()
    {
        // Lerp with factor ApearSpeed * deltaTime covers a fixed fraction of the remaining
        // distance each frame, so the boss slows as it nears the target. For example, ApearSpeed 2
        // at 60 fps covers about 3.3% per frame. The 0.1 snap below is what ends the approach.
        Vector3 pos = Vector3.Lerp(transform.position, target, bossConfig.ApearSpeed * Time.deltaTime);
        transform.position = pos;
        if (Vector3.Distance(transform.position, target) <= 0.1f)
        {
            transform.position = target;
            ChangeState(EnemyStateManager.EnemyBehavior.Idle);
        }
    }

    protected virtual void OnApproachExit()
    {
    }
    #endregion
}
