// Missing from the first commit: a bomb that MovingThingSpawn sends across the battle; hit by a bullet, it damages the heroes within Range.
using UnityEngine;

public class MovingBomb : MonoBehaviour
{
    public bool MoveToRight;
    public float MovingSpeed;
    public int Damage;
    public int Range;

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
        if (collision.collider.GetComponent<Bullet>() == null)
        {
            return;
        }
        Bomb(GameController.Instance.leftPlayer);
        Bomb(GameController.Instance.rightPlayer);
        Destroy(gameObject);
    }

    void Bomb(MoveBehaviour player)
    {
        if (player != null && Vector3.Distance(player.shootBehaviour.transform.position, transform.position) <= Range)
        {
            player.shootBehaviour.TakeDamage(Damage, false);
        }
    }
}
