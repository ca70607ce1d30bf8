/*
 * A bullet that moves along its local right axis at the attack kind's bullet speed, and plays a
 * fire hit effect at the contact point after the base class has dealt body or head damage.
 */
using UnityEngine;

public class BossEnemyBullet : EnemyBullet
{
    public override void OnUpdate ()
    {
        transform.position += transform.right.normalized * attackKind.bulletspeed * Time.deltaTime;
    }

    protected override void OnCollisionBody (UnityEngine.Collision collision, Vector3 hitPoint)
    {
        base.OnCollisionBody (collision, hitPoint);
        GenericityPool<Effect>.GetGameObject ("Effect/Bullet/Firemagic", "Firemagic_HeadHit", hitPoint, Quaternion.identity).Play (null, 0.5f);
    }

    protected override void OnCollisionHead (UnityEngine.Collision collision, Vector3 hitPoint)
    {
        base.OnCollisionHead (collision, hitPoint);
        GenericityPool<Effect>.GetGameObject ("Effect/Bullet/Firemagic", "Firemagic_HeadHit", hitPoint, Quaternion.identity).Play (null, 0.5f);
    }
}
