/*
 * Sniper hero bullet that adds charge damage from the character's timer on Fire and detects the
 * ground plane at y -2.4 itself, recording where it landed. A ground or tower hit arms
 * OpenParclose, which spawns the sniper skill effect at that point and moves the skill's isTrigger
 * to 2. CollisionEnd hands the bullet to BulletManager.DestroyBullet unless its tag is PaperBullet
 * or Ray.
 */
using UnityEngine;

/// <summary>
/// 狙击
/// </summary>
public class SniperBullet : Bullet
{
	/// <summary>
	/// Set after the first ground report so Net_out.Hit is sent once; Fire does not reset it.
	/// </summary>
	public bool HitGrounded = false;
    public bool isGround { get; private set; }
    private Vector3 groundHitPoint;
    private bool isOpenParclose;
    [SerializeField]
    private Vector3 hitOffset;
    private CapsuleCollider sniperCollider;
    public SniperBullet() : base()
    {
        Init();
    }

    protected override void Init()
    {
        bulletType = BulletType.Bullet;
        bulletUrl = "Effect/Bullet/" + HeroType.Sniper;
    }

    public override void Fire(ShootBehaviour sb)
    {
        base.Fire(sb);
        if (!sniperCollider)
        {
            sniperCollider = GetComponent<CapsuleCollider>();
        }
        if (skill.isTrigger == 0)
        { // 技能未开启
            skill.GetBullet(this);
        }

        int addDamage = 0;
        SniperCharacter character = (SniperCharacter)sb.heroCharacter;

        if (GameController.connected)
        {
        }
        else
        {
            // Offline, the bonus is timer times addDamage, truncated; e.g. 1.5 s at 10 gives 15.
            // Connected play adds nothing here.
            addDamage = (int)(character.timer * character.addDamage);
        }

        // The timer is cleared on every shot, so charging starts over after each Fire.
        character.timer = 0f;
        bodyDamage = _bodyDamage + addDamage + (int)sb.extraAttributes.addDamage;
        // Head damage scales the final body damage, bonus included.
        headDamage = (int)(bodyDamage * sb.playerProperty.BulletHeadDamage);

        isOpenParclose = false;
    }

    protected override void UpDate()
    {
        // isCollider keeps this branch from running again once the bullet has hit something.
        if (frontPoint.position.y <= -2.4f && !isCollider)
        {
            isCollider = true;
            isGround = true;
            isOpenParclose = true;
            _tag = "Ground";
            if (GameController.connected)
            {
                // Connected: x comes from solving the bullet's path for y = -2.4, taking the first
                // returned value.
                hitPoint = new Vector3(bulletMove.Solution(-2.4f, true)[0], -2.4f);
                Debug.DrawLine(Vector3.zero, new Vector3(bulletMove.Solution(-2.4f, true)[0], -2.4f), Color.black, 3);
                Debug.DrawLine(new Vector3(-20, -2.4f), new Vector3(20, -2.4f), Color.black, 3);
            }
            else
            {
                // Offline: the height above ground divided by the tangent of the downward angle
                // gives the horizontal distance, e.g. 1 unit up at 45 degrees gives 1, applied
                // against playerNormal.
                float angle = 360 - transform.eulerAngles.z;
                float x = Mathf.Abs(-2.4f - transform.position.y);
                float y = Mathf.Abs(x / Mathf.Tan(angle * Mathf.Deg2Rad));
                hitPoint = new Vector3(transform.position.x - y * shootBehaviour.playerNormal, -2.4f, 0f);
            }
            groundHitPoint = hitPoint;
            ResetStatistica();
            // Calls the base directly because this class's CollisionGround override does nothing.
            base.CollisionGround(null);
            // Only the left-side operation sends the ground hit report.
            if (shootBehaviour.operation.isLeft && !HitGrounded)
            {
			HitGrounded = true;
                Net_out.Hit(bulletID, global::HitBody.Ground, -1, ServerLeft);
            }
        }
    }

    public void OpenParclose()
    {
        // Runs only when a ground or tower hit armed it; it disarms itself at the end, so one
        // arming spawns one effect.
        if (!isOpenParclose) { return; }
        Effect effect = null;
        // Ground hits place the effect at y -3 rotated 90 degrees; tower hits use the exact hit
        // point unrotated.
        if (isGround)
        {
            effect = GenericityPool<Effect>.GetGameObject("Effect/Skills/" + HeroType.Sniper, "Skill_SniperGirl", new Vector3(groundHitPoint.x, -3f, 0.2f), Quaternion.Euler(0f, 0f, 90f));
        }
        else
        {
            effect = GenericityPool<Effect>.GetGameObject("Effect/Skills/" + HeroType.Sniper, "Skill_SniperGirl", new Vector3(groundHitPoint.x, groundHitPoint.y, 0.2f), Quaternion.identity);
        }
        effect.Play(null);
        SoundManager.instance.Play("Sniper_skillhit");
        effect.GetThisBullet(this);
        skill.isTrigger = 2;
        isSkillBullet = false;
        isOpenParclose = false;
    }

    protected override void CollisionTower(Collision col)
    {
        groundHitPoint = hitPoint;
        isGround = false;
        isOpenParclose = true;
        base.CollisionTower(col);
    }

    protected override void CollisionGround(Collision col)
    {
    }

    protected override void CollisionBody(Collision col)
    {   // 子弹碰撞到玩家
        base.CollisionBody(col);
    }

    protected override void CollisionHead(Collision col)
    {
        base.CollisionHead(col);
    }

    protected override void CollisionEnd()
    {
        if (_tag == "PaperBullet" || _tag == "Ray")
        {
            return;
        }
        // A skill bullet that ends without arming OpenParclose still moves the skill to state 2.
        if (skill.isTrigger == 1 && !isOpenParclose)
        {
            isSkillBullet = false;
            skill.isTrigger = 2;
        }
        BulletManager.Instance.DestroyBullet(this);
    }
}
