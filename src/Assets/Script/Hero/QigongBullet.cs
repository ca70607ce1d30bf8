/*
 * Implements a qigong element bullet whose level picks its damage, daze time, speed and scale from
 * per-level tables. SetBulletProperty parses those tables once from PlayerProperty. Fire reads the
 * level from the server or from the QigongCharacter and stores it one higher, so later lookups
 * subtract one. A head hit deals head damage and dazes the opponent. SetBulletLevel lowers the
 * level and destroys the bullet at zero.
 */
using UnityEngine;

/// <summary>
/// 气功
/// </summary>
public class QigongBullet : Bullet
{
    // 造成的伤害
    private int[] damage;
    // 眩晕时间
    private float[] dazeTime;
    // 碰撞子弹(卡片)
    private Bullet colliderBullet;
    public QigongBullet() : base()
    {
        Init();
    }

    protected override void Init()
    {
        bulletUrl = "Effect/Bullet/" + HeroType.Qigong;
        bulletType = BulletType.Element;
    }

    protected override void SetBulletProperty(PlayerProperty pp)
    {
        // Only the first call parses; later calls keep the existing tables.
        if (playerProperty != null)
        {
            return;
        }
        playerProperty = pp;
        string[] speeds = pp.BulletSpeed.Split('|');
        speed = new float[speeds.Length];
        for (int i = 0; i < speeds.Length; i++)
        {
            // Values are parsed as integers, so a fractional speed in the string throws.
            speed[i] = int.Parse(speeds[i]);
        }
        string[] dm = playerProperty.BulletBodyDmg.Split('|');
        // The first half of the list is damage per level and the second half is daze time per
        // level. Example: "10|20|30|1|2|3" gives damage {10,20,30} and dazeTime {1,2,3}, with
        // indices 3 to 5 landing on 0 to 2 through the modulo.
        damage = new int[dm.Length / 2];
        dazeTime = new float[damage.Length];
        for (int i = 0; i < dm.Length; i++)
        {
            if (i < damage.Length)
            {
                damage[i] = int.Parse(dm[i]);
            }
            else
            {
                dazeTime[i % dazeTime.Length] = int.Parse(dm[i]);
            }
        }
    }

    public override void Fire(ShootBehaviour shootBehaviour)
    {
        base.Fire(shootBehaviour);
        if (GameController.connected)
        {
            bulletLevel = DefineFire.Level;
        }
        else
        {
            ((QigongCharacter)character).GetIndex(out bulletLevel);
        }
        ((QigongCharacter)character).Reset();
        // Uses the zero-based level, before the increment below.
        bodyDamage = damage[bulletLevel] + (int)shootBehaviour.extraAttributes.addDamage;
        headDamage = (int)(bodyDamage * playerProperty.BulletHeadDamage);
        currentSpeed = speed[bulletLevel] + shootBehaviour.extraAttributes.addBulletSpeed;
        transform.localScale = ((QigongCharacter)character).size[bulletLevel];
        // From here on bulletLevel is one-based: a level-0 shot holds 1, hence the minus one in
        // CollisionHead and SetBulletLevel.
        bulletLevel++;
    }

    protected override void ClientUpdate()
    {
        transform.position += moveSpeed * currentSpeed * Time.fixedDeltaTime;
    }

    public override void SetBulletLevel(int num)
    {
        // Example: a shot stored as 3 that loses 1 drops to 2 and takes table row 1; losing 3 or
        // more destroys it.
        bulletLevel -= num;
        if (bulletLevel > 0)
        {
            int index = bulletLevel - 1;
            SetBulletByLevel(index);
        }
        else
        {
            Singleton<BulletManager>.Instance.DestroyBullet(this);
        }
    }

    private void SetBulletByLevel(int num)
    {
        bodyDamage = this.damage[num] + (int)shootBehaviour.extraAttributes.addDamage;
        headDamage = (int)(bodyDamage * playerProperty.BulletHeadDamage);
        currentSpeed = speed[num] + shootBehaviour.extraAttributes.addBulletSpeed;
        transform.localScale = ((QigongCharacter)character).size[num];
    }

    protected override void CollisionHead(Collision col)
    {
        HitHead(isMoveShot);
        HitBodyOrHead(col);
        var temp = GetOpponentShootBehaviour();
        Bleeding();
        // The debuff effect and the daze coroutine both use the daze time of the current level.
        GenericityPool<Effect>.GetGameObject(BulletUrl, "Qigong_HeadHit_Debuff", temp.hpPos.position, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z)).
            Play(temp.skillPos, dazeTime[bulletLevel - 1]);
        effect = GenericityPool<Effect>.GetGameObject(BulletUrl, skin.HeadHit, hitPoint, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z));
        effect.Play(null);
        effect.GetThisBullet(this);
        // Head damage is scaled by the shooter's damage multiplier at the moment of the hit.
        temp.TakeDamage(headDamage * shootBehaviour.extraAttributes.mulDamage, true, true, DefineFire, true);
        ExecuteTalentAgain();
        ResetTalent(usedTalent);
        CoroutineManager.Instance.StartCoroutine(temp.InDaze(temp, dazeTime[bulletLevel - 1], false));
    }

    protected override void CollisionPaperBullet(Collision col)
    {
        colliderBullet = col.collider.GetComponent<Bullet>();
        if (colliderBullet == null)
        {
            Debug.LogError("bullet是空的");
            return;
        }
        // Clearing isCollider lets this bullet keep flying past the card.
        isCollider = false;
        colliderBullet.OnCollisionBullet(); // 点燃卡片
    }

    protected override void CollisionEnd()
    {
        // A hit on a bullet while levels remain keeps this bullet alive; paper bullets and rays
        // leave it untouched, and every other tag destroys it, including a bullet hit at level 0.
        if (_tag == "Bullet" && bulletLevel > 0)
        {
            isCollider = false;
        }
        else if (_tag != "PaperBullet" && _tag != "Ray")
        {
            BulletManager.Instance.DestroyBullet(this);
        }
    }
}
