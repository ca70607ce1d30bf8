/*
 * The clown hero's paper bullet, which passes through other bullets and paper bullets. On a head
 * or body hit it deals damage scaled by the shooter's multiplier, runs and resets talents, plays a
 * pooled hit effect and adds a curse talent to the target. Fire places it at the fire point and
 * may hand it to the skill, UpDate turns the particle child to match horizontal direction, and
 * ClientUpdate moves it.
 */
using Define;
using System;
using UnityEngine;

/// <summary>
/// 小丑子弹
/// </summary>
public class ClownBullet : Bullet
{
    public Transform poker;

    public ClownBullet()
    {
        Init();
    }
    protected override void Init()
    {
        bulletUrl = "Effect/Bullet/" + HeroType.Clown;
        bulletType = BulletType.Paper;
    }

    void Awake()
    {
        // Caches the child named Particle System; Fire and UpDate both use it, so that child must
        // exist.
        poker = transform.Find("Particle System");
    }

    /// <summary>
    /// 开枪，实例化子弹
    /// </summary>
    /// <param name="shootBehaviour"></param>
    public override void Fire(ShootBehaviour shootBehaviour)
    {
        poker.localScale = Vector3.one;
        transform.localScale = Vector3.one;
        transform.position = shootBehaviour.firePoint.position;
        base.Fire(shootBehaviour);
        // When the skill is waiting to trigger, it is given this bullet and marked as playing, so
        // later shots skip this block until isTrigger changes again.
        if (skill.isTrigger == (int)SkillTrigger.NonePlay)
        {
            skill.GetBullet(this);
            skill.isTrigger = (int)SkillTrigger.IsPlaying;
            skill.DestroyEffect();
        }
    }

    protected override void ClientUpdate()
    {
        // With moveSpeed (1,0,0), currentSpeed 10 and a fixed step of 0.02, the bullet moves 0.2
        // units per call.
        transform.position += moveSpeed * currentSpeed * Time.fixedDeltaTime;
    }


    protected override void UpDate()
    {
        // Sets the particle child to -150 degrees on x when moving right and -30 when moving left;
        // when x is zero its rotation is left unchanged.
        if (moveSpeed.x > 0)
        {
            if (poker.localEulerAngles.x != -150)
            {
                poker.localEulerAngles = new Vector3(-150, 0, 0);
            }
        }
        else if (moveSpeed.x < 0)
        {
            if (poker.localEulerAngles.x != -30)
            {
                poker.localEulerAngles = new Vector3(-30, 0, 0);
            }
        }
    }

    protected override void CollisionHead(Collision col)
    {
        ShootBehaviour sb = GetOpponentShootBehaviour();
        HitHead(isMoveShot);
        HitBodyOrHead(col);

        Bleeding();

        effect = GenericityPool<Effect>.GetGameObject(BulletUrl, skin.HeadHit, hitPoint, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z));
        effect.Play(sb.headSpine);
        effect.GetThisBullet(this);

        sb.TakeDamage(headDamage * shootBehaviour.extraAttributes.mulDamage, true, true, DefineFire,true);

        ExecuteTalentAgain();
        ResetTalent(usedTalent);

        AddCurse(sb);

        if (sb == null)
        {
            throw new Exception(sb + "is null");
        }
    }

    protected override void CollisionBody(Collision col)
    {
        HitBody(isMoveShot);
        HitBodyOrHead(col);

        ShootBehaviour sb = GetOpponentShootBehaviour();
        sb.TakeDamage(bodyDamage * shootBehaviour.extraAttributes.mulDamage, false, false, DefineFire,true);
        ExecuteTalentAgain();
        ResetTalent(usedTalent);

        effect = GenericityPool<Effect>.GetGameObject(BulletUrl, skin.BodyHit, hitPoint, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y + 180, transform.eulerAngles.z));
        effect.Play(sb.bodySpine, 2);
        effect.GetThisBullet(this);

        AddCurse(sb);

        if (sb == null)
        {
            throw new Exception(sb + "is null");
        }
    }

    /// <summary>
    /// Empty, so contact with a paper bullet changes nothing here.
    /// </summary>
    protected override void CollisionPaperBullet(Collision col)
    {
    }

    protected override void CollisionBullet(Collision col)
    {
        isCollider = false;
    }

    protected override void CollisionEnd()
    {
        // After contact with a bullet or paper bullet the bullet keeps flying with isCollider
        // cleared; any other contact returns it to BulletManager.
        if (_tag == "Bullet" || _tag == "PaperBullet")
        {
            isCollider = false;
            return;
        }
        BulletManager.Instance.DestroyBullet(this);
    }

    /// <summary>
    /// 添加诅咒天赋
    /// </summary>
    /// <param name="sb"></param>
    private void AddCurse(ShootBehaviour sb)
    {
        CurseTalent tl = new CurseTalent(sb, ((ClownCharacter)character).talent);

        // Whether a repeat hit adds and runs the curse again depends on how Contains compares
        // CurseTalent instances.
        if (!sb.talentList.Contains(tl))
        {
            sb.talentList.Add(tl);
            tl.Execute();
        }
    }
}
