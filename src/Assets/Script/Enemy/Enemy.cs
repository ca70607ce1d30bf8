/*
 * Base behaviour for pooled enemies. OnAwake builds the health bar, caches body parts and binds
 * the bomb actions. OnStart resets the enemy from its define-file record for a round. Move and
 * OnUpdate advance by Time.deltaTime and are called from outside. Hits, debuffs and collisions
 * feed shared hit-point logic that flashes the body. A death by damage may run a bomb that tests
 * the other enemies in EnemyManager's group against a circle, fan or wall area and applies damage,
 * slow or stop to those inside. Slow and stop live on the target as timers in takeBombTypes and
 * are undone from speedScale when they expire.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public abstract class Enemy : EnemyBase
{
    #region 物理状态参数
    /// <summary>
    /// Flat footprint in world x/y used by the IsHit tests. width and heigh are half-extents, since
    /// subclasses store half the collider size and IsHit1 adds them directly. radius is used by
    /// circle shapes.
    /// </summary>
    public struct SizeInfo
    {
        public float x;
        public float y;
        public float width;
        public float heigh;
        public float radius;
    }

    /// <summary>
    /// Chooses which overlap test CircleBomb and RectBomb apply to a target. Neither switch has a
    /// Fan case, so a Fan-typed target is never caught by a bomb.
    /// </summary>
    public enum ColliderType
    {
        Rect = 0,
        Circle = 1,
        Fan = 2
    }
    public delegate bool IsHit(float x1, float y1, float[] c1, float x2, float y2, float[] c2);
    /// <summary>
    /// Sign of the spawn x, set in OnStart. Mathf.Sign gives 1 for zero, so only enemies that
    /// started at negative x react to Tower collisions.
    /// </summary>
    protected float normal;

    public ColliderType colliderType = ColliderType.Rect;

    public bool isDie { get; protected set; }
    /// <summary>
    /// Seconds of freeze after a direct hit. OnTakeDamage sets it to 0.1, and Move counts it down
    /// instead of moving.
    /// </summary>
    protected float hitStopTime;
    public int colliderDamage { get; protected set; }
    public override float currnetHp { get; set; }
    public override float hp { get; set; }

    /// <summary>
    /// Keeps the base velocity rolled in OnStart; speed below is the working copy that ForwardMove
    /// uses.
    /// </summary>
    public Vector3 Speed { get; private set; }
    protected Vector3 speed;
    protected MoveKind moveKind;
    /// <summary>
    /// Movement multiplier that starts at 1. A stop subtracts 1 and a slow subtracts its amount.
    /// Move does nothing while it is zero or less, and expiry in ComputeUnusualState adds the same
    /// amounts back.
    /// </summary>
    public float speedScale { get; set; }
    /// <summary>
    /// While above zero, Wall collisions are ignored. OnStart resets it to 0.
    /// </summary>
    public int isColliderWall { get; set; }

    private bool isBomb = false;
    private bool isRecordScore = false;
    public EnemyObject enemyObject { get; protected set; }
    /// <summary>
    /// True while the OnHit flash runs. A hit during the flash only resets the colour to yellow
    /// rather than starting a second coroutine.
    /// </summary>
    public bool isHit;
    private Color hitColor = new Color();

    private Color hitEndColor = new Color(0, 0, 0, 1);
    Effect tailEffect;

    /// <summary>
    /// Debuff visuals attached to this enemy, keyed by debuff. They are destroyed when the debuff
    /// expires or in CommonDie.
    /// </summary>
    public Dictionary<DeadKind, Effect> deadKindEffectDict = new Dictionary<DeadKind, Effect>();
    /// <summary>
    /// Maps this enemy's DeadKind to the action its bomb applies to each enemy caught. OnAwake
    /// fills only Damage, Slow and Stop, and Bomb indexes it directly.
    /// </summary>
    Dictionary<DeadKind, Action<Enemy>> enemyBomb = new Dictionary<DeadKind, Action<Enemy>>();
    /// <summary>
    /// Active debuffs on this enemy. Each array holds [elapsed seconds, duration, slow amount]; the
    /// third entry exists only for Slow.
    /// </summary>
    public Dictionary<DeadKind, float[]> takeBombTypes = new Dictionary<DeadKind, float[]>();
    /// <summary>
    /// Optional visual hook that BombExecute runs before the bomb logic; subclasses assign it in
    /// OnAwake.
    /// </summary>
    protected Action<BombShape, DeadKind> bombEffectShow;
    #endregion

    #region Element        
    protected Animator animator;
    protected Collider collider;
    protected Transform self;
    protected Transform top;
    protected Transform tail;
    protected UiDisplay uiDisplay;
    /// <summary>
    /// Time.time of the last health update. UpdateUiDisPlay hides the bar 4 seconds after it.
    /// </summary>
    private float uiDisplayShowTime;
    #endregion

    /// <summary>
    /// Collision sizes filled by the subclass SetCollider and copied into GetSize.
    /// </summary>
    public float width = 0;
    public float heigh = 0;
    public float radius = 0;
    Material bodyMaterial;

    /// <summary>
    /// Per-frame movement step. Move calls it only while alive, not stopped and not in hit-stop.
    /// </summary>
    protected abstract void OnMove();

    public override void AddHp(float hp)
    {
    }

    private void Awake()
    {
        OnAwake();
        hitEndColor = new Color(0, 0, 0, 1);
    }
    protected virtual void OnAwake()
    {
        // One health bar per enemy is loaded from Resources and placed under the secondary UI
        // root. It stays hidden until SetHpShow.
        uiDisplay = Instantiate(Resources.Load<UiDisplay>("UiDisplay"));
        uiDisplay.transform.SetParent(UiController.Instance.viceUiTransform);
        uiDisplay.InitHp(false);
        uiDisplay.gameObject.SetActive(false);

        // Needs a child "monster" with a grandchild "monster_1" carrying a Renderer, otherwise
        // these calls throw. Renderer.material returns a per-renderer instance, so colour changes
        // affect only this enemy.
        self = transform.Find("monster");
        GameObject bodyObj = self.Find("monster_1").gameObject;
        bodyMaterial = bodyObj.GetComponent<Renderer>().material;
        enemyDisplay = bodyObj.AddComponent<EnemyDisplay>();
        // top anchors the health bar. tail, when present, anchors the trail effect.
        top = transform.Find("TopPos");
        tail = transform.Find("TailPos");
        animator = self.GetComponent<Animator>();

        takeBombTypes = new Dictionary<DeadKind, float[]>();
        self.gameObject.AddComponent<EnemyAnimationEvent>();
        enemyBomb = new Dictionary<DeadKind, Action<Enemy>>();
        // The lambdas are bound to this instance, so the damage, slow amount and stop time come
        // from the dying enemy's own enemyObject.
        enemyBomb.Add(DeadKind.Damage, (enemy) => CauseEnemyDamage(enemy));
        enemyBomb.Add(DeadKind.Slow, (enemy) => EnemySlow(enemy));
        enemyBomb.Add(DeadKind.Stop, (enemy) => EnemyStop(enemy));
        deadKindEffectDict = new Dictionary<DeadKind, Effect>();
    }

    /// <summary>
    /// Resets a pooled enemy for reuse from the record keyed by enemy. Max hp grows by 15% of base
    /// per round; for example, base 100 in round 2 gives 100 + 100 * 0.3 = 130.
    /// </summary>
    public virtual void OnStart(string enemy, int roundNum)
    {
        // Must run before collider.enabled below. Subclass overrides assign and register the
        // collider only on the first call.
        SetCollider();
        isColliderWall = 0;
        isRecordScore = true;
        isBomb = true;
        isDie = false;
        enemyObject = (EnemyObject)LoadDefineFile<EnemyObject>.DataDict[enemy];
        hp = enemyObject.Hp + enemyObject.Hp * (0.15f * roundNum);
        currnetHp = hp;
        colliderDamage = (int)enemyObject.ColliderDamage;
        // With probability Chance the [min, max] range comes from SpeedMax, otherwise from
        // SpeedMin. With Chance 0.3, a roll of 0.2 picks SpeedMax, and the x speed is then rolled
        // inside that range.
        float[] speedTemp = UnityEngine.Random.Range(0f, 1f) < enemyObject.Chance ? enemyObject.SpeedMax : enemyObject.SpeedMin;
        Speed = new Vector3(UnityEngine.Random.Range(speedTemp[0], speedTemp[1]), 0, 0);
        speed = Speed;
        moveKind = enemyObject.MoveKind;
        // Jumping enemies skip the Run trigger.
        if ((moveKind != MoveKind.jump) && animator)
        {
            animator.SetTrigger("Run");
        }
        // Restores full opacity after an earlier Hide fade.
        bodyMaterial.SetColor("_Color", Color.white);
        collider.enabled = true;
        speedScale = 1;
        normal = Mathf.Sign(transform.position.x);
        isHit = false;
        if (tail != null)
        {
            // The pooled trail is played attached to tail, so it follows the enemy until CommonDie
            // destroys it.
            tailEffect = GenericityPool<Effect>.GetGameObject("Effect/Monster", "Plane_trail", tail.position, Quaternion.identity);
            tailEffect.PlayAndDontDestroy(tail);
        }
    }

    protected virtual void SetCollider()
    {
        FunctionExtend.AddEnemyInCollider(collider, this);
    }

    /// <summary>
    /// Ticks debuff timers and the health-bar timeout. It does not move the enemy; Move does that.
    /// </summary>
    public void OnUpdate()
    {
        ComputeUnusualState();
        UpdateUiDisPlay();
    }

    /// <summary>
    /// Emission flash that starts yellow and moves 5*deltaTime of the way to black each frame. At
    /// 60 fps that is about 8% per frame, so red falls below 0.1 after about 27 frames; the colour
    /// then snaps to black and the loop ends.
    /// </summary>
    private IEnumerator OnHit()
    {
        isHit = true;
        hitColor = Color.yellow;
        while (isHit)
        {
            hitColor = Color.Lerp(hitColor, hitEndColor, 5 * Time.deltaTime);
            if (hitColor.r <= 0.1f)
            {
                hitColor = hitEndColor;
                isHit = false;
            }
            bodyMaterial.SetColor("_EmissionColor", hitColor);
            yield return null;
        }
    }

    /// <summary>
    /// Keeps the visible bar on the top anchor and hides it 4 seconds after the last health change.
    /// </summary>
    private void UpdateUiDisPlay()
    {
        if (uiDisplay.gameObject.activeSelf)
        {
            uiDisplay.transform.position = top.transform.position;
            if ((Time.time - uiDisplayShowTime) >= 4)
            {
                uiDisplay.gameObject.SetActive(false);
            }
        }
    }

    public SizeInfo GetSize()
    {
        return new SizeInfo
        {
            x = transform.position.x,
            y = transform.position.y,
            radius = this.radius,
            width = this.width,
            heigh = this.heigh
        };
    }

    public virtual void Fire() { }

    /// <summary>
    /// Returns at once when dead or when speedScale &lt;= 0, so hit-stop also does not count down
    /// while stopped. While hitStopTime is positive it is only reduced, so each direct hit freezes
    /// movement for 0.1 s.
    /// </summary>
    public void Move()
    {
        if ((currnetHp <= 0) || (speedScale <= 0))
        {
            return;
        }
        if (hitStopTime <= 0)
        {
            OnMove();
        }
        else
        {
            hitStopTime -= Time.deltaTime;
        }
    }
    protected void ForwardMove()
    {
        // OnStart sets only speed.x, so this moves horizontally; speed 2 at scale 0.5 covers 1
        // unit per second.
        transform.position += speed * speedScale * Time.deltaTime;
    }

    /// <summary>
    /// Box-to-box overlap using half-extents. Centres 3 apart in x with half-widths 1 and 1.5 do
    /// not overlap, because 3 &gt; 2.5.
    /// </summary>
    protected bool IsHit1(SizeInfo size1, SizeInfo size2)
    {
        return (Mathf.Abs(size1.x - size2.x) <= (size1.width + size2.width)) && (Mathf.Abs(size1.y - size2.y) <= (size2.heigh + size1.heigh));
    }

    protected bool IsHit2(SizeInfo size1, SizeInfo size2)
    {
        // Circle-to-circle overlap: the centre distance must not exceed the sum of the radii.
        return Vector2.Distance(new Vector2(size1.x, size1.y), new Vector2(size2.x, size2.y)) <= (size1.radius + size2.radius);
    }

    /// <summary>
    /// Circle (size1) against an axis-aligned box (size2). The centre offset is clamped to the box
    /// half-extents, and the remainder is compared with the radius. A box with half-extents 1x1 at
    /// offset (3, 0.5) leaves (2, 0), so it hits only if the radius is at least 2.
    /// </summary>
    protected bool IsHit3(SizeInfo size1, SizeInfo size2)
    {
        float xdis = Mathf.Abs(size1.x - size2.x);
        float ydis = Mathf.Abs(size1.y - size2.y);
        float x = Mathf.Min(size2.width, xdis);
        float y = Mathf.Min(size2.heigh, ydis);
        return Mathf.Pow((xdis - x), 2) + Mathf.Pow((ydis - y), 2) <= Mathf.Pow(size1.radius, 2);
    }

    /// <summary>
    /// No-op here; Enemy2 uses it to trigger its bomb.
    /// </summary>
    public virtual void BombByDie() { }

    protected void BombExecute()
    {
        // No bomb without a record or when DeadKind is none. Visuals run first, then the effect on
        // other enemies.
        if ((enemyObject == null) || (enemyObject.DeadKind == DeadKind.none))
        {
            return;
        }
        if (bombEffectShow != null)
        {
            bombEffectShow(enemyObject.BombShape, enemyObject.DeadKind);
        }
        Bomb(enemyObject.BombShape, enemyObject.DeadKind);
    }

    /// <summary>
    /// Builds the bomb area around this enemy. Circle and Fan use radius DeadDistance. Wall is a
    /// box DeadDistance wide and 12 tall whose bottom edge sits at the enemy's y, because the
    /// centre is raised by the half-height 6. A deadKind missing from enemyBomb throws
    /// KeyNotFoundException.
    /// </summary>
    protected virtual void Bomb(BombShape bs, DeadKind deadKind)
    {
        SizeInfo size = new SizeInfo();
        switch (bs)
        {
            case BombShape.Cricle:
                size.x = transform.position.x;
                size.y = transform.position.y;
                size.radius = enemyObject.DeadDistance;
                break;
            case BombShape.Fan:
                size.x = transform.position.x;
                size.y = transform.position.y;
                size.radius = enemyObject.DeadDistance;
                break;
            case BombShape.Wall:
                size.x = transform.position.x;
                size.width = enemyObject.DeadDistance / 2;
                size.heigh = 6;
                size.y = transform.position.y + size.heigh;
                break;
        }
        OnBomb(enemyObject.BombShape, size, enemyBomb[deadKind]);
    }

    /// <summary>
    /// Skips this enemy and runs action once for each other group member inside the area, chosen by
    /// the shape test for that shape.
    /// </summary>
    protected void OnBomb(BombShape bombShape, SizeInfo size, Action<Enemy> action)
    {
        for (int i = 0; i < EnemyManager.Instance.enemyGroup.Count; i++)
        {
            Enemy enemy = EnemyManager.Instance.enemyGroup[i];
            if (enemy == this)
            {
                continue;
            }
            bool isSouccess = false;
            switch (bombShape)
            {
                case BombShape.Cricle:
                    isSouccess = CircleBomb(size, enemy);
                    break;
                case BombShape.Wall:
                    isSouccess = RectBomb(size, enemy);
                    break;
                case BombShape.Fan:
                    isSouccess = FanBomb(size, enemy);
                    break;
            }
            if (isSouccess)
            {
                action(enemy);
            }
        }
    }

    /// <summary>
    /// 圆形范围内的伤害.
    /// </summary>
    /// <param name="size">Size.</param>
    /// <param name="enemy">Enemy.</param>
    private bool CircleBomb(SizeInfo size, Enemy enemy)
    {
        bool issouccess = false;
        switch (enemy.colliderType)
        {
            case ColliderType.Circle:
                issouccess = IsHit2(size, enemy.GetSize());
                break;
            case ColliderType.Rect:
                issouccess = IsHit3(size, enemy.GetSize());
                break;
        }
        return issouccess;
    }

    /// <summary>
    /// 方形区域内的伤害
    /// </summary>
    /// <param name="size">Size.</param>
    /// <param name="enemy">Enemy.</param>
    private bool RectBomb(SizeInfo size, Enemy enemy)
    {
        bool issouccess = false;
        switch (enemy.colliderType)
        {
            case ColliderType.Circle:
                issouccess = IsHit3(enemy.GetSize(), size);
                break;
            case ColliderType.Rect:
                issouccess = IsHit1(size, enemy.GetSize());
                break;
        }
        return issouccess;
    }

    /// <summary>
    /// 扇形范围内的伤害
    /// </summary>
    /// <param name="size">Size.</param>
    /// <param name="enemy">Enemy.</param>
    private bool FanBomb(SizeInfo size, Enemy enemy)
    {
        // Cone toward this enemy's -right axis. The target must be at a smaller x and within 15
        // degrees of that axis (a 30-degree cone), and then the circle test with DeadDistance
        // applies.
        return (transform.position.x > enemy.transform.position.x) && (Vector3.Angle(-transform.right.normalized, enemy.transform.position - transform.position) <= 15) ? CircleBomb(size, enemy) : false;
    }

    /// <summary>
    /// Advances every debuff's elapsed time. Writing into the arrays during the foreach is allowed
    /// because only their contents change. Expired keys are collected and removed afterwards,
    /// because the dictionary cannot change while it is being enumerated. Expiry undoes the speed
    /// change: Stop adds back 1, and Slow adds back its stored amount and removes its effect.
    /// </summary>
    protected void ComputeUnusualState()
    {
        if (takeBombTypes.Count > 0)
        {
            List<DeadKind> removeUnusualList = null;
            foreach (var kvp in takeBombTypes)
            {
                kvp.Value[0] += Time.deltaTime;
                if (kvp.Value[0] >= kvp.Value[1])
                {
                    if (removeUnusualList == null)
                    {
                        removeUnusualList = new List<DeadKind>();
                    }
                    removeUnusualList.Add(kvp.Key);
                }
            }
            if (removeUnusualList != null)
            {
                for (int i = 0; i < removeUnusualList.Count; i++)
                {
                    switch (removeUnusualList[i])
                    {
                        case DeadKind.Stop:
                            speedScale += 1;
                            break;
                        case DeadKind.Slow:
                            speedScale += this.takeBombTypes[removeUnusualList[i]][2];
                            if (deadKindEffectDict.ContainsKey(DeadKind.Slow))
                            {
                                deadKindEffectDict[DeadKind.Slow].Destroy();
                                deadKindEffectDict.Remove(DeadKind.Slow);
                            }
                            break;
                    }
                    takeBombTypes.Remove(removeUnusualList[i]);
                }
            }
        }
    }

    /// <summary>
    /// Damage is DeadDamage scaled by the hero's upgrade data. It goes through TakeDamage, so a
    /// target killed this way goes through DieAndCheckout and can set off its own bomb.
    /// </summary>
    protected void CauseEnemyDamage(Enemy enemy)
    {
        float damage = HeroListInfo.Instance.graduate.GetEnemyBombIncreaseData(DeadKind.Damage, enemyObject.DeadDamage);
        enemy.TakeDamage(damage);
    }

    /// <summary>
    /// The slow amount is DeadDamage scaled by upgrades. A repeat slow extends the remaining time
    /// to at least DeadTime, adds back the old amount and subtracts the new one, so slows replace
    /// rather than stack. For example, 1 - 0.3 gives 0.7, and a second slow of 0.4 gives 0.7 + 0.3
    /// - 0.4 = 0.6.
    /// </summary>
    protected void EnemySlow(Enemy enemy)
    {
        float speedscale = HeroListInfo.Instance.graduate.GetEnemyBombIncreaseData(DeadKind.Slow, enemyObject.DeadDamage);
        if (enemy.takeBombTypes.ContainsKey(DeadKind.Slow))
        {
            if (((enemy.takeBombTypes[DeadKind.Slow][1] - enemy.takeBombTypes[DeadKind.Slow][0]) < enemyObject.DeadTime))
            {
                enemy.takeBombTypes[DeadKind.Slow][1] = enemyObject.DeadTime + enemy.takeBombTypes[DeadKind.Slow][0];
            }
            enemy.speedScale += enemy.takeBombTypes[DeadKind.Slow][2];
            enemy.takeBombTypes[DeadKind.Slow][2] = speedscale;
        }
        else
        {
            enemy.takeBombTypes.Add(DeadKind.Slow, new float[] { 0, enemyObject.DeadTime,speedscale});
            if (!enemy.deadKindEffectDict.ContainsKey(DeadKind.Slow))
            {
                Effect slowEffect = GenericityPool<Effect>.GetGameObject("Effect/Monster/Bomb", "Bomb_Magnetism_DOT", enemy.transform.position + new Vector3(0, 0, 0.5f), Quaternion.identity);
                slowEffect.PlayAndDontDestroy(enemy.transform);
                enemy.deadKindEffectDict.Add(DeadKind.Slow, slowEffect);
            }
        }
        enemy.speedScale -= speedscale;
    }

    /// <summary>
    /// The first stop subtracts 1 from speedScale, so an enemy at 1 drops to 0 and Move skips it. A
    /// repeat stop only extends the remaining time to at least the unscaled DeadTime and does not
    /// subtract again.
    /// </summary>
    protected void EnemyStop(Enemy enemy)
    {
        float stoptime = HeroListInfo.Instance.graduate.GetEnemyBombIncreaseData(DeadKind.Stop, enemyObject.DeadTime);
        if (enemy.takeBombTypes.ContainsKey(DeadKind.Stop))
        {
            if ((enemy.takeBombTypes[DeadKind.Stop][1] - enemy.takeBombTypes[DeadKind.Stop][0]) < enemyObject.DeadTime)
            {
                enemy.takeBombTypes[DeadKind.Stop][1] = enemyObject.DeadTime + enemy.takeBombTypes[DeadKind.Stop][0];
            }
        }
        else
        {
            enemy.speedScale -= 1;
            enemy.takeBombTypes.Add(DeadKind.Stop, new float[] { 0, stoptime });
        }
    }

    /// <summary>
    /// Clears the flash, trail and debuff visuals and drops the debuff timers without restoring
    /// speedScale. OnStart sets speedScale back to 1 when the enemy is reused.
    /// </summary>
    void CommonDie()
    {
        if (isHit)
        {
            hitColor = hitEndColor;
            bodyMaterial.SetColor("_EmissionColor", hitEndColor);
        }
        if (tailEffect)
        {
            tailEffect.Destroy();
            tailEffect = null;
        }
        if (deadKindEffectDict.Count > 0)
        {
            foreach (var effect in deadKindEffectDict.Values)
            {
                effect.Destroy();
            }
            deadKindEffectDict.Clear();
        }
        takeBombTypes.Clear();
    }

    /// <summary>
    /// Ignored once dead. Damage is truncated to int, so 9.8 removes 9 hp and shows "-9". A death
    /// here goes through DieAndCheckout for force, strike record and bomb; otherwise the hit sound
    /// plays and the body flashes.
    /// </summary>
    private void OnTakeDamage(float damage)
    {
        if (currnetHp <= 0) { return; }
        hitStopTime = 0.1f;
        currnetHp -= (int)damage;
        SetHpShow(currnetHp / hp);
        UiController.Instance.DisplayDataShow(false, transform.position, "-" + (int)damage, 0.6f);
        if (currnetHp <= 0)
        {
            CommonDie();
            DieAndCheckout();
        }
        else
        {
            // 音效
            SoundManager.instance.Play("monsterHit_common");
            if (isHit)
            {
                hitColor = Color.yellow;
            }
            else
            {
                StartCoroutine(OnHit());
            }
        }
    }

    /// <summary>
    /// Acts only while isDisplay is true. The overload below ignores its extra parameters.
    /// </summary>
    public override void TakeDamage(float damage)
    {
        if (!isDisplay) { return; }
        OnTakeDamage(damage);
    }

    public override void TakeDamage(float damage, bool ishit, bool ishead, Define.ServerFire fire, bool ignore)
    {
        if (!isDisplay) { return; }
        OnTakeDamage(damage);
    }

    /// <summary>
    /// Unlike OnTakeDamage, there is no hit-stop, no damage number, no flash and no truncation. A
    /// death here calls Die and OnHitWallOrTower instead of DieAndCheckout, so no force, strike
    /// record or bomb follows.
    /// </summary>
    public override void TakeDamageFromDeBuff(float damage, int numberoftimes)
    {
        if (currnetHp <= 0) { return; }
        currnetHp -= damage;
        SetHpShow(currnetHp / hp);
        if (currnetHp <= 0)
        {
            CommonDie();
            Die();
            OnHitWallOrTower();
        }
        else
        {
            SoundManager.instance.Play("monsterHit_common");
        }
    }

    public override void NotTakeDamage()
    {

    }

    protected virtual void OnHitWallOrTower() { }

    /// <summary>
    /// Death visuals. Disabling the collider stops further collisions while the Die animation
    /// plays.
    /// </summary>
    public virtual void Die()
    {
        SoundManager.instance.Play("monsterDie_common");
        GenericityPool<Effect>.GetGameObject("Effect/Monster", "Monster_die", transform.position, Quaternion.identity).Play(null, 0.5f);
        collider.enabled = false;
        uiDisplay.gameObject.SetActive(false);
        if (animator)
        {
            animator.SetTrigger("Die");
        }
    }

    public virtual void Hide()
    {
        StartCoroutine(hide());
    }

    /// <summary>
    /// Waits 0.3 s, then lowers alpha by 5 per second, reaching zero about 0.2 s later. The last
    /// value set can be slightly below zero.
    /// </summary>
    IEnumerator hide()
    {
        Color col = bodyMaterial.GetColor("_Color");
        yield return new WaitForSeconds(0.30f);
        while (col.a > 0)
        {
            col.a -= 5 * Time.deltaTime;
            bodyMaterial.SetColor("_Color", col);
            yield return null;
        }
    }

    /// <summary>
    /// 死亡并计分
    /// </summary>
    protected virtual void DieAndCheckout()
    {
        Die();
        EnemyManager.Instance.AddForceGiven(enemyObject == null ? 50 : enemyObject.ForceGivenNum);
        BombExecute();
        EnemyManager.Instance.AddStrikeRecord(0);
    }

    /// <summary>
    /// Only sets isDie; nothing here deactivates the object.
    /// </summary>
    public virtual void Destroy()
    {
        isDie = true;
    }

    /// <summary>
    /// value is the remaining fraction of max hp. Each call refreshes the timestamp, which keeps
    /// the bar visible for another 4 s.
    /// </summary>
    private void SetHpShow(float value)
    {
        if (!uiDisplay.gameObject.activeSelf)
        {
            uiDisplay.gameObject.SetActive(true);
        }
        uiDisplayShowTime = Time.time;
        uiDisplay.SetHeamal(value);
    }

    /// <summary>
    /// Each handled tag kills this enemy outright with TakeDamageFromDeBuff(hp) after its handler,
    /// so these deaths skip force, strike record and bomb. A Wall hit spawns the impact effect at x
    /// 11.5 on this enemy's y and damages the energy wall by colliderDamage.
    /// </summary>
    public void OnCollisionEnter(Collision collision)
    {
        switch (collision.collider.tag)
        {
            case "Body":
                OnColliderBody(collision);
                TakeDamageFromDeBuff(hp, 0);
                break;
            case "Head":
                OnColliderHead(collision);
                TakeDamageFromDeBuff(hp, 0);
                break;
            case "Tower":
                if (normal > 0)
                {
                    return;
                }
                OnColliderTower(collision);
                TakeDamageFromDeBuff(hp, 0);
                break;
            case "Wall":
                if (isColliderWall > 0) { return; }
                isRecordScore = false;
                isBomb = false;
                GenericityPool<Effect>.GetGameObject("Effect/Monster/Bomb", "Networking_Wall_Hit_eff", new Vector3(11.5f,transform.position.y,0), Quaternion.identity).Play(null, 0.5f);
                EnergyWall.Instance.TakeDamage(colliderDamage);
                TakeDamageFromDeBuff(hp, 0);
                break;
        }
    }
    /// <summary>
    /// Leaving a Bound trigger marks the enemy destroyed.
    /// </summary>
    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Bound"))
        {
            Destroy();
        }
    }

    /// <summary>
    /// Finds the player whose x exactly equals the x of the struck collider's parent and damages
    /// that player's shootBehaviour once. OnColliderHead does the same with the head flags set.
    /// </summary>
    protected virtual void OnColliderBody(Collision collision)
    {
        isRecordScore = false;
        isBomb = false;
        for (int i = 0; i < SinglePlayerMove.players.Length; i++)
        {
            if (collision.collider.transform.parent.position.x == SinglePlayerMove.players[i].transform.position.x)
            {
                SinglePlayerMove.players[i].shootBehaviour.TakeDamage(colliderDamage, false, false, null, false);
                break;
            }
        }
    }

    protected virtual void OnColliderHead(Collision collision)
    {
        isRecordScore = false;
        isBomb = false;
        for (int i = 0; i < SinglePlayerMove.players.Length; i++)
        {
            if (collision.collider.transform.parent.position.x == SinglePlayerMove.players[i].transform.position.x)
            {
                SinglePlayerMove.players[i].shootBehaviour.TakeDamage(colliderDamage, true, true, null, false);
                break;
            }
        }
    }

    /// <summary>
    /// Matches the player by comparing the tower's boxCollider reference with the collider that was
    /// hit.
    /// </summary>
    protected virtual void OnColliderTower(Collision collision)
    {
        isRecordScore = false;
        isBomb = false;
        for (int i = 0; i < SinglePlayerMove.players.Length; i++)
        {
            if (SinglePlayerMove.players[i].tower.boxCollider == collision.collider)
            {
                SinglePlayerMove.players[i].shootBehaviour.TakeDamage(colliderDamage, false, false, null, false);
                break;
            }
        }
    }
    /// <summary>
    /// Damages the other enemy by colliderDamage and this enemy by its full hp. The other collider
    /// must carry an Enemy component.
    /// </summary>
    protected virtual void OnColliderEnemy(Collision collision)
    {
        collision.collider.GetComponent<Enemy>().TakeDamage(colliderDamage);
        TakeDamage(hp);
    }
}
