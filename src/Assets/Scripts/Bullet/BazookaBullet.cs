/*
 * Drives a bazooka rocket that flies under its own gravity and, when Split fires on the correct
 * side, breaks into three half-size rockets after a delay. SetBulletProperty parses the player's
 * damage string once. Fire then turns it into body, head and per-effect damage and resets scale,
 * sound and facing side. Collision handlers pass effectDamage to each spawned hit effect. The
 * shared skill.isTrigger goes from 0 to 1 on the first Fire, and to 2 on a split or when a
 * collision ends. In connected play each child gets its own server fire record and a BulletMove
 * rebuilt from the parent's.
 */
using UnityEngine;
using System.Collections;

public class BazookaBullet : Bullet
{
    [SerializeField]
    private GameObject childBullet;
    [SerializeField]
    private float splitAngle;
    [SerializeField]
    private float wait;
    /// <summary>
    /// One entry per '|'-separated value in BulletBodyDmg; entry 0 also becomes the base body
    /// damage.
    /// </summary>
    private float[] damage;
    /// <summary>
    /// Same length as damage; filled by SetBazookaEffectDamage and handed to every hit effect
    /// through SetProperty.
    /// </summary>
    private int[] effectDamage;
    [SerializeField]
    private float[] smallDamage;
    
    [SerializeField]
    private Transform up, down;
    [SerializeField]
    private AudioSource audioSource;

    /// <summary>
    /// +1 when the shooter's operation isLeft, otherwise -1; it stays 0 until Fire, and then Split
    /// does nothing.
    /// </summary>
    private float normal;

    public ShootBehaviour initialSB;

    public BazookaBullet()
        : base()
    {
        Init();
    }

    protected override void Init()
    {
        bulletUrl = "Effect/Bullet/" + HeroType.Bazooka;
        bulletType = BulletType.Bullet;
    }

    protected override void Start()
    {
        base.Start();
    }
    #region 子弹移动

    protected override void ClientUpdate()
    {
        // Destroy sets currentSpeed to 0, so the rocket stays at the impact point while it waits
        // to be released.
        if (currentSpeed == 0) return;
        moveSpeed = moveSpeed.normalized * currentSpeed;
        // Gravity builds up as a separate downward velocity; for example _gravity 10 with
        // fixedDeltaTime 0.02 adds -0.2 each step, which bends the path into an arc.
        gravity.y -= _gravity * Time.fixedDeltaTime;

        transform.position += (moveSpeed + gravity) * Time.fixedDeltaTime;

        // Points the sprite along the combined velocity so the rocket tilts as it falls.
        transform.right = (moveSpeed + gravity).normalized;
    }

    #endregion

    #region 公共属性
    protected override void SetBulletProperty(PlayerProperty pp)
    {
        // Only the first call takes effect; later calls keep the first property set.
        if (playerProperty != null) return;

        playerProperty = pp;
        // BulletSpeed is parsed as an int, so a value such as "12.5" throws; the add-on speed is
        // added after parsing.
        speed = new float[] { int.Parse(pp.BulletSpeed) + shootBehaviour.extraAttributes.addBulletSpeed };

        // For example "100|40" gives damage {100, 40} and _bodyDamage 100.
        string[] d = pp.BulletBodyDmg.Split('|');
        damage = new float[d.Length];
        effectDamage = new int[d.Length];
        for (int i = 0; i < damage.Length; i++)
        {
            damage[i] = float.Parse(d[i]);
        }

        _bodyDamage = (int)damage[0];
        _gravity = pp.BulletGravity;
    }

    /// <summary>
    /// 检查伤害加成
    /// </summary>
    private void SetBazookaEffectDamage(ShootBehaviour shootBehaviour)
    {
        for (int i = 0; i < damage.Length; i++)
        {
            // The bonus is added before truncating; for example damage {100, 40} with addDamage
            // 5.5 gives {105, 45}.
            effectDamage[i] = (int)(damage[i] + shootBehaviour.extraAttributes.addDamage);
        }
    }
    #endregion

    #region 爆炸

    public void Split()
    {
        // The rocket splits only past x = -0.5 when normal is +1, or past x = +0.5 when normal is
        // -1.
        if (normal > 0)
        {
            if (transform.position.x <= -0.5f)
            {
                GenericityPool<Effect>.GetGameObject(bulletUrl, "RPG01_Bullet_explodeFly", transform.position, Quaternion.identity).Play();
                StartCoroutine(WaitSplit());
                // Setting the trigger to 2 here keeps a later CollisionEnd from changing the skill
                // state again.
                skill.isTrigger = 2;
            }
        }
        else if (normal < 0)
        {
            if (transform.position.x >= 0.5f)
            {
                GenericityPool<Effect>.GetGameObject(bulletUrl, "RPG01_Bullet_explodeFly", transform.position, Quaternion.identity).Play();
                StartCoroutine(WaitSplit());
                skill.isTrigger = 2;
            }
        }
    }

    private IEnumerator WaitSplit()

