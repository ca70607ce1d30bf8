/*
 * Bowman arrow projectile. Per-level speed and damage tables are parsed once from PlayerProperty.
 * Fire then picks a level, capped at 2, from networked fire data or the character's stored index,
 * and sets speed and damage for that flight. ClientUpdate moves the arrow along a gravity-bent
 * path on each fixed step. Head and body hits spawn a pooled effect and apply damage. When
 * isFiexdBody is set, a hit also freezes the target until a coroutine restores it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BowmanBullet : Bullet
{
    /// <summary>
    /// Damage per level, parallel to the inherited speed array.
    /// </summary>
    public int[] damage { get; private set; }
    public TrailRenderer tr;

    public BowmanBullet()
    {
        Init();
    }

    /// <summary>
    /// Fire clears this before skill.GetBullet runs, so it must be set again for each shot to
    /// freeze a target.
    /// </summary>
    public bool isFiexdBody = false;
    protected override void Init()
    {
        bulletUrl = "Effect/Bullet/" + HeroType.Bowman;
        bulletType = BulletType.Bullet;

    }
    protected override void SetBulletProperty(PlayerProperty pp)
    {
        // Parsing runs only once per instance, and later calls keep the first tables.
        if (playerProperty != null)
        {
            return;
        }
        playerProperty = pp;

        // Each field is a '|'-separated list with one entry per level, e.g. "10|12|15" gives speed
        // {10,12,15}.
        string[] s_Temp = pp.BulletSpeed.Split('|');
        string[] s_Temp2 = pp.BulletBodyDmg.Split('|');
        speed = new float[s_Temp.Length];
        damage = new int[s_Temp2.Length];
        for (int i = 0; i < speed.Length; i++)
        {
            damage[i] = int.Parse(s_Temp2[i]);
            speed[i] = int.Parse(s_Temp[i]);
        }
        _gravity = pp.BulletGravity;
    }

    public override void Fire(ShootBehaviour shootBehaviour)
    {
        base.Fire(shootBehaviour);
        isFiexdBody = false;

        BowmanCharacter bc = (BowmanCharacter)character;

        int level;
        if (GameController.connected)
        {

            level = DefineFire.Level;

        }
        //如果是单机
        else
        {
            // Offline, the level comes from the character's index, which is then reset to 0 for
            // the next shot.
            level = bc.index;
            bc.index = 0;
        }
        // A level above 2 reads the third entry, e.g. level 5 uses speed[2] and damage[2].
        level = Mathf.Min(level, 2);
        currentSpeed = speed[level];    //时间,飞行时间不受AS影响,所以速度应该在发射时确定
        // Example: damage[level] of 30 plus an addDamage of 5.7 gives bodyDamage 35, and a
        // BulletHeadDamage of 1.5 gives headDamage 52.
        bodyDamage = damage[level] + (int)shootBehaviour.extraAttributes.addDamage;
        headDamage = (int)(bodyDamage * playerProperty.BulletHeadDamage);
        currentSpeed = speed[level] + shootBehaviour.extraAttributes.addBulletSpeed;
        skill.GetBullet(this);
    }

    protected override void ClientUpdate()
    {
        // The direction is kept but the length is forced to currentSpeed. Gravity builds up
        // separately in gravity.y and is added on top, which curves the path down.
        moveSpeed = moveSpeed.normalized * currentSpeed;
        gravity.y -= (_gravity) * Time.fixedDeltaTime;
        transform.position += (moveSpeed + gravity) * Time.fixedDeltaTime;
        // The arrow's right axis follows the combined velocity, so it flies nose-first along the
        // arc.
        transform.right = (moveSpeed + gravity).normalized;
    }

    protected override void CollisionHead(Collision col)
    {
        HitHead(isMoveShot);
        HitBodyOrHead(col);
        ShootBehaviour shoot = GetOpponentShootBehaviour();
        Bleeding();
        effect = GenericityPool<Effect>.GetGameObject(BulletUrl, skin.HeadHit, hitPoint - new Vector3(0, 0, 0.4f), Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z));
        effect.Play(shoot.headSpine);
        effect.GetThisBullet(this);
        shoot.TakeDamage(headDamage * shootBehaviour.extraAttributes.mulDamage, true, true, DefineFire, true);
        ExecuteTalentAgain();
        ResetTalent(usedTalent);
        FixedBody(shoot);
    }

    protected override void CollisionBody(Collision col)
    {
        HitBody(isMoveShot);
        HitBodyOrHead(col);
        ShootBehaviour shoot = GetOpponentShootBehaviour();
        effect = GenericityPool<Effect>.GetGameObject(BulletUrl, skin.BodyHit, hitPoint - new Vector3(0, 0, 0.4f), Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y + 180, transform.eulerAngles.z));
        effect.Play(shoot.bodySpine,2);
        effect.GetThisBullet(this);
        shoot.TakeDamage(bodyDamage * shootBehaviour.extraAttributes.mulDamage, false, false, DefineFire, true);
        ExecuteTalentAgain();
        ResetTalent(usedTalent);
        FixedBody(shoot);
    }


    protected override void CollisionGround(Collision col)
    {
        base.CollisionGround(col);
        // Shifts the effect made by the base handler one unit toward negative z.
        effect.transform.position -= new Vector3(0, 0, 1);
    }

    protected override void CollisionTower(Collision col)
    {
        base.CollisionTower(col);
        effect.transform.position -= new Vector3(0, 0, 1);
    }

    /// <summary>
    /// 定身子弹的定身逻辑
    /// </summary>
    /// <param name="sb"></param>
    private void FixedBody(ShootBehaviour sb)
    {
        if (isFiexdBody)
        {
            BowmanFixedBodySkill fs = (BowmanFixedBodySkill)skill;
            if (sb != null)
            {
                sb.ForbidChangerHero();
                sb.moveBehaviour.operation.move = 0;
                sb.moveBehaviour.NoMove();
                sb.moveBehaviour.shootBehaviourEnabled = false;
                // The release runs on the shared CoroutineManager rather than on this bullet, so
                // it continues after this object is disabled.
                Singleton<CoroutineManager>.Instance.StartCoroutine(RelieveFixedBody(sb, fs.fixedBodyTime));
            }
        }
        
    }
    /// <summary>
    /// Shows a lock effect at the side's UI anchor and a stop effect at the target. After the wait
    /// it restores hero switching, movement and shooting, and returns both effects to the pool. It
    /// then plays an unlock effect.
    /// </summary>
    private IEnumerator RelieveFixedBody(ShootBehaviour sb,float time)
    {
        Transform lockPos = sb.operation.isLeft ? UiController.Instance.LeftLockPos : UiController.Instance.RightLockPos;
        Quaternion angle = sb.operation.isLeft ? Quaternion.Euler(0, 0, 0) : Quaternion.Euler(0, 180, 0);
        Effect Lock1 =  GenericityPool<Effect>.GetGameObject("Effect/Skills/" + HeroType.Revolver, "cowboy_lock", lockPos.position, Quaternion.identity);
        Lock1.PlayAndDontDestroy(lockPos);
        Lock1.transform.localScale = Vector3.one;
        Effect Lock2 = GenericityPool<Effect>.GetGameObject("Effect/Skills/" + HeroType.Bowman, "Bowman_Stop", sb.skillPos.position + new Vector3(0, 0.2f, 0), angle);
        Lock2.PlayAndDontDestroy(sb.skillPos);
        yield return new WaitForSeconds(time);       
        sb.RemoveForbidChangerHero();
        sb.moveBehaviour.StartMove();
        sb.moveBehaviour.shootBehaviourEnabled = true;
        GenericityPool<Effect>.SaveGameObject(Lock1);       
        GenericityPool<Effect>.SaveGameObject(Lock2);

        Lock1 = GenericityPool<Effect>.GetGameObject("Effect/Skills/" + HeroType.Revolver, "cowboy_unlock", lockPos.position, Quaternion.identity);
        Lock1.Play(lockPos);
        Lock1.transform.localScale = Vector3.one;
        Lock1 = null;
        Lock2 = null;

    }

    private void OnDisable()
    {
        // Clears the trail so that a reused bullet does not start with points left from its
        // previous flight.
        tr.Clear();
    }
}
