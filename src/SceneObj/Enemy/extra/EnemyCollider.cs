/*
 * A box trigger that belongs to an Enemy4. Init stores the owner and sets the box's height, and
 * every visible Enemy that enters the trigger is passed to the owner's HandleEnemy.
 */
using UnityEngine;

public class EnemyCollider : MonoBehaviour
{
    private Enemy4 enemy;

    private BoxCollider col;

    public void Init (Enemy4 enemy, float size)
    {
        this.enemy = enemy;
        if (!col) {
            col = GetComponent<BoxCollider> ();
        }
        // Only the y size changes; x and z keep their values.
        col.size = new Vector3 (col.size.x, size, col.size.z);
    }

    public void OnTriggerEnter (Collider other)
    {
        if (other.CompareTag ("Enemy")) {
            Enemy target = other.GetEnemyByCollider () as Enemy;
            if (target != null && target.isDisplay) {
                enemy.HandleEnemy (target);
            }
        }
    }
}
