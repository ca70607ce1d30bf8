/*
 * Base class for enemy-side bullets. Fire resets the state and stores the side and attack data,
 * and Destroy only sets isDie. OnUpdate is public and is not a Unity message, so movement runs
 * only when another class calls it. On a counted collision, OnCollisionEnter picks a virtual
 * handler by side and tag, and then OnCollisionEnd destroys the bullet unless the hit was ignored.
 * Leaving a trigger tagged "Bound" also destroys it.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    protected bool isLeft;
    protected bool isCollider;
    protected AttackKind attackKind;

    public bool isDie { get; private set; }

    private void OnDisable ()
    {
        // Clears the attack data on disable, so Fire must run again before any handler reads
        // attackKind.
        attackKind = null;
    }

    public virtual void Fire (bool isLeft, AttackKind attack = null)
    {
        isDie = false;
        isCollider = true;
        this.isLeft = isLeft;
        this.attackKind = attack;
    }

    public void Destroy ()
    {
        isDie = true;
    }

    public virtual void OnUpdate ()
    {
    }

    protected virtual bool IsCollider ()
    {
        return isCollider;
    }

    public void OnCollisionEnter (UnityEngine.Collision collision)
    {
        // Counts only one collision: isCollider is cleared at once, and only an unmatched tag on
        // the non-left side sets it back.
        if (!IsCollider ())
            return;
        isCollider = false;
        Vector3 hitPoint = collision.contacts [0].point;
        string tag = collision.collider.tag;
        // Left-side bullets act only on visible colliders tagged "Enemy", dealing damage if the
        // switch is open or calling NotTakeDamage if not. Any other tag still leaves isCollider
        // false, so the bullet is destroyed.
        if (isLeft) {
            if (tag.Equals ("Enemy")) {
                EnemyBase enemy = collision.collider.GetEnemyByCollider ();
                if (enemy != null && enemy.isDisplay) {
                    if (collision.collider.ColliderIsOpenSwitch ()) {
                        OnCollisionEnemy (collision, enemy, hitPoint);
                    } else {
                        enemy.NotTakeDamage ();
                    }
                }
            }
        } else {
            switch (tag) {
            case "Body":
                OnCollisionBody (collision, hitPoint);
                break;
            case "Head":
                OnCollisionHead (collision, hitPoint);
                break;
            default:
                // A tag other than Body or Head re-arms the bullet, so it keeps flying and can hit
                // again.
                isCollider = true;
                break;
            }
        }
        OnCollisionEnd (isCollider);
    }

    private void OnTriggerExit (Collider col)
    {
        if (col.CompareTag ("Bound")) {
            OnTriggerBound ();
        }
    }

    protected virtual void OnTriggerBound ()
    {
        Destroy ();
    }

    protected virtual void OnCollisionBody (UnityEngine.Collision collision, Vector3 hitPoint)
    {
        for (int i = 0; i < SinglePlayerMove.players.Length; i++) {
            // Finds the player whose x equals the x of the hit collider's parent exactly; if none
            // matches, no damage is dealt.
            if (collision.collider.transform.parent.position.x == SinglePlayerMove.players [i].transform.position.x) {
                SinglePlayerMove.players [i].shootBehaviour.TakeDamage (attackKind.Damage, false, false, null, false);
                break;
            }
        }
    }

    protected virtual void OnCollisionHead (UnityEngine.Collision collision, Vector3 hitPoint)
    {
        for (int i = 0; i < SinglePlayerMove.players.Length; i++) {
            if (collision.collider.transform.parent.position.x == SinglePlayerMove.players [i].transform.position.x) {
                // Head hits pass true for the first two flags, where body hits pass false.
                SinglePlayerMove.players [i].shootBehaviour.TakeDamage (attackKind.Damage, true, true, null, false);
                break;
            }
        }
    }

    protected virtual void OnCollisionTower (UnityEngine.Collision collision, Vector3 hitPoint)
    {
    }

    protected virtual void OnCollisionEnemy (UnityEngine.Collision collision, EnemyBase enemy, Vector3 hitPoint)
    {
        enemy.TakeDamage (attackKind.Damage);
    }

    protected virtual void OnCollisionEnd (bool isCollider)
    {
        if (!isCollider) {
            Destroy ();
        }
    }
}