    {
        yield return new WaitForSeconds(wait);

        // The rocket may have hit something and been released during the wait; in that case no
        // children spawn.
        if (!gameObject.activeSelf) yield break;

        SoundManager.instance.Play("Bazooka_bomfly");

        // The three children face +param1, straight and -param1 from the parent's angle; for
        // example param1 15 and z 30 give 45°, 30° and 15°, with IDs bulletID+1 to +3.
        CreateSmallBazookaBullet(up, Quaternion.Euler(0, 0, transform.eulerAngles.z + skill.skillInfo.param1), bulletID + 1, skill.skillInfo.param1);
        CreateSmallBazookaBullet(transform, Quaternion.Euler(0, 0, transform.eulerAngles.z), bulletID + 2);
        CreateSmallBazookaBullet(down, Quaternion.Euler(0, 0, transform.eulerAngles.z - skill.skillInfo.param1), bulletID + 3, -skill.skillInfo.param1);

        // The parent is released only after all three children have been created from its
        // transforms.
        Singleton<BulletManager>.Instance.DestroyBullet(this);
    }

    private void CreateSmallBazookaBullet(Transform position, Quaternion qua, int bulletID, float angleskew = 0f)
    {
        BazookaBullet p = Singleton<BulletManager>.Instance.CreateBullet(bulletUrl, "RPG01_Bullet", position.position, qua) as BazookaBullet;


        // Fire resets localScale to one and turns audio off, so the halving and the sound call
        // must come after it.
        p.Fire(shootBehaviour);

        p.LittleBulletSound();

        p.transform.localScale *= 0.5f;

        if (GameController.connected)
        {
            //连线模式下单独处理的子弹赋值
            p.defineFire = new Define.ServerFire();
            p.defineFire.BulletID = bulletID;
            p.defineFire.SpeedParam = this.SpeedParam;
            p.defineFire.FireStart = Define.XTime.Now;
            p.bulletID = bulletID;
            p.OnConnectedSetBulletPos(p.defineFire, p.transform.right);


            // Each child keeps the speed the parent has at its current flight time, but its
            // direction is the parent's direction turned by angleskew.
            float magnitude = bulletMove.NewVec(bulletMove.FlyTime).magnitude;
            Vector3 nd = bulletMove.NowDir;
            var angle = new Define.V2(nd.x, nd.y);
            var vv22 = angle.Angle_(angleskew);


            // Positions go into Pos_x100 multiplied by 100, and the parent's va is divided by 100
            // before reuse.
            p.bulletMove = new BulletMove(new Define.Pos_x100(position.position.x * 100, position.position.y * 100),
                Define.XTime.Now, magnitude, new Vector3(vv22.x, vv22.y).normalized, bulletMove.Moving.va / 100);

        }
    }

    /// <summary>
    /// 分裂小炮弹声音
    /// </summary>
    public void LittleBulletSound()
    {
        audioSource.enabled = true;
    }

    #endregion

    #region Base

    public override void Fire(ShootBehaviour shootBehaviour)
    {
        base.Fire(shootBehaviour);
        bodyDamage = (int)(_bodyDamage + shootBehaviour.extraAttributes.addDamage);
        headDamage = (int)(bodyDamage * playerProperty.BulletHeadDamage);
        SetBazookaEffectDamage(shootBehaviour);

        initialSB = shootBehaviour;

        // Only a rocket fired while the trigger is 0 registers with the skill; this also clears
        // the skill's effect.
        if (skill.isTrigger == 0)
        {
            skill.GetBullet(this);
            skill.isTrigger = 1;
            skill.DestroyEffect();
        }

        audioSource.enabled = false;

        transform.localScale = Vector3.one;

        // Sets which side of the screen Split checks.
        normal = shootBehaviour.operation.isLeft ? 1 : -1;
        childBullet.SetActive(true);
    }

    protected override bool CollisionEnemy(Collision col)
    {

        var e = col.collider.GetEnemyByCollider();
        // A missing or hidden enemy clears isCollider and reports no hit.
        if (e == null || !e.isDisplay)
        {
            isCollider = false;
            return false;
        }

        // Damage applies only when the collider's switch is open; otherwise the enemy gets
        // NotTakeDamage.
        if (FunctionExtend.ColliderIsOpenSwitch(col.collider))
        {
            e.TakeDamage(bodyDamage);
        }
        else
        {
            e.NotTakeDamage();
        }

        // The effect is turned ±90° depending on which half of the screen the rocket is on.
        Effect enemyEffect = GenericityPool<Effect>.GetGameObject(bulletUrl, skin.EnemyHit, hitPoint, Quaternion.Euler(0, 0, 90 * Mathf.Sign(transform.position.x)));
        enemyEffect.Play();
        enemyEffect.SetProperty(effectDamage);
        return true;
    }

