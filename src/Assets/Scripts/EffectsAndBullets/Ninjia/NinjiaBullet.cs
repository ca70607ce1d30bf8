/*
 * The ninja hero's bullet. On a body or head hit it spawns a pooled hit effect from the skin and
 * deals damage scaled by the shooter's damage multiplier. It then runs the talent a second time
 * and resets the used talent, and when not connected it also attaches a bleed buff to the target.
 * Head hits additionally call Bleeding and pass the head flags to TakeDamage, while tower hits
 * defer to the base class and then shift its effect.
 */
using Define;
using UnityEngine;

public class NinjiaBullet : Bullet
{
    /// <summary>
    /// Sets the same type and resource path that Init sets.
    /// </summary>
    public NinjiaBullet()
    {
        bulletType = BulletType.Bullet;
        bulletUrl = "Effect/Bullet/" + HeroType.Ninjia;
    }
    /// <summary>
    /// 材质球的备份
    /// </summary>
    public Material material { get; private set; }

    protected override void Init()
    {
        bulletType = BulletType.Bullet;
        bulletUrl = "Effect/Bullet/" + HeroType.Ninjia;

        // Renderer.material yields this renderer's own material instance; material stays null when
        // there is no Renderer.
        if (GetComponent<Renderer>() != null)
        {
            material = GetComponent<Renderer>().material;
        }        
    }

    public override void Fire(ShootBehaviour ps)
    {
        base.Fire(ps);
    }

    protected override void CollisionBody(Collision col)
    {
        HitBody(isMoveShot);
        ShootBehaviour sb = GetOpponentShootBehaviour();

        // The hit effect is rotated 180 degrees about y from the bullet's heading.
        Effect tChildEffect = GenericityPool<Effect>.GetGameObject(bulletUrl, skin.BodyHit, hitPoint, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y + 180, transform.eulerAngles.z));
        tChildEffect.Play(sb.bodySpine, 0.4f);
        tChildEffect.GetThisBullet(this);
        sb.TakeDamage(bodyDamage * shootBehaviour.extraAttributes.mulDamage, false, false, DefineFire,true);

        //二转透支
        ExecuteTalentAgain();

        // The bleed buff is added only when not connected, and each hit adds another
        // NinjiaBleedBuff component; the cast requires character to be a NinjiaCharacter.
        if (!GameController.connected)
        {
            sb.gameObject.AddComponent<NinjiaBleedBuff>().Init((NinjiaCharacter)character);
        }

        ResetTalent(usedTalent);
    }

    protected override void CollisionHead(Collision col)
    {
        HitHead(isMoveShot);
        ShootBehaviour sb = GetOpponentShootBehaviour();
        Effect tChildEffect = GenericityPool<Effect>.GetGameObject(bulletUrl, skin.HeadHit, hitPoint, Quaternion.identity);
        tChildEffect.Play(sb.headSpine, 0.4f);
        tChildEffect.GetThisBullet(this);

        // Zeroes the hit effect's local x after Play has placed it.
        Vector3 v = tChildEffect.transform.localPosition;
        v.x = 0;
        tChildEffect.transform.localPosition = v;

        Bleeding();
        

        sb.TakeDamage(headDamage * shootBehaviour.extraAttributes.mulDamage, true, true, DefineFire,true);

        //二转透支
        ExecuteTalentAgain();

        if (!GameController.connected)
        {
            sb.gameObject.AddComponent<NinjiaBleedBuff>().Init((NinjiaCharacter)character);
        }

        ResetTalent(usedTalent);
    }

    protected override void CollisionTower(Collision col)
    {
        base.CollisionTower(col);
        // After the base class handles the tower hit, moves its effect 0.1 units along local
        // negative z.
        effect.transform.localPosition += new Vector3(0, 0, -0.1f);        
    }
}
