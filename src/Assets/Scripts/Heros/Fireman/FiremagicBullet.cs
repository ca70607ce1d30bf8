/*
 * Firemagic projectile whose size and damage depend on a level taken from the server when
 * connected, or from the character's charge when offline. Fire applies the level from the size and
 * damage tables, then stores it 1-based, so each hit handler uses bulletLevel - 1 to pick its
 * sound and, on body or head hits, to add a FiremagicFiringBuff. Bullet-to-bullet contact can
 * lower the level through SetBulletLevel, which rescales the bullet or destroys it at zero.
 */
using System;
using Define;
using UnityEngine;

public class FiremagicBullet : Bullet
{
    FiremagicCharacter fc;
    int[] damage;

    string[] hitSound = new string[] { "Firemagic_bom_s", "Firemagic_bom_m", "Firemagic_bom_l" };

    public FiremagicBullet()
    {
        Init();
    }

    protected override void Init()
    {
        bulletUrl = "Effect/Bullet/" + HeroType.Firemagic;
        bulletType = BulletType.Element;
    }

    public override void Fire(ShootBehaviour shootBehaviour)
    {
        base.Fire(shootBehaviour);
        fc = (FiremagicCharacter)shootBehaviour.heroCharacter;

        if (GameController.connected)
        {
            bulletLevel = DefineFire.Level;
        }
        else
        {
            bulletLevel = fc.index;
            // Offline, the charge is consumed by firing.
            fc.index = 0;
        }

        transform.localScale = fc.size[bulletLevel];
        bodyDamage = damage[bulletLevel] + (int)shootBehaviour.extraAttributes.addDamage;
        headDamage = (int)(bodyDamage * playerProperty.BulletHeadDamage);
        // From here on bulletLevel is 1-based. Index 2 gives size[2], damage[2], bulletLevel 3 and
        // the sound "Firemagic_bom_l".
        bulletLevel++;
    }

    protected override void SetBulletProperty(PlayerProperty pp)
    {
        // Properties are parsed only once per bullet object.
        if (playerProperty != null)
        {
            return;
        }

        playerProperty = pp;
        speed = new float[1];        
        speed[0] = int.Parse(pp.BulletSpeed) + shootBehaviour.extraAttributes.addBulletSpeed;  //子弹速度

        // Damage levels are '|'-separated integers, and their count sets the size of damage.
        string[] bulletBodyDmg = pp.BulletBodyDmg.Split(new char[] { '|' });  //Bullet伤害的三个等级值（与transform类似）
        damage = new int[bulletBodyDmg.Length];

        for (int i = 0; i < damage.Length; i++)
        {
            damage[i] = Int32.Parse(bulletBodyDmg[i]);
        }
        _gravity = pp.BulletGravity;//子弹重力
    }

    protected override void CollisionBody(Collision col)
    {
        base.CollisionBody(col);
        int index = bulletLevel - 1;
        col.transform.parent.gameObject.AddComponent<FiremagicFiringBuff>().Init(index, fc, (FiremagicSilenceSkill)skill);
        SoundManager.instance.Play(hitSound[index]);
    }

    protected override void CollisionHead(Collision col)
    {
        base.CollisionHead(col);
        int index = bulletLevel - 1;        
        col.transform.parent.gameObject.AddComponent<FiremagicFiringBuff>().Init(index, fc,(FiremagicSilenceSkill)skill);
        SoundManager.instance.Play(hitSound[index]);
    }

    protected override void CollisionTower(Collision col)
    {
        base.CollisionTower(col);
        int index = bulletLevel - 1;
        SoundManager.instance.Play(hitSound[index]);
    }

    protected override void CollisionBullet(Collision col)
    {
        // The sound is chosen from the level before the base handler runs.
        int index = bulletLevel - 1;
        SoundManager.instance.Play(hitSound[index]);
        base.CollisionBullet(col);
    }

    protected override void CollisionGround(Collision col)
    {
        base.CollisionGround(col);
        int index = bulletLevel - 1;
        SoundManager.instance.Play(hitSound[index]);
    }

    protected override void CollisionPaperBullet(Collision col)
    {
        Bullet bullet = col.collider.GetComponent<Bullet>();
        if (bullet == null)
        {
            Debug.LogError("bullet是空的");
            return;
        }

        // Does not call the base handler. It clears isCollider and makes the other bullet run its
        // own bullet collision.
        isCollider = false;//强行设置为射击
        bullet.OnCollisionBullet();
    }

    /// <summary>
    /// 规定什么情况下的子弹检测碰撞，什么情况下的子弹会销毁
    /// </summary>
    protected override void CollisionEnd()
    {
        // A bullet-to-bullet contact with level left keeps this bullet and only clears isCollider.
        // Other tags except PaperBullet and Ray destroy it.
        if (_tag == "Bullet" && bulletLevel > 0)
        {
            isCollider = false;
        }
        else if (_tag != "PaperBullet" && _tag != "Ray")
        {
            BulletManager.Instance.DestroyBullet(this);
        }
    }

    /// <summary>
    /// 设置子弹强度
    /// </summary>
    /// <param name="num"></param>
    public override void SetBulletLevel(int num)
    {
        // Level 3 reduced by 1 becomes 2 and is redrawn with table index 1. Any result of 0 or
        // below destroys the bullet.
        bulletLevel -= num;
        if (bulletLevel > 0)
        {
            int level = bulletLevel - 1;            
            SetBulletByLevel(level);
        }
        else
        {
            BulletManager.Instance.DestroyBullet(this);
        }
    }

    void SetBulletByLevel(int num)
    {
        transform.localScale = fc.size[num];
        // Rebuilds damage from the table value alone.
        bodyDamage = damage[num];
        headDamage = (int)(bodyDamage * playerProperty.BulletHeadDamage);
    }
}
