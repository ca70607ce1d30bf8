// Missing from the first commit: put on an enemy's "monster" child (the one with the Animator), it hands the animation events on to the Enemy.
using UnityEngine;

public class EnemyAnimationEvent : MonoBehaviour
{
    private Enemy enemy;

    private void Awake()
    {
        enemy = transform.parent.GetComponent<Enemy>();
    }

    public void Fire()
    {
        enemy.Fire();
    }

    public void Hide()
    {
        enemy.Hide();
    }

    public void BombByDie()
    {
        enemy.BombByDie();
    }

    public void Destroy()
    {
        enemy.Destroy();
    }
}