    protected override bool CollisionVital(Collision col)
    {
        var e = col.collider.GetEnemyByCollider();
        if (e == null || !e.isDisplay)
        {
            isCollider = false;
            return false;
        }

        if (FunctionExtend.ColliderIsOpenSwitch(col.collider))
        {
            // A vital hit deals twice the body damage.
            e.TakeDamage(bodyDamage * 2);
        }
        else
        {
            e.NotTakeDamage();
        }

        Effect vitalEffect = GenericityPool<Effect>.GetGameObject(bulletUrl, skin.TowerHit, hitPoint, Quaternion.Euler(0, 0, 90 * Mathf.Sign(transform.position.x)));
        vitalEffect.Play();
        vitalEffect.SetProperty(effectDamage);
        return true;
    }
    protected override void CollisionTower(Collision col)
    {
        base.CollisionTower(col);
        effect.SetProperty(effectDamage);

    }

    protected override void CollisionGround(Collision col)
    {
        base.CollisionGround(col);
        effect.SetProperty(effectDamage);

    }

    protected override void CollisionBody(Collision col)
    {
        this.HitBody(isMoveShot);
        GenericityPool<Effect>.GetGameObject(bulletUrl, skin.BodyHit, hitPoint, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y + 180, transform.eulerAngles.z)).Play();
        // mulDamage from the shooter's extra attributes scales the damage at the moment of impact.
        GetOpponentShootBehaviour().TakeDamage(bodyDamage * shootBehaviour.extraAttributes.mulDamage, true, false, DefineFire, true);
      
        ResetTalent(usedTalent);
    }

    protected override void CollisionHead(Collision col)
    {
        HitHead(isMoveShot);
        GenericityPool<Effect>.GetGameObject(bulletUrl, skin.HeadHit, hitPoint, Quaternion.identity).Play();
        GetOpponentShootBehaviour().TakeDamage(headDamage * shootBehaviour.extraAttributes.mulDamage, true, true, DefineFire, true);
        ResetTalent(usedTalent);
    }

    protected override void CollisionBullet(Collision col)
    {
            base.CollisionBullet(col);
        effect.GetThisBullet(this);
        effect.SetProperty(effectDamage);
    }

    public override void OnCollisionBullet()
    {
        base.OnCollisionBullet();
        effect.GetThisBullet(this);
        effect.SetProperty(effectDamage);
    }

    protected override void CollisionEnd()
    {
        // Hits tagged PaperBullet or Ray do not end the rocket.
        if (_tag == "PaperBullet" || _tag == "Ray") return;
        if (skill.isTrigger == 1)
        {
            skill.isTrigger = 2;
        }
        // The coroutine runs on CoroutineManager, so the delay keeps going even if this object is
        // deactivated.
        Singleton<CoroutineManager>.Instance.StartCoroutine(Destroy());
    }

    private IEnumerator Destroy()
    {
        // The rocket is hidden and frozen, and has isCollider set, for 0.3 s before it is
        // released.
        childBullet.SetActive(false);
        isCollider = true;
        currentSpeed = 0;
        gravity = Vector3.zero;

        yield return new WaitForSeconds(0.3f);
        
        Singleton<BulletManager>.Instance.DestroyBullet(this);
    }
    #endregion

    #region 击中音效

    public override void HitBullet()
    {
        DL_reset();
        SoundManager.instance.Play(skin.BulletHitSound);
    }

    public override void HitTower(Collision col)
    {
        DL_miss();
        SoundManager.instance.Play(skin.ScreenHitSound);
    }

    public override void HitGround(Collision col)
    {
        DL_miss();
        SoundManager.instance.Play(skin.ScreenHitSound);
    }
    #endregion

    #region BulletSkill

    public override void BS_hitground(Collision col)
    {
        // Hits on colliders other than Body raise the ground-hit streak; headshot and miss streaks
        // reset either way.
        if (!col.collider.CompareTag("Body"))
        {
            shootBehaviour.BST.hitground += 1;
        }
        shootBehaviour.BST.headshot = 0;
        shootBehaviour.BST.miss = 0;

        if (shootBehaviour.BST.hitground >= 5 && shootBehaviour.BST.groudCD <= 0)
        {
            // With a streak of 5, Random.Range(10, 20) gives 10 to 19, because the int maximum is
            // exclusive; a 4 s cooldown follows.
            GameController.Instance.BS.CreatGroup(UnityEngine.Random.Range(shootBehaviour.BST.hitground * 2, shootBehaviour.BST.hitground * 4), GameController.Instance.BS.BL.Hitground_3);
            shootBehaviour.BST.groudCD = 4f;
        }
    }

    public override void BS_hittower(Collision col)
    {
        // Same streak rules as BS_hitground, so a tower hit counts toward the same ground-hit
        // group.
        if (!col.collider.CompareTag("Body"))
        {
            shootBehaviour.BST.hitground += 1;
        }
        shootBehaviour.BST.headshot = 0;
        shootBehaviour.BST.miss = 0;

        if (shootBehaviour.BST.hitground >= 5 && shootBehaviour.BST.groudCD <= 0)
        {
            GameController.Instance.BS.CreatGroup(UnityEngine.Random.Range(shootBehaviour.BST.hitground * 2, shootBehaviour.BST.hitground * 4), GameController.Instance.BS.BL.Hitground_3);
            shootBehaviour.BST.groudCD = 4f;
        }
    }
    #endregion
}
