// Missing from the first commit: a heal that MovingThingSpawn sends across the battle; the hero whose bullet hits it gets HealNum hit points.
using UnityEngine;

public class MovingHeal : MonoBehaviour
{
    public int HealNum;
    public bool MoveToRight;
    public float MovingSpeed;

    void FixedUpdate()
    {
        transform.position += Vector3.right * (MoveToRight ? 1 : -1) * MovingSpeed * Time.fixedDeltaTime;
        if (Mathf.Abs(transform.position.x) > 18f)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        Bullet bullet = collision.collider.GetComponent<Bullet>();
        if (bullet == null || bullet.shootBehaviour == null)
        {
            return;
        }
        bullet.shootBehaviour.AddHp(HealNum);
        Destroy(gameObject);
    }
}
