/*
 * Straight-walking enemy whose capsule is treated as a box in bomb tests; its death also plays a
 * small-monster sound after the base death.
 */
using UnityEngine;

public class Enemy1 : Enemy
{
    protected override void SetCollider()
    {
        if (!collider)
        {
            collider = GetComponent<CapsuleCollider>();
            CapsuleCollider capsuleCollider = collider as CapsuleCollider;
            width = capsuleCollider.height / 2;
            heigh = capsuleCollider.radius;
            colliderType = ColliderType.Rect;
            base.SetCollider();
        }
    }

    protected override void OnMove()
    {
        ForwardMove();
    }

    public override void Die()
    {
        base.Die();
        SoundManager.instance.Play("monsterSmall_die");
    }
}
