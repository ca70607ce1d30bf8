/*
 * Fires a charged beam that is a stretched box collider, not a travelling projectile. Fire reads a
 * charge level, from the character offline or from the server fire data when connected. That level
 * indexes both the damage list that SetBulletProperty parses and the widths array. CheckCollider
 * casts a ray that sets the beam's end point and groundPoint, and the collision handlers later
 * reuse that stored hit and groundPoint. UpDate times from fireTime, which either InitBullet
 * stamps: it turns the collider off after 0.2 seconds and removes the beam once the particle
 * lifetime has passed.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlackmanBullet : Bullet
{
    private BlackmanCharacter bc;

    private int[] damage;
    private RaycastHit hit;
    private BoxCollider box;
    private ParticleSystem particle;
    private ParticleSystem.MainModule main;
    /// <summary>
    /// Beam thickness for each charge level, indexed by the same level as damage; for example,
    /// level 2 gives a 0.8 beam.
    /// </summary>
    private float[] widths = new float[] { 0.2f, 0.4f, 0.8f };
    public float fireTime;
    /// <summary>
    /// A z of -100 marks that this shot's raycast found no ground or tower, and CollisionGround
    /// ignores contacts while it holds.
    /// </summary>
    private Vector3 groundPoint;

    public BlackmanBullet()
    {
        bulletUrl = "Effect/Bullet/" + HeroType.Blackman;
        bulletType = BulletType.Ray;
    }

    protected override void Init()
    {
        particle = GetComponent<ParticleSystem>();
        box = GetComponent<BoxCollider>();
        main = particle.main;
    }

    protected override void SetBulletProperty(PlayerProperty pp)
    {
        // Only the first property set is kept, so later calls leave speed and damage unchanged.
        if (playerProperty != null)
        {
            return;
        }
        playerProperty = pp;
        speed = new float[1];
        speed[0] = int.Parse(pp.BulletSpeed) + shootBehaviour.extraAttributes.addBulletSpeed;

        // BulletBodyDmg holds one damage per charge level, separated by '|'; for example,
        // "10|20|40" gives damage[1] = 20.
        string[] temp = pp.BulletBodyDmg.Split('|');
        damage = new int[temp.Length];
        for (int i = 0; i < damage.Length; i++)
        {
            damage[i] = int.Parse(temp[i]);
        }
        _gravity = pp.BulletGravity;
    }

    public override void Fire(ShootBehaviour shootBehaviour)
    {
        box.enabled = true;
        // Resets the no-ground marker, so a ground contact counts only if this shot's raycast
        // finds ground.
        groundPoint.z = -100f;
        canColliderHero = true;
        base.Fire(shootBehaviour);
        // The character field is read after base.Fire has run.
        bc = (BlackmanCharacter)character;
        int level;
        float degrees;
        if (GameController.connected)
        {
            var playerT_S = shootBehaviour as NetWorkingShoot;
            if (playerT_S == null)
            {
                Debug.LogError("联网状态下没有获得玩家脚本");
                return;
            }
            level = DefineFire.Level;
        }
        else
        {
            bc.GetIndex(out level, out degrees);
        }
        bc.BreakCharacter();
        // Body damage is the level's base damage plus the shooter's bonus, and head damage scales
        // it and truncates; for example, 20 with a 1.5 multiplier gives 30.
        bodyDamage = damage[level] + (int)shootBehaviour.extraAttributes.addDamage;
        headDamage = (int)(bodyDamage * playerProperty.BulletHeadDamage);
        skill.GetBullet(this);

        Vector3 endPoint = Vector3.zero;
        // moveSpeed serves as the ray direction, and endPoint stays zero unless a barrier or
        // ground was hit.
        CheckCollider(moveSpeed, ref endPoint);
        if (endPoint == Vector3.zero)
        {
            // With no stopping hit, the beam is drawn 25 times moveSpeed from the muzzle.
            endPoint = transform.position + moveSpeed * 25;
        }

        float width = widths[level];
        main.startSizeYMultiplier = width;
        float distance = Vector3.Distance(transform.position, endPoint);
        // The box runs along local x from the muzzle, with its length equal to the beam distance
        // and its center halfway along; for example, a 10-unit beam gives size.x 10 and center.x
        // 5.
        box.size = new Vector3(distance, width, 2f);
        box.center = new Vector3(distance / 2f, 0f, 0f);
        currentSpeed = 1;
        SoundManager.instance.Play("Blackman_hit0" + (level + 1));
    }

    protected override void UpDate()
    {
        base.UpDate();
        // The collider can hit only during the first 0.2 seconds, and the visual stays until the
        // particle lifetime elapses.
        if (Time.time - fireTime >= 0.2f)
        {
            box.enabled = false;
        }
        if (Time.time - fireTime >= main.startLifetimeMultiplier)
        {
            Destroy();
        }
    }

    protected override void ClientUpdate()
    {
    }


    protected override void OnConnectedSetBulletPos(Define.ServerFire fire, Vector3 dir)
    {
        isCollider = false;
    }

    /// <summary>
    /// 检测碰撞
    /// </summary>
    /// <returns></returns>
    private bool CheckCollider(Vector3 direction, ref Vector3 endPoint)
    {
        // The ray skips the Bullet layer, so other bullets do not stop the beam, and its maximum
        // length is 20.
        int layMask = 1 << LayerMask.NameToLayer("Bullet");
        layMask = ~layMask;
        Physics.Raycast(transform.position, direction, out hit, 20, layMask);
        if (hit.collider != null)
        {
            // A barrier ends the beam, ground ends it and sets groundPoint, and a tower only sets
            // groundPoint, so the beam carries on past it.
            if (hit.collider.CompareTag("Barrier"))
            {
                endPoint = hit.point;
                return true;
            }
            else if (hit.collider.CompareTag("Ground"))
            {
                groundPoint = hit.point;
                endPoint = hit.point;
            }
            else if (hit.collider.CompareTag("Tower"))
            {
                groundPoint = hit.point;
            }
        }
        return false;
    }


    protected override void InitBullet(ShootBehaviour shootBehaviour)
    {
        fireTime = Time.time;
        base.InitBullet(shootBehaviour);
        ((BlackmanCharacter)shootBehaviour.heroCharacter).AddBlackmanBullet(this);
    }

    private void InitBullet(Define.ServerFire fire, ShootBehaviour shootBehaviour)
    {
        bc = (BlackmanCharacter)shootBehaviour.heroCharacter;
        fireTime = Time.time;
        // Shooter data is copied only when the shooter differs from the stored one.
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
            {
                // Picks the opposing player's shooter, which is the side this shooter is not on.
                EshootBehaviour = GameController.Instance.leftPlayer.shootBehaviour == shootBehaviour ? GameController.Instance.rightPlayer.shootBehaviour : GameController.Instance.leftPlayer.shootBehaviour;
            }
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
            defineFire = fire;
            bulletID = defineFire.BulletID;
            OnConnectedSetBulletPos(defineFire, Vector3.zero);
        }
        else
        {
            move = shootBehaviour.moveBehaviour.isInertia ? 3 : shootBehaviour.operation.move;
        }
        ((BlackmanCharacter)shootBehaviour.heroCharacter).AddBlackmanBullet(this);
    }

    protected override void CollisionGround(Collision col)
    {
        if (groundPoint.z == -100f)
        {
            return;
        }
        // The hit position comes from the raycast rather than from the collision contact.
        hitPoint = groundPoint;
        isCollider = false;
        base.CollisionGround(col);
    }

    protected override void CollisionTower(Collision col)
    {
        // Towers on the same side of x = 0 as the beam are skipped, so only the opposing tower is
        // hit.
        if (Mathf.Sign(col.transform.position.x) == Mathf.Sign(transform.position.x))
        {
            return;
        }
        isCollider = false;
        HitTower(col);
        TowerInfo t = shootBehaviour.operation.isLeft ? TowerManager.Instance.RightTower : TowerManager.Instance.LeftTower;
        // The effect sits at the enemy tower's x and the ray's ground y and z, and is then turned
        // 180 degrees about y.
        effect = GenericityPool<Effect>.GetGameObject(BulletUrl, skin.TowerHit, new Vector3(t.x, groundPoint.y, groundPoint.z), Quaternion.Euler(0, 0, 90 * Mathf.Sign(transform.position.x)));
        effect.Play(t.transform);
        effect.transform.eulerAngles += new Vector3(0, 180, 0);
    }

    protected override void CollisionBody(Collision col)
    {
        // Uses the raycast hit stored during Fire, pushed 0.15 further from x = 0.
        hitPoint = hit.point;
        hitPoint.x += Mathf.Sign(hitPoint.x) * 0.15f;
        // Cleared after a hero hit, and Fire sets it back to true.
        canColliderHero = false;
        base.CollisionBody(col);
    }

    protected override void CollisionHead(Collision col)
    {
        hitPoint = hit.point;
        canColliderHero = false;
        base.CollisionHead(col);
    }

    protected override void Bleeding()
    {
        // The blood effect is placed at x = ±10.6, opposite in sign to the beam's x.
        GenericityPool<Effect>.GetGameObject("Effect/Bullet", "headshot_blood", new Vector3(-10.6f * Mathf.Sign(transform.position.x), 0, 0), Quaternion.identity).Play();
    }

    protected override void CollisionPaperBullet(Collision col)
    {
        Bullet b = col.collider.GetComponent<Bullet>();
        if (b == null)
        {
            Debug.LogError("bullet是空的");
            return;
        }
        b.OnCollisionBullet();
    }

    protected override void CollisionBullet(Collision col)
    {
        // The manager is told before the other bullet reacts.
        Singleton<BulletManager>.Instance.OnColliderBullet(this);
        Bullet b = col.collider.GetComponent<Bullet>();
        if (b == null)
        {
            Debug.LogError("bullet是空的");
            return;
        }
        b.OnCollisionBullet();
    }

    protected override void CollisionEnd()
    {
    }
}
