/*
 * Forwards collisions of a bullet's trail to the owning Bullet through OnTailCollider, ignoring
 * contacts with objects tagged BulletTail or Bullet.
 */
using Define;
using UnityEngine;

/// <summary>
/// 子弹拖尾
/// </summary>
public class BulletTail : MonoBehaviour
{
    public Bullet bullet;
    protected void OnCollisionEnter(Collision col)
    {
        //当子弹的尾部碰到对方时的处理
        if (col.gameObject.tag == "BulletTail" || col.gameObject.tag == "Bullet")
        {
            return;
        }
        Debug.Log("subbulletOnCollisionEnter");
        bullet.OnTailCollider(col);
    }
}
