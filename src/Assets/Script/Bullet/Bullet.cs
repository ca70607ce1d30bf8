/*
 * Carries one pooled projectile from firing to removal. Fire copies the shooter's damage, speed,
 * talents and opponent link through InitBullet, and FixedUpdate then moves the bullet. When
 * GameController.connected it follows a server-timed BulletMove path and stretches a tail
 * collider; otherwise it moves at a plain velocity. Every contact goes through OnTailCollider,
 * which picks a Collision* handler from the hit object's tag, reports hits with Net_out.Hit and
 * ends in CollisionEnd, which returns the bullet to BulletManager. isCollider is the shared latch
 * that lets a flight count one contact, and the BS_ and DL_ methods keep per-shooter streak
 * counters.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 子弹基类
/// </summary>
public abstract class Bullet : XCollider
{
    /// <summary>
    /// Set from the server fire record in InitBullet when connected, and sent back with each
    /// Net_out.Hit report.
    /// </summary>
    public int bulletID;                                         //发射的子弹的唯一标识
    /// <summary>
    /// Reads through shootBehaviour, so it is only usable after InitBullet has assigned a shooter.
    /// </summary>
    public int ServerLeft { get { return shootBehaviour.operation.ServerLeft; } }
    private Collider _collider;
    /// <summary>
    /// Assigned once in Awake from this instance's slot in GameController.AllBullet.
    /// </summary>
    public int Index;
    /// <summary>
    /// Set in Start when the shooter was in Move or Inertia state. It is passed to HitBody/HitHead
    /// and the BS_hit methods to choose the moving-shot reactions.
    /// </summary>
    public bool isMoveShot = false;
    [HideInInspector] public float BSCD;
    /// <summary>
    /// The other player's shooter, chosen in InitBullet. The DL_ methods update its miss counter
    /// and reactions. It stays null when there is no right player.
    /// </summary>
    [HideInInspector] public ShootBehaviour EshootBehaviour;
    protected string _tag;
    public BulletMove bulletMove;

    /// <summary>
    /// Thin box collider made on the first connected fire. ServerUpdate moves and scales it so it
    /// spans the segment between the previous and current positions of each step.
    /// </summary>
    public Collider DelayTail;

    /// <summary>
    /// Turns a world length into the tail's local z scale. It is computed as 0.01 divided by the
    /// tail's lossy x scale at local scale 0.01. Example: a parent world scale of 2 gives lossy
    /// 0.02 and scaleparam 0.5, so a 3-unit step becomes local z 1.5.
    /// </summary>
    public float scaleparam;

    /// <summary>
    /// Server-supplied multiplier. OnConnectedSetBulletPos multiplies the path speed by it once and
    /// the gravity by it twice.
    /// </summary>
    public float SpeedParam = 1f;

    public float _gravity = 0;
    [HideInInspector] public Vector3 gravity; //子弹的重力
    /// <summary>
    /// Unit direction taken from transform.right at fire time; ClientUpdate scales it by
    /// currentSpeed.
    /// </summary>
    [HideInInspector] public Vector3 moveSpeed;               //初始方向   

    /// <summary>
    /// Replaced by a one-element array in SetBulletProperty; only index 0 is read.
    /// </summary>
    public float[] speed;                                               //不同等级的速度
    /// <summary>
    /// A value of zero or less makes FixedUpdate skip all movement and the UpDate hook, in both
    /// modes.
    /// </summary>
    [HideInInspector] public float currentSpeed;
    /// <summary>
    /// Reset to 1 in Awake. When connected it takes the server fire level, with 0 mapped to 1.
    /// </summary>
    public int bulletLevel;

   
    public int headDamage;                                              //爆头伤害
    public int bodyDamage;                                              //身体伤害
    /// <summary>
    /// Base damage parsed from PlayerProperty; bodyDamage is recomputed from it on each Fire.
    /// </summary>
    protected int _bodyDamage;
    /// <summary>
    /// First contact point of the last handled collision. WaitDestroy also compares the bullet's x
    /// against it.
    /// </summary>
    protected Vector3 hitPoint;                                         //击中点
    public Transform frontPoint;                                        //子弹的前端位置	
    [HideInInspector] public TrailRenderer TailRender;                  //子弹尾巴
    /// <summary>
    /// Latch. While true, later contacts are ignored. After a connected fire it stays true until
    /// WaitCollider sees the bullet inside the tower bound. Handlers that refuse a hit set it back
    /// to false.
    /// </summary>
    public bool isCollider;
    public bool isSkillBullet;                                          //是不是技能子弹

    /// <summary>
    /// Reset to true on every enable. While false, Head and Body contacts are refused and the latch
    /// reopens.
    /// </summary>
    public bool canColliderHero = true;
    protected BulletSkin skin;
    [HideInInspector]
    public HeroSkill skill;
    protected HeroCharacter character;
    public BulletType bulletType;
    protected Effect effect;
    [HideInInspector] public ShootBehaviour shootBehaviour;          //玩家没有单独带发射行为脚本
    [HideInInspector] public PlayerShoot playerShoot;               //根据对象的引用决定是直接创建子弹还是通过技能创建子弹，如果是技能则为null
    protected PlayerProperty playerProperty;
    public List<TalentBase> talentList;					            //属性攻击效果	
    /// <summary>
    /// Talents that ran on the current hit. ExecuteTalentAgain replays them and ResetTalent clears
    /// them after head or body damage.
    /// </summary>
    protected List<TalentBase> usedTalent = new List<TalentBase>();     //使用过的bullet类天赋
    public string bulletUrl { get; protected set; }           // 子弹的资源路径

    protected abstract void Init();
    /// <summary>
    /// Server fire record from NetWorkingShoot. It is passed to TakeDamage and gets a reference to
    /// this bullet on head and body hits.
    /// </summary>
    protected Define.ServerFire defineFire;
    public Define.ServerFire DefineFire { get { return defineFire; } }
    public Vector3 startvec;

    /// <summary>
    /// Offline only: 3 for an inertia shot, otherwise operation.move. A nonzero value adds the
    /// moving-hit gold statistics.
    /// </summary>
    protected int move;
    public Vector3 LastPos;
    /// <summary>
    /// False means no previous position exists yet, so the first connected step places the bullet
    /// without stretching the tail.
    /// </summary>
    public bool Lastposable = false;

    /// <summary>
    /// Whether this flight hit a hero or enemy; Destroy reports it through RecordNumberOfHits.
    /// </summary>
    private bool isHitTarget = false;

    /// <summary>
    /// False until the first connected step with a non-negative fly time; that step turns the trail
    /// on once.
    /// </summary>
    public bool Colliderseted = false;

    public int Move { get { return move; } }
    public string BulletUrl { get { return bulletUrl; } }

    public Collider Collider
    {
        get
        {
            // Looked up lazily, so GetComponent runs at most once while a collider is found.
            if (_collider == null)
            {
                _collider = GetComponent<Collider>();
            }
            return _collider;
        }
    }

    public override void Awake()
    {
        // The base Awake runs first, then the bullet registers itself and the subclass Init runs.
        // Awake runs once per object, so per-shot setup lives in Fire and InitBullet.
        base.Awake();
        GameController.AllBullet.Add(this);
        // The instance was just appended, so IndexOf returns its new slot; with four bullets
        // registered before, Index is 4.
        Index = GameController.AllBullet.IndexOf(this);
        bulletLevel = 1;
        Init();
        try
        {
            TailRender = gameObject.GetComponent<TrailRenderer>();
        }
        catch (Exception e)
        { }

    }

    private void OnEnable()
    {
        // Runs each time the object is enabled, so a reused bullet can hit heroes again.
        canColliderHero = true;
    }

    protected virtual void Start()
    {
        // Start runs once, on the first frame after creation, so this records the shooter's
        // movement state only at that moment.
        if (shootBehaviour!=null)
        {
            if(shootBehaviour.moveBehaviour.playerState==PlayerState.Move||shootBehaviour.moveBehaviour.playerState==PlayerState.Inertia)
            {
                isMoveShot = true;
            }
        }
    }

    void FixedUpdate()
    {
        // A bullet whose speed is not yet set, such as before Fire, stays frozen.
        if (currentSpeed <= 0)
        {
            return;
        }
        if (GameController.connected)
        {
            ServerUpdate();
        }
        else
        {
            ClientUpdate();
        }
        UpDate();
    }

    protected virtual void UpDate()
    {
    }

    protected virtual void ClientUpdate()
    {
        // Straight-line motion with no gravity. Example: speed 20 with 0.02 s steps moves 0.4
        // units per step along moveSpeed.
        transform.position += moveSpeed * currentSpeed * Time.fixedDeltaTime;
    }

    public void TailOn()
    {
        if(GameController.connected&&TailRender!=null)
        {
            // Clearing before enabling drops trail points left from the bullet's previous
            // position.
            TailRender.Clear();
            TailRender.enabled = true;
        }
    }

    public void TailOff()
    {
        if(GameController.connected&&TailRender!=null)
            TailRender.enabled = false;
    }

    protected void ServerUpdate()
    {
        // Position is not integrated locally. Each step copies the position and direction computed
        // by bulletMove from its fly time.
        if (bulletMove == null) return;
        var FlyTime = bulletMove.FlyTime;
        // A negative fly time is treated as not yet launched, and the bullet is parked at z 999,
        // away from the play plane.
        if (FlyTime < 0)
        {
            transform.position = new Vector3(0, 0, 999);
        }
        else
        {
            if (!Colliderseted)
            {
                Colliderseted = true;
                TailOn();
            }
            transform.position = bulletMove.FakePos.V3;
            transform.right = bulletMove.FakeDir;

            if (Lastposable)
            {
                // The tail sits at the midpoint of the last and current positions, faces along the
                // step and has a z scale proportional to the step length. Example: from (0,0,0) to
                // (0.6,0.8,0) it is centred at (0.3,0.4,0), and its local z is 1×scaleparam. The
                // zero check keeps forward from being set to a zero vector when the bullet did not
                // move.
                var realdir = transform.position - LastPos;
                var realpos = (transform.position + LastPos) / 2;
                DelayTail.transform.position = realpos;
                if (realdir != Vector3.zero)
                {
                    DelayTail.transform.forward = realdir;
                }
                DelayTail.transform.localScale = new Vector3(0.01f, 0.01f, realdir.magnitude * scaleparam);
            }
            LastPos = transform.position;
            Lastposable = true;
        }
    }

    protected virtual void SetBulletProperty(PlayerProperty pp)
    {
        // Only the first PlayerProperty is taken, so speed and base damage stay fixed for this
        // bullet. The values arrive as strings and int.Parse throws on text such as "12.5".
        if (playerProperty != null)
            return;
        playerProperty = pp;
        speed = new float[1];
        speed[0] = int.Parse(pp.BulletSpeed);
        _bodyDamage = int.Parse(pp.BulletBodyDmg);
    }

    public void AngleSkew(float skewValue, float speed = 1)
    {
        // Does nothing until a connected fire has built a path. If BulletMove.AngleSkew returns
        // null, the current path is kept.
        if (bulletMove == null) return;
        var newb = BulletMove.AngleSkew(bulletMove, skewValue, speed);
        if (newb != null)
            bulletMove = newb;

    }

    /// <summary>
    /// 属性不属于子弹
    /// </summary>
    /// <param name="shootBehaviour"></param>
    public virtual void Fire(ShootBehaviour shootBehaviour)
    {
        // The bullet must already be placed and rotated, because direction is read from
        // transform.right here and in the connected path setup.
        InitBullet(shootBehaviour);
        isHitTarget = false;
        bodyDamage = _bodyDamage + (int)shootBehaviour.extraAttributes.addDamage;
        // Example: base 30 with addDamage 5 gives body 35. With BulletHeadDamage 1.5 the head
        // damage is (int)52.5 = 52.
        headDamage = (int)(bodyDamage * playerProperty.BulletHeadDamage);
        moveSpeed = transform.right.normalized;
        gravity = Vector3.zero;
        // Includes the shooter's speed bonus, e.g. 20 + 4 = 24.
        currentSpeed = speed[0] + shootBehaviour.extraAttributes.addBulletSpeed;
    }

    protected virtual IEnumerator WaitCollider()
    {
        // Checked once per frame. With bound 8, a bullet spawned at x -9 cannot register hits
        // until |x| drops to 8 or less.
        while (Mathf.Abs(transform.position.x) > Mathf.Abs(shootBehaviour.tower.bound))
        {
            yield return null;
        }
        isCollider = false;
    }


    protected virtual void OnConnectedSetBulletPos(Define.ServerFire fire, Vector3 dir_)
    {
        if (!GameController.connected) return;
        SpeedParam = fire.SpeedParam;
        // The path start is kept in hundredths, so x 1.23 becomes 123. The start time is delayed
        // by the hero's and the weapon's windup. Speed comes from the fire level times SpeedParam,
        // and gravity is the negated BulletGravity times SpeedParam squared.
        var role = Data.RawRole[shootBehaviour.hero.GetHero().HeroType];
        Debug.DrawLine(startvec, Vector3.zero, Color.red, 10);
        this.bulletMove = new BulletMove(
            new Define.Pos_x100(startvec.x * 100f, startvec.y * 100),
            fire.FireStart + TimeSpan.FromSeconds(shootBehaviour.hero.beforeshake + role.WeaponInfo.BeforeShake),
            role.BulletInfo.GetSpeed(fire.Level) * SpeedParam,
            transform.right,
            -role.BulletInfo.BulletGravity * SpeedParam * SpeedParam);
        // Made once per bullet and reused on later fires. Each fire then disables it and shrinks
        // it back to a point at the bullet.
        if (DelayTail == null)
        {
            var go = Instantiate(CrossScene.BulletTail, transform);
            var bt = go.AddComponent<BulletTail>();
            bt.bullet = this;
            DelayTail = go.AddComponent<BoxCollider>();

            DelayTail.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            scaleparam = 0.01f / DelayTail.transform.lossyScale.x;
            Colliderseted = false;
        }
        Colliderseted = false;
        Lastposable = false;
        DelayTail.enabled = false;
        DelayTail.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        DelayTail.transform.localPosition = Vector3.zero;
        // Starts the bound check that reopens the latch closed in InitBullet.
        StartCoroutine(WaitCollider());
    }

    protected virtual void InitBullet(ShootBehaviour shootBehaviour)
    {
        // Per-shooter data is copied only when the shooter changes. The level, latch and network
        // setup below run on every fire.
        if (this.shootBehaviour != shootBehaviour)
        {
            this.shootBehaviour = shootBehaviour;
            playerShoot = shootBehaviour as PlayerShoot;
            SetBulletProperty(shootBehaviour.playerProperty);
            skin = shootBehaviour.bulletSkin;
            skill = shootBehaviour.heroSkill;
            character = shootBehaviour.heroCharacter;
            bulletUrl = shootBehaviour.bullet.bulletUrl;
            if (GameController.Instance.rightPlayer != null)
            {  //如果右侧玩家存在
                // The opponent is whichever of the two players is not this shooter, which needs
                // both players present.
                EshootBehaviour = GameController.Instance.leftPlayer.shootBehaviour != shootBehaviour ? GameController.Instance.leftPlayer.shootBehaviour : GameController.Instance.rightPlayer.shootBehaviour;
            }
            // A fresh list holds only the shooter's Bullet-type talents and replaces any earlier
            // one.
            talentList = new List<TalentBase>();
            for (int i = 0; i < shootBehaviour.talentList.Count; i++)
            {
                if (shootBehaviour.talentList[i].talentType == TalentType.Bullet)
                {
                    talentList.Add(shootBehaviour.talentList[i]);
                }
            }
        }
        if (GameController.connected)
        {
            var ns = (NetWorkingShoot)shootBehaviour;
            if (ns.fire != null)
            {
                // The server's level 0 is treated as level 1.
                bulletLevel = ns.fire.Level == 0 ? 1 : ns.fire.Level;
            }
            else
            {
                bulletLevel = 1;
            }
            // With a fire record the latch stays closed until WaitCollider opens it. Without one
            // it is open at once and no path is built.
            if (ns != null&&ns.fire!=null)
            {
                isCollider = true;
                defineFire = ns.fire;
                bulletID = defineFire.BulletID;
                OnConnectedSetBulletPos(defineFire, -shootBehaviour.aimLine.transform.right);
            }
            else isCollider = false;
        }
        else
        {
            // An inertia shot is marked 3; otherwise the operation's move value is used as it is.
            move = this.shootBehaviour.moveBehaviour.isInertia ? 3 : shootBehaviour.operation.move;
            isCollider = false;
        }
    }

    /// <summary>
    /// 子弹触发天赋类型
    /// </summary>
    protected void ExecuteTalent(string tag, int damage, Bullet bullet)
    {
        // A talent runs when CanNotUseTalent returns true for this tag, damage and bullet. Each
        // one that runs is recorded in usedTalent for replay and clearing.
        foreach (TalentBase talent in talentList)
        {
            if (talent.CanNotUseTalent(tag, damage, bullet))
            {                   //子弹天赋是否使用
                usedTalent.Add(talent);
                talent.ExecuteTalent();
            }
        }
    }

    protected void ExecuteTalentAgain()
    {
        foreach (TalentBase talent in usedTalent)
        {
            talent.ExecuteTalentAgain();
        }
    }

    protected void ResetTalent(List<TalentBase> talent)
    {
        // Skips when nothing was used. Callers pass usedTalent itself, so the list is emptied only
        // after the loop that walks it.
        if (usedTalent.Count == 0)
            return;
        for (int i = 0; i < talent.Count; i++)
        {
            talent[i].Clear();
        }
        usedTalent.Clear();
    }

    /// <summary>
    /// Re-launch with no shooter data. It restores the base speed without the shooter bonus and
    /// takes direction from transform.right. Damage, gravity and network state are left as they
    /// are.
    /// </summary>
    public void Fire()
    {
        currentSpeed = speed[0];
        moveSpeed = transform.right.normalized;

    }

    public ShootBehaviour GetOpponentShootBehaviour()
    {
        // Chooses by the shooter's side flag and needs both players present.
        return shootBehaviour.operation.isLeft ? GameController.Instance.rightPlayer.shootBehaviour : GameController.Instance.leftPlayer.shootBehaviour;
    }

    /// <summary>
    /// 碰撞事件调用
    /// </summary>
    /// <param name="col"></param>
    public virtual void OnCollisionEnter(Collision col)
    {
        OnTailCollider(col);
    }

    public void OnTailCollider(Collision col)
    {
        // Order matters. Tail contacts, and contacts during the first 0.07 s of connected flight,
        // are dropped first. A Buff hit by the left-side shooter is handled even when the latch is
        // closed. Only then does the latch filter the rest.
        if (col.transform.tag == "BulletTail"||(GameController.connected &&bulletMove!=null&& bulletMove.FlyTime < 0.07f))
            return;
        // Only the first contact point is used.
        hitPoint = col.contacts[0].point;
        _tag = col.transform.tag;
        if (_tag == "Buff" && shootBehaviour.operation.isLeft)
        {
            isCollider = true;
            CollisionBuff(col);
            CollisionTower(col);
            BulletManager.Instance.DestroyBullet(this);
            return;
        }
        if (isCollider)
        {
            return;
        }
        if (DelayTail != null)
            DelayTail.enabled = false;
        TailOff();
        // The latch closes before the switch. A tag not listed below returns with the latch still
        // closed and skips CollisionEnd.
        isCollider = true;
        switch (_tag)
        {
            case "Tower":
                // With isOpenFriendDamage off, tower, head, body and bullet contacts are refused
                // and the latch reopens, so a later contact can still count.
                if (!GameController.Instance.isOpenFriendDamage)
                {
                    isCollider = false;
                    return;
                }
                ResetStatistica();
                CollisionTower(col);
                BS_hittower(col);
                // Tower and ground hits are reported only by the left-side shooter. Hero hits are
                // also reported during AI fights.
                if (shootBehaviour.operation.isLeft)
                {
                    Net_out.Hit(bulletID, global::HitBody.Tower, -1, ServerLeft);
                }
                break;
            case "Ground":
                ResetStatistica();
                CollisionGround(col);
                BS_hitground(col);
                if (shootBehaviour.operation.isLeft)
                {
                    Net_out.Hit(bulletID, global::HitBody.Ground, -1, ServerLeft);
                }
                break;
            case "Head":
                if (!canColliderHero||!GameController.Instance.isOpenFriendDamage)
                {
                    isCollider = false;
                    return;
                }
                isHitTarget = true;
                // A head hit credits HeadHit and MuiltHit, plus MoveHeadHit when move is nonzero.
                // Non-hero contacts call ResetStatistica, which sends false for HeadHit and
                // MuiltHit.
                StatisticaManager.Instance.StatisticaGold(true, shootBehaviour.hero.GetHero().HeroType, BonesType.HeadHit, shootBehaviour.operation.isLeft);
                StatisticaManager.Instance.StatisticaGold(true, shootBehaviour.hero.GetHero().HeroType, BonesType.MuiltHit, shootBehaviour.operation.isLeft);
                if (move != 0)
                {
                    StatisticaManager.Instance.StatisticaGold(true, shootBehaviour.hero.GetHero().HeroType, BonesType.MoveHeadHit, shootBehaviour.operation.isLeft);
                }
                CollisionHead(col);
                BS_hithead(isMoveShot);
                if (shootBehaviour.operation.isLeft || CrossScene.AIFight)
                    Net_out.Hit(bulletID, global::HitBody.Head, col.transform.parent.GetComponent<ShootBehaviour>().operation.ServerLeft, ServerLeft);
                break;
            case "Body":
                if (!canColliderHero||!GameController.Instance.isOpenFriendDamage)
                {
                    isCollider = false;
                    return;
                }
                isHitTarget = true;
                StatisticaManager.Instance.StatisticaGold(true, shootBehaviour.hero.GetHero().HeroType, BonesType.MuiltHit, shootBehaviour.operation.isLeft);
                if (move != 0)
                {
                    StatisticaManager.Instance.StatisticaGold(true, shootBehaviour.hero.GetHero().HeroType, BonesType.MoveHit, shootBehaviour.operation.isLeft);
                }
                CollisionBody(col);
                BS_hitbody(isMoveShot);
                if (shootBehaviour.operation.isLeft || CrossScene.AIFight)
                    Net_out.Hit(bulletID, global::HitBody.Body, col.transform.parent.GetComponent<ShootBehaviour>().operation.ServerLeft, ServerLeft);
                break;
            case "Bullet":
                if (!GameController.Instance.isOpenFriendDamage)
                {
                    isCollider = false;
                    return;
                }
                ResetStatistica();
                CollisionBullet(col);
                break;
            case "PaperBullet":
                ResetStatistica();
                CollisionPaperBullet(col);
                break;
            case "Ray":
                ResetStatistica();
                CollisionRay(col);
                break;
            case "Enemy":
                // These handlers return false to stop before CollisionEnd; after a real hit they
                // return the latch, which is then true.
                if (!CollisionEnemy(col)) return;
                break;
            case "Vital":
                if (!CollisionVital(col)) return;
                break;
            default:
                return;
        }
        CollisionEnd();
    }

    public bool IsHitOnGround(out Vector3 contactpoint)
    {
        contactpoint = new Vector3();
        // Compares only the path's current height with -3.6 and needs bulletMove set. contactpoint
        // is always the zero vector.
        if (bulletMove.Now.y <= -3.6)
            return true;
        return false;
    }

    protected void OnTriggerExit(Collider col)
    {

        // Leaving the Bound trigger counts as a miss. Only a connected left-side shooter reports
        // it to the server, then statistics reset, the bullet returns and the miss streaks
        // advance.
        if (col.CompareTag("Bound"))
        {
            _tag = "Bound";
            if (GameController.connected && shootBehaviour.operation.isLeft)
            {
                Net_out.Hit(bulletID, global::HitBody.OutBox, -1, ServerLeft);
            }
            ResetStatistica();
            BulletManager.Instance.DestroyBullet(this);
            DL_miss();
            BS_miss();
            if (skill != null && skill.isTrigger == 1)
            {
                skill.isTrigger = 2;    //如果当前技能类型为激光风筝   设置技能不可用当子弹超过边界消失
            }
        }
        // Leaving an Obs trigger only runs DL_close.
        if (col.CompareTag("Obs"))
        {
            DL_close();
        }

    }

    protected void ResetStatistica()
    {
        StatisticaManager.Instance.StatisticaGold(false, shootBehaviour.hero.GetHero().HeroType, BonesType.HeadHit, shootBehaviour.operation.isLeft);
        StatisticaManager.Instance.StatisticaGold(false, shootBehaviour.hero.GetHero().HeroType, BonesType.MuiltHit, shootBehaviour.operation.isLeft);
    }

    protected virtual void CollisionTower(Collision col)
    {
        // In single-player mode the effect uses the hit point only when a player's tower has
        // exactly the collider's x; otherwise it stays at the origin. In other modes the x comes
        // from the tower on the side opposite the bullet (x < 0 picks RightTower), while y and z
        // come from the hit point.
        HitTower(col);
        Vector3 pos = Vector3.zero;
        if (SinglePlayerMove.players != null)
        {//单机模式下的处理
            for (int i = 0; i < SinglePlayerMove.players.Length; i++)
            {
                if (SinglePlayerMove.players[i].tower.transform.position.x == col.collider.transform.position.x)
                {
                    pos = hitPoint;
                    break;
                }
            }
        }
        else
        {
            var towerinfo = transform.position.x < 0 ? TowerManager.Instance.RightTower : TowerManager.Instance.LeftTower;
            pos = new Vector3(towerinfo.x, hitPoint.y, hitPoint.z);
        }
        // The effect is turned 90° about z toward the bullet's side, -90 when x < 0.
        effect = GenericityPool<Effect>.GetGameObject(BulletUrl, skin.TowerHit,pos, Quaternion.Euler(0, 0, (90 * Mathf.Sign(transform.position.x))));
        effect.GetThisBullet(this);
        effect.Play(col.transform);
    }

    protected virtual void CollisionGround(Collision col)
    {
        HitGround(col);
        // Ground effects are pinned to y -2.4 and z 0 at the hit's x.
        effect = GenericityPool<Effect>.GetGameObject(BulletUrl, skin.ScreenHit, new Vector3(hitPoint.x, -2.4f, 0), Quaternion.identity);
        effect.GetThisBullet(this);
        effect.Play(col?.transform);
    }

    protected virtual void CollisionBody(Collision col)
    {
        // Talents run inside HitBody before damage is applied, then replay and clear afterwards.
        // Damage is bodyDamage times mulDamage, e.g. 35 × 1.2 = 42, sent with both flags false.
        HitBody(isMoveShot);
        HitBodyOrHead(col);
        effect = GenericityPool<Effect>.GetGameObject(BulletUrl, skin.BodyHit, hitPoint, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y + 180, transform.eulerAngles.z));
         effect.Play(null,2);
        effect.GetThisBullet(this);
        GetOpponentShootBehaviour().TakeDamage((bodyDamage * shootBehaviour.extraAttributes.mulDamage), false, false, DefineFire);
        ExecuteTalentAgain();
        ResetTalent(usedTalent);
    }

    protected virtual void CollisionHead(Collision col)
    {
        // Same order as a body hit, with the blood effect added and headDamage sent with both
        // flags true.
        HitHead(isMoveShot);
        HitBodyOrHead(col);
        Bleeding();
        effect = GenericityPool<Effect>.GetGameObject(BulletUrl, skin.HeadHit, hitPoint, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z));
        effect.Play();
        effect.GetThisBullet(this);
        GetOpponentShootBehaviour().TakeDamage((headDamage * shootBehaviour.extraAttributes.mulDamage), true, true, DefineFire);
        ExecuteTalentAgain();
        ResetTalent(usedTalent);
    }

    protected virtual void CollisionBullet(Collision col)
    {
        // The bullet is handed to BulletManager.OnColliderBullet, then its own sound and effect
        // play at its current position. CollisionEnd follows in the caller.
        BulletManager.Instance.OnColliderBullet(this);   //子弹相互碰撞销毁        
        HitBullet();
        effect = GenericityPool<Effect>.GetGameObject(BulletUrl, skin.BulletHit, transform.position, Quaternion.identity);
        effect.Play();
    }

    protected virtual void CollisionPaperBullet(Collision col)
    {
        // Reopens the latch so this contact does not use up the hit, and CollisionEnd leaves the
        // bullet flying for this tag.
        isCollider = false;
    }

    protected virtual void CollisionRay(Collision col)
    {
        // Same as paper bullets: the latch reopens and the bullet keeps flying.
        isCollider = false;
    }

    protected virtual void CollisionBuff(Collision col)
    {
        // The caller then runs CollisionTower and returns the bullet directly. The Buff component
        // must be on the hit collider, and its id goes with the hit report.
        isCollider = false;
        Buff buff = col.collider.GetComponent<Buff>();
        buff.AddBuffAndDestroy(shootBehaviour);
        Net_out.Hit(bulletID, global::HitBody.TowerBuff, -1, ServerLeft, 0, buff.id);
    }

    public virtual void SetBulletLevel(int num)
    {
    }

    /// <summary>
    /// 碰撞到敌人后
    /// </summary>
    /// <param name="col"></param>
    protected virtual bool CollisionEnemy(Collision col)
    {
        // A missing or hidden enemy reopens the latch and returns false. A real hit always plays
        // the effect but deals damage only when the collider's switch is open; otherwise
        // NotTakeDamage is called.
        EnemyBase enemy = col.collider.GetEnemyByCollider();
        if (enemy == null
            || !enemy.isDisplay)
        {
            isCollider = false;
            return false;
        }
        isHitTarget = true;
        Effect effect = GenericityPool<Effect>.GetGameObject("Effect/Monster", "Monster_Hit", hitPoint, Quaternion.identity);				//赋予击中效果
        effect.Play(null, 1f);
        if (col.collider.ColliderIsOpenSwitch())
        {
            enemy.TakeDamage(bodyDamage);
        }
        else
        {
            enemy.NotTakeDamage();
        }
        return isCollider;
    }
    /// <summary>
    /// 碰撞到脆弱点
    /// </summary>
    /// <param name="col"></param>
    protected virtual bool CollisionVital(Collision col)
    {
        // Like CollisionEnemy, but an open switch plays the red effect and doubles damage, e.g.
        // body 35 becomes 70.
        EnemyBase enemy = col.collider.GetEnemyByCollider();
        if (enemy == null
            || !enemy.isDisplay)
        {
            isCollider = false;
            return false;
        }
        isHitTarget = true;
        if (col.collider.ColliderIsOpenSwitch())
        {
            Effect effect = GenericityPool<Effect>.GetGameObject("Effect/Monster", "Monster_Hit_red", hitPoint, Quaternion.identity);
            effect.Play(null, 1f);
            enemy.TakeDamage(bodyDamage * 2);
        }
        else
        {
            Effect effect = GenericityPool<Effect>.GetGameObject("Effect/Monster", "Monster_Hit", hitPoint, Quaternion.identity);
            effect.Play(null, 1f);
            enemy.NotTakeDamage();
        }
        return isCollider;
    }

    protected virtual void CollisionEnd()
    {
        // Paper bullet and ray contacts leave the bullet flying. Inactive objects cannot start
        // coroutines, so they skip removal here.
        if (_tag != "PaperBullet" && _tag != "Ray" && gameObject.activeSelf)
        {
            if (GameController.connected)
            {
                // Connected bullets are removed only after reaching the hit point; offline bullets
                // go at once.
                StartCoroutine(WaitDestroy());
            }
            else
            {
                BulletManager.Instance.DestroyBullet(this);
            }
        }
    }

    private IEnumerator WaitDestroy()
    {
        var pos = frontPoint != null ? frontPoint : transform;
        // Waits until the front point's |x| reaches the hit's |x|. A hit at x -7.5 keeps the
        // bullet until its tip reaches |x| 7.5.
        while (Mathf.Abs(pos.transform.position.x) < Mathf.Abs(hitPoint.x))
        {
            yield return null;
        }
        BulletManager.Instance.DestroyBullet(this);
    }

    public void Destroy()
    {
        // The hit is recorded and the object pooled only when RemoveBullet returns true.
        if (BulletManager.Instance.RemoveBullet(this))
        {
            shootBehaviour.RecordNumberOfHits(isHitTarget);
            GenericityPool<Bullet>.SaveGameObject(this);
        }
    }

    public virtual void OnCollisionBullet()
    {
        // Removal caused by another bullet: plays the sound and effect and returns the bullet
        // without the latch or CollisionEnd.
        HitBullet();
        effect = GenericityPool<Effect>.GetGameObject(BulletUrl, skin.BulletHit, transform.position, Quaternion.identity);
        effect.Play();
        BulletManager.Instance.DestroyBullet(this);
    }

    public virtual void HitBodyOrHead(Collision col)
    {
        ShootBehaviour enSB = col.transform.parent.GetComponent<ShootBehaviour>();
    }

    public virtual void HitTower(Collision col)
    {
        DL_miss();
        SoundManager.instance.Play(skin.ScreenHitSound);
    }

    public virtual void HitGround(Collision col)
    {
        DL_miss();
        SoundManager.instance.Play(skin.ScreenHitSound);
    }

    public virtual void HitHead(bool isMoveShot)
    {
        DL_headshot();
        SoundManager.instance.Play(skin.BodyHitSound);
        // Talents see headDamage. defineFire gets this bullet only when a fire record exists.
        ExecuteTalent(_tag, headDamage, this);
        if (defineFire is null)
            return;
        defineFire.bullet = this;
    }

    public virtual void HitBody(bool isMoveShot)
    {
        DL_reset();
        SoundManager.instance.Play(skin.BodyHitSound);
        // Talents see bodyDamage. Like a head hit, a fire record gets this bullet.
        ExecuteTalent(_tag, bodyDamage, this);
        if (defineFire is null)
            return;
        defineFire.bullet = this;
    }

    public virtual void HitBullet()
    {
        DL_reset();
        SoundManager.instance.Play(skin.BulletHitSound);
    }

    protected virtual void Bleeding()
    {
        GenericityPool<Effect>.GetGameObject("Effect/Bullet", "headshot_blood", new Vector3(10.6f * Mathf.Sign(transform.position.x), 0, 0), Quaternion.identity).Play();
    }

    private static Dictionary<string, int> kz;

    public virtual void BS_miss()
    {
        if (shootBehaviour == null) return;
        // A miss restarts the ground and headshot streaks. From 5 misses, with the cooldown at 0
        // or less and a right player present, a group is created with Random.Range(miss*2,
        // miss*4). The int maximum is excluded, so 5 misses give 10 to 19. The cooldown is then
        // set to 4.
        shootBehaviour.BST.hitground = 0;
        shootBehaviour.BST.headshot = 0;
        shootBehaviour.BST.miss++;
        if (shootBehaviour.BST.miss >= 5 && shootBehaviour.BST.missCD <= 0 && GameController.Instance.rightPlayer != null)
        {
            GameController.Instance.BS.CreatGroup(UnityEngine.Random.Range(shootBehaviour.BST.miss * 2, shootBehaviour.BST.miss * 4), GameController.Instance.BS.BL.Miss_3);
            shootBehaviour.BST.missCD = 4;
        }
    }

    public virtual void BS_hitground(Collision col)
    {
        if (shootBehaviour == null) return;
        // Ground hits extend the ground streak and clear the others. From 5, with cooldown done, a
        // group of Random.Range(hitground*2, hitground*4) is created; 5 gives 10 to 19.
        shootBehaviour.BST.hitground++;
        shootBehaviour.BST.headshot = 0;
        shootBehaviour.BST.miss = 0;
        if (shootBehaviour.BST.hitground >= 5 && shootBehaviour.BST.groudCD <= 0)
        {
            GameController.Instance.BS.CreatGroup(UnityEngine.Random.Range(shootBehaviour.BST.hitground * 2, shootBehaviour.BST.hitground * 4), GameController.Instance.BS.BL.Hitground_3);
            shootBehaviour.BST.groudCD = 4;
        }
    }

    public virtual void BS_hittower(Collision col)
    {
        if (shootBehaviour == null) return;
        // Tower hits share the ground streak and its cooldown.
        shootBehaviour.BST.hitground++;
        shootBehaviour.BST.headshot = 0;
        shootBehaviour.BST.miss = 0;
        if (shootBehaviour.BST.hitground >= 5 && shootBehaviour.BST.groudCD <= 0)
        {
            GameController.Instance.BS.CreatGroup(UnityEngine.Random.Range(shootBehaviour.BST.hitground * 2, shootBehaviour.BST.hitground * 4), GameController.Instance.BS.BL.Hitground_3);
            shootBehaviour.BST.groudCD = 4;
        }
    }

    public virtual void BS_hitbody(bool ims)
    {
        if (shootBehaviour == null) return;
        shootBehaviour.BST.hitground = 0;
        shootBehaviour.BST.headshot = 0;
        shootBehaviour.BST.miss = 0;
        // A body hit clears all three streaks and adds a moving-shot group of 5 to 9 when the shot
        // was fired while moving.
        if (ims)
        {
            GameController.Instance.BS.CreatGroup(UnityEngine.Random.Range(5, 10), GameController.Instance.BS.BL.MoveShot_Body);
        }
    }

    public virtual void BS_hithead(bool ims)
    {
        if (shootBehaviour == null) return;
        shootBehaviour.BST.hitground = 0;
        // Each consecutive headshot picks a line set: the 2nd, the 3rd and every later one. Sizes
        // come from Random.Range(headshot*3, headshot*5), so the 3rd gives 9 to 14.
        shootBehaviour.BST.headshot++;
        shootBehaviour.BST.miss = 0;
        if (shootBehaviour.BST.headshot == 2)
        {
            GameController.Instance.BS.CreatGroup(UnityEngine.Random.Range(shootBehaviour.BST.headshot * 3, shootBehaviour.BST.headshot * 5), GameController.Instance.BS.BL.HeadShot_2);
        }
        if (shootBehaviour.BST.headshot == 3)
        {
            GameController.Instance.BS.CreatGroup(UnityEngine.Random.Range(shootBehaviour.BST.headshot * 3, shootBehaviour.BST.headshot * 5), GameController.Instance.BS.BL.HeadShot_3);
        }
        if (shootBehaviour.BST.headshot > 3)
        {
            GameController.Instance.BS.CreatGroup(UnityEngine.Random.Range(shootBehaviour.BST.headshot * 3, shootBehaviour.BST.headshot * 5), GameController.Instance.BS.BL.HeadShot_3p);
        }
        if (ims)
        {
            GameController.Instance.BS.CreatGroup(UnityEngine.Random.Range(5, 10), GameController.Instance.BS.BL.MoveShot_Head);
        }
    }

    public virtual void DL_miss()
    {
        if (shootBehaviour == null) return;
        if (EshootBehaviour != null)
        {
            // The opponent's EnemyMiss counts this shooter's misses. At 4 it calls Mock and drops
            // to 2, so each further pair of misses mocks again.
            EshootBehaviour.DLC.EnemyMiss++;
            if (EshootBehaviour.DLC.EnemyMiss == 4)
            {
                EshootBehaviour.DLG.Mock();
                EshootBehaviour.DLC.EnemyMiss -= 2;
            }
        }
        shootBehaviour.DLC.HeadShot = 0;
    }

    public virtual void DL_headshot()
    {
        if (shootBehaviour == null) return;
        if (EshootBehaviour != null)
        {
            EshootBehaviour.DLC.EnemyMiss = 0;
        }
        // At 2 consecutive headshots Headshoot fires and the counter drops to 1, so every further
        // headshot fires it again until a miss or close call resets it.
        shootBehaviour.DLC.HeadShot++;
        if (shootBehaviour.DLC.HeadShot == 2)
        {
            shootBehaviour.DLG.Headshoot();
            shootBehaviour.DLC.HeadShot--;
        }
    }

    public virtual void DL_close()
    {
        if (shootBehaviour == null) return;
        if (EshootBehaviour != null)
        {
            // Clears the opponent's miss count, plays its Pity reaction and ends this shooter's
            // headshot streak.
            EshootBehaviour.DLC.EnemyMiss = 0;
            EshootBehaviour.DLG.Pity();
        }
        shootBehaviour.DLC.HeadShot = 0;
    }

    public virtual void DL_reset()
    {
        // Body and bullet hits clear only the opponent's miss counter. This shooter's headshot
        // count is kept, so a body hit does not break that streak.
        if (shootBehaviour == null) return;
        if (EshootBehaviour != null)
        {
            EshootBehaviour.DLC.EnemyMiss = 0;
        }
    }
}
