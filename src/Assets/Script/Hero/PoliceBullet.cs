/*
 * Police hero bullet that shows a trail while flying and, in connected play, adds a child capsule
 * collider carrying ColliderBullet.
 */
using UnityEngine;

/// <summary>
/// 警察
/// </summary>
public class PoliceBullet : Bullet
{

    public TrailRenderer tr;
    public PoliceBullet() : base()
    {
        bulletType = BulletType.Bullet;
        bulletUrl = "Effect/Bullet/" + HeroType.Police;
    }

    protected override void Init()
    {
        // Init caches the trail component that Fire later enables.
        tr = GetComponent<TrailRenderer>();
        if (GameController.connected)
        {
            var obj = new GameObject("ColliderBullet");
            obj.transform.SetParent(transform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.AddComponent<ColliderBullet>();
            CapsuleCollider c1 = obj.AddComponent<CapsuleCollider>();
            // Direction 0 is the X axis, so the 0.2-long capsule lies along the bullet's local X.
            c1.direction = 0;
            c1.radius = 0.05f;
            c1.height = 0.2f;
        }
    }

    public override void Fire(ShootBehaviour shootBehaviour)
    {
        base.Fire(shootBehaviour);
        tr.enabled = true;
    }

    void OnDisable()
    {
        // Clearing on disable keeps old trail points from showing when the object is enabled
        // again.
        tr.Clear();
    }
}
