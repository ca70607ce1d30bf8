/*
 * Boss1 adds Idle, Fire and Skill states on top of the base approach and death. Idle drifts up and
 * down for StateChange seconds, then chooses Fire or Skill with equal odds. Fire triggers the
 * attack animation and drifts for a random time. Skill hides the head collider, calls in an enemy
 * wave and repeated waves of three supporting gunners, and ends its loop with the SkillOff
 * animation once enough damage has been taken. Each state retags the head and body colliders
 * between Enemy and Vital. On death, explosion effects play one after another at the DiePoints
 * children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss1 : Boss
{
    float idleEnterTime;
    int range;
    float fireEnterTime;
    float fireMoveTime;
    float skillEnterTime;
    float accumulateDamage;
    bool isCallArmy;
    bool isSkillOn;

    Collider head;
    Collider body;

    List<Transform> diePoints;

    protected override void OnAwake()
    {
        // The base call must run first because it creates the audio source that PlaySound uses.
        base.OnAwake();
        enemyDisplay = transform.Find("bossbody").gameObject.AddComponent<EnemyDisplay>();
        head = transform.Find("Head").GetComponent<Collider>();
        body = transform.Find("Body").GetComponent<Collider>();
        head.AddEnemyInCollider(this);
        body.AddEnemyInCollider(this);
        // Both hit colliders start switched off; OnApproachExit turns them on once the boss has
        // arrived.
        head.AddColliderSwitch(false);
        body.AddColliderSwitch(false);
        diePoints = new List<Transform>();
        diePoints.AddRange(transform.Find("Bone003/DiePoints").GetComponentsInChildren<Transform>());
        // GetComponentsInChildren also returns the DiePoints transform itself as the first entry,
        // so it is removed and only the child points remain.
        diePoints.RemoveAt(0);
        Debug.Log(diePoints.Count);
    }

    protected override void OnStart()
    {
        base.OnStart();
        EnemyState idleState = new EnemyState(OnIdleEnter, OnIdleUpdate, null, EnemyStateManager.EnemyBehavior.Fire, EnemyStateManager.EnemyBehavior.Skill);
        AddState(EnemyStateManager.EnemyBehavior.Idle, idleState);
        EnemyState fireState = new EnemyState(OnFireEnter, OnFireUpdate, null, EnemyStateManager.EnemyBehavior.Idle);
        AddState(EnemyStateManager.EnemyBehavior.Fire, fireState);
        EnemyState skillState = new EnemyState(OnSkillEnter, OnSkillUpdate, OnSkillExit, EnemyStateManager.EnemyBehavior.Idle);
        AddState(EnemyStateManager.EnemyBehavior.Skill, skillState);

        isCallArmy = false;
        // Keys and values are the same clip names. PlaySound looks clips up by key, and Destroy
        // unloads every value.
        audioNames.Add("boss1_die", "boss1_die");
        audioNames.Add("boss1_fire", "boss1_fire");
        audioNames.Add("boss1_skillBegin", "boss1_skillBegin");
        audioNames.Add("boss1_skillOn", "boss1_skillOn");
        audioNames.Add("boss1_skillOff", "boss1_skillOff");
    }

    #region 状态之间的共有的移动处理
    protected override void Move()
    {
        if (Vector3.Distance(transform.position, target) <= 0.1f)
        {
            transform.position = target;
            RefreshMoveTarget();
        }
        // Speed grows with the damage taken. At full health (1 - 1) * 0.7 = 0 is raised to the
        // floor of 0.1. At half health the factor is 0.35, and near death it approaches 0.7.
        float ratio = Mathf.Max((1 - currnetHp / hp) * 0.7f, 0.1f);
        transform.position += (target - transform.position).normalized * moveSpeed * ratio * Time.deltaTime;
    }

    void RefreshMoveTarget()
    {
        // range flips between 0 and 1 on every refresh. Each new target height is drawn between
        // the midpoint of MoveAround and one of its ends, so successive targets alternate between
        // the two halves of the band.
        range = range == 0 ? 1 : 0;
        target.y = Random.Range((bossConfig.MoveAround[0] + bossConfig.MoveAround[1]) / 2, bossConfig.MoveAround[range]);
        // A new speed is drawn for each leg; Move scales it further by remaining health.
        moveSpeed = Random.Range(bossConfig.Speed[0], bossConfig.Speed[1]);
    }

    void InIdle()
    {
        ChangeState(EnemyStateManager.EnemyBehavior.Idle);
    }
    #endregion

    #region Boss1的状态机处理
    #region Idle状态
    void OnIdleEnter()
    {
        idleEnterTime = Time.time;
        RefreshMoveTarget();
        // In Idle neither collider is tagged Vital; Fire marks the head as Vital and Skill marks
        // the body.
        head.tag = "Enemy";
        body.tag = "Enemy";
    }

    void OnIdleUpdate()
    {
        Move();
        if (Time.time - idleEnterTime < bossConfig.StateChange)
        {
            return;
        }
        // The int overload excludes its upper bound, so this yields 0 or 1, an even split between
        // Fire and Skill.
        if (Random.Range(0, 2) == 0)
        {
            ChangeState(EnemyStateManager.EnemyBehavior.Fire);
        }
        else
        {
            ChangeState(EnemyStateManager.EnemyBehavior.Skill);
        }
    }
    #endregion

    #region Fire状态
    void OnFireEnter()
    {
        animator.SetTrigger("Fire");
        fireEnterTime = Time.time;
        fireMoveTime = Random.Range(bossConfig.param3[0], bossConfig.param3[1]);
        RefreshMoveTarget();
        head.tag = "Vital";
        body.tag = "Enemy";
    }

    void OnFireUpdate()
    {
        // Drifting stops for the rest of the state once fireMoveTime has passed or the target is
        // reached. Because the distance check returns before Move runs, the target is not
        // refreshed here as it is in Idle.
        if (Time.time - fireEnterTime >= fireMoveTime || Vector3.Distance(transform.position, target) <= 0.1f)
        {
            return;
        }
        Move();
    }

    void Fire()
    {
        PlaySound("boss1_fire");
        // A boss on the right half is turned 180 degrees about y so the bullet faces left; the
        // same side flag is passed to Fire.
        EnemyBullet bullet = EnemyManager.Instance.GenEnemyBullet("Boss1_Bullet", firePoint.position, Quaternion.Euler(0, normal > 0 ? 180 : 0, 0));
        bullet.Fire(normal > 0 ? true : false, attackKind);
    }
    #endregion

    #region Skill状态
    void OnSkillEnter()
    {
        isSkillOn = false;
        animator.SetTrigger("SkillBegin");
        accumulateDamage = 0;
        // Starting the clock at -SkillsCD makes the cooldown check pass on the first frame that
        // skill_on is playing, because Time.time - (-CD) >= CD whenever Time.time >= 0.
        skillEnterTime = -bossConfig.SkillsCD;
        head.AddColliderSwitch(false);
        body.tag = "Vital";
        isCallArmy = false;
        PlaySound("boss1_skillBegin");
    }

    void OnSkillUpdate()
    {
        // Spawning waits for the animator to reach the skill_on state, not for the moment the
        // state is entered.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("skill_on"))
        {
            if (!isSkillOn)
            {
                isSkillOn = true;
                PlaySound("boss1_skillOn");
            }
            if (!isCallArmy)
            {
                isCallArmy = true;
                // The float draw is truncated by the int cast; for example, param2 {1, 4} almost
                // always gives a type of 1, 2 or 3.
                EnemyManager.Instance.SetEnemyType((int)Random.Range(bossConfig.param2[0], bossConfig.param2[1]));
                EnemyManager.Instance.isRefresh = true;
            }
            if (Time.time - skillEnterTime >= bossConfig.SkillsCD)
            {
                // Setting the stamp CD seconds ahead means the next check passes only 2 * SkillsCD
                // after this wave. With a cooldown of 3, a wave at t = 10 is followed by one at t
                // = 16.
                skillEnterTime = Time.time + bossConfig.SkillsCD;
                EnemyManager.Instance.GenerateCallFire(false, Random.Range(-1f, 7f), "#Light1Triangle");
                EnemyManager.Instance.GenerateCallFire(false, Random.Range(-1f, 7f), "#Light1Triangle");
                EnemyManager.Instance.GenerateCallFire(false, Random.Range(-1f, 7f), "#Light1Triangle");
            }
        }
    }

    void OnSkillExit()
    {
        isCallArmy = false;
        // Restores the head collider that OnSkillEnter switched off.
        head.AddColliderSwitch(true);
    }
    #endregion

    #region 死亡状态
    protected override void OnDieEnter()
    {
        base.OnDieEnter();
        PlaySound("boss1_die");
        StartCoroutine(DieEffectShow());
    }

    IEnumerator DieEffectShow()
    {
        // One explosion per die point, 0.3 seconds apart, so five points finish spawning after 1.2
        // seconds.
        for (int i = 0; i < diePoints.Count; i++)
        {
            Vector3 vec = diePoints[i].position;
            // z is forced to 1 so every effect is placed at the same depth, whatever the bone's z.
            vec.z = 1;
            Effect effect = GenericityPool<Effect>.GetGameObject("Effect/Monster/Bomb", "Bomb_Cricle_Monster", vec, Quaternion.identity);
            effect.Play(null, 0.5f);
            yield return new WaitForSeconds(0.3f);
        }
    }
    #endregion

    #region 靠近状态
    protected override void OnApproachExit()
    {
        head.AddColliderSwitch(true);
        body.AddColliderSwitch(true);
    }
    #endregion
    #endregion

    #region 被攻击状态
    /// <summary>
    /// Damage is counted toward the skill break only while the boss survives the hit and is in
    /// Skill. When the running total first reaches param1[0], SkillOff is triggered unless
    /// skill_off is already playing. After that the guard stops further counting, so the trigger
    /// fires at most once per skill.
    /// </summary>
    protected override bool OnTakeDamage(float damage)
    {
        if (base.OnTakeDamage(damage))
        {
            if (currentState == EnemyStateManager.EnemyBehavior.Skill)
            {
                if (accumulateDamage < bossConfig.param1[0])
                {
                    accumulateDamage += damage;
                    if (accumulateDamage >= bossConfig.param1[0])
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("skill_off"))
                        {
                            PlaySound("boss1_skillOff");
                            animator.SetTrigger("SkillOff");
                        }
                    }
                }
            }
        }
        return currnetHp > 0;
    }

    public override void NotTakeDamage()
    {
        // Plays the miss sound through SoundManager rather than the boss's own audio source.
        SoundManager.instance.Play("boss1_hit_miss");
    }
    #endregion

    /// <summary>
    /// Clears the manager's boss references and unloads every clip registered in audioNames.
    /// Destroy(gameObject) resolves to Unity's Object.Destroy because of its argument, not to this
    /// parameterless method.
    /// </summary>
    void Destroy()
    {
        EnemyManager.Instance.isHasBoss = false;
        EnemyManager.Instance.Boss = null;
        foreach (var item in audioNames.Values)
        {
            SoundManager.instance.RemoveAudioClip(item);
        }
        audioNames.Clear();
        Destroy(gameObject);
    }

    void PlaySound(string clip)
    {
        // Stopping first keeps only one boss clip sounding at a time. A key missing from
        // audioNames throws, so only the five names added in OnStart are valid here.
        audioSource.Stop();
        AudioClip ac = SoundManager.instance.GetAudioClip(audioNames[clip]);
        if (ac != null)
        {
            audioSource.PlayOneShot(ac);
        }
    }
}
