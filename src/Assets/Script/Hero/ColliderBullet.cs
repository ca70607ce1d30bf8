// Missing from the first commit: the extra collider of a Police bullet online; it hands its hits to the bullet, like BulletTail.
using UnityEngine;

/// <summary>
/// 子弹的附加碰撞
/// </summary>
public class ColliderBullet : MonoBehaviour
{
    private Bullet bullet;

    void Awake()
    {
        bullet = GetComponentInParent<Bullet>();
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "BulletTail" || col.gameObject.tag == "Bullet")
        {
            return;
        }
        bullet.OnTailCollider(col);
    }
}
