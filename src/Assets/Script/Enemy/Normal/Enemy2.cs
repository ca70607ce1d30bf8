/*
 * Box-shaped ground enemy that walks straight at y -2.4. A death by damage gives force and a
 * strike record but no bomb; its bomb runs only through BombByDie. It shows a cylinder effect for
 * wall bombs, and its death sound and effect play in Destroy rather than Die.
 */
using UnityEngine;

public class Enemy2 : Enemy
{
    Effect effect;

    protected override void OnAwake()
    {
        base.OnAwake();
        // Set after base.OnAwake so BombExecute shows this enemy's cylinder effect.
        bombEffectShow = BombEffectShow;
    }

    protected override void SetCollider()
    {
        if (!collider)
        {
            collider = GetComponent<BoxCollider>();
            BoxCollider boxCollider = collider as BoxCollider;
            width = boxCollider.size.x / 2;
            heigh = boxCollider.size.y / 2;
            colliderType = ColliderType.Rect;
            base.SetCollider();
        }
    }

    public override void OnStart(string enemy, int roundNum)
    {
        base.OnStart(enemy, roundNum);
        Vector3 pos = transform.position;
        // Pins the enemy to the ground line after the base reset.
        pos.y = -2.4f;
        transform.position = pos;
    }

    protected override void OnMove()
    {
        ForwardMove();
    }

    void BombEffectShow(BombShape bs, DeadKind deadKind)
    {
        if (bs != BombShape.Wall) { return; }
        SoundManager.instance.Play("lineBom");
        GenericityPool<Effect>.GetGameObject("Effect/Monster/Bomb", "Bomb_Cylinder_eff", transform.position, Quaternion.identity).Play(null, 0.5f);
    }

    /// <summary>
    /// Replaces the base Die without its sound or death effect; those play in Destroy.
    /// </summary>
    public override void Die()
    {
        collider.enabled = false;
        uiDisplay.gameObject.SetActive(false);
        if (animator)
        {
            animator.SetTrigger("Die");
        }
    }

    /// <summary>
    /// Same as the base method except that BombExecute is not called.
    /// </summary>
    protected override void DieAndCheckout()
    {
        Die();
        EnemyManager.Instance.AddForceGiven(enemyObject == null ? 50 : enemyObject.ForceGivenNum);
        EnemyManager.Instance.AddStrikeRecord(0);
    }

    public override void BombByDie()
    {
        BombExecute();
    }

    public override void Destroy()
    {
        SoundManager.instance.Play("monsterDie_common");
        GenericityPool<Effect>.GetGameObject("Effect/Monster", "Monster_die", transform.position, Quaternion.identity).Play(null, 0.5f);
        base.Destroy();
    }
}
