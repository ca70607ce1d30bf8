/*
 * A short-lived fire bullet that is driven by its particle system. Fire records the time, starts
 * the particles and plays a sound, and collisions count only for 0.2 seconds after that. Each kind
 * of hit plays an effect before the base handler runs. Leaving the bound and ending a collision
 * are overridden to do nothing, so neither of those paths sets isDie.
 */
using UnityEngine;

public class CallFireEnemyBullet : EnemyBullet
{
    private ParticleSystem p;
    private float fireTime;
    /// <summary>
    /// Looks up the ParticleSystem the first time it is read, then keeps it in p.
    /// </summary>
    public ParticleSystem particle {
        get {
            if (p == null) {
                p = GetComponent<ParticleSystem> ();
            }
            return p;
        }
    }

    public override void Fire (bool isLeft, AttackKind attack = null)
    {
        base.Fire (isLeft, attack);
        fireTime = Time.time;
        particle.Play ();
        SoundManager.instance.Play ("enemy2_fire");
    }

    protected override bool IsCollider ()
    {
        // This replaces the base one-shot flag, so any collision within 0.2 s of Fire counts and
        // one shot can hit several colliders. For example, a shot fired at t = 3.0 still hits at
        // 3.15 but not at 3.25.
        return Time.time - fireTime <= 0.2f;
    }

    protected override void OnCollisionEnemy (UnityEngine.Collision collision, EnemyBase enemy, Vector3 hitPoint)
    {
        GenericityPool<Effect>.GetGameObject ("Effect/Bullet/Blackman", "Blackman_Body_Hit",
            hitPoint, Quaternion.Euler (0, 0, 90)).Play (null, 1f);
        base.OnCollisionEnemy (collision, enemy, hitPoint);
    }

    protected override void OnCollisionBody (UnityEngine.Collision collision, Vector3 hitPoint)
    {
        GenericityPool<Effect>.GetGameObject ("Effect/Bullet/Blackman", "Blackman_Body_Hit",
            hitPoint, Quaternion.Euler (0, 0, 90)).Play (null, 1f);
        base.OnCollisionBody (collision, hitPoint);
    }

    protected override void OnCollisionHead (UnityEngine.Collision collision, Vector3 hitPoint)
    {
        GenericityPool<Effect>.GetGameObject ("Effect/Bullet/Blackman", "Blackman_Body_Hit",
            hitPoint, Quaternion.Euler (0, 0, 90)).Play (null, 1f);
        base.OnCollisionHead (collision, hitPoint);
    }

    protected override void OnCollisionTower (UnityEngine.Collision collision, Vector3 hitPoint)
    {
        // The tower effect keeps the hit's y and z but takes x from the left tower.
        GenericityPool<Effect>.GetGameObject ("Effect/Bullet/Blackman", "SCE_Blackman_ForestHit",
            new Vector3 (TowerManager.Instance.LeftTower.x, hitPoint.y, hitPoint.z), Quaternion.Euler (0, 0, 90)).Play (null, 1f);
        base.OnCollisionTower (collision, hitPoint);
    }

    protected override void OnTriggerBound ()
    {
    }

    protected override void OnCollisionEnd (bool isCollider)
    {
        
    }
}
