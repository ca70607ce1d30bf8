/*
 * An enemy with a sphere collider that only moves forward, and that has its own bomb and death
 * effects. The collider setup copies the sphere's radius into the size fields and marks the
 * collider as circular before the base setup runs. OnAwake sets BombEffectShow as the
 * bombEffectShow delegate, so the base class can call it with the bomb shape and kind of death.
 * Die hides the UI, plays the shared death effect and then calls Destroy.
 */
using UnityEngine;

/// <summary>
/// 滚动的石头
/// </summary>
public class Enemy6 : Enemy
{
    protected override void OnAwake ()
    {
        base.OnAwake ();
        bombEffectShow = BombEffectShow;
    }

    protected override void SetCollider ()
    {
        // This runs once, because the collider stays cached after the first call, so later calls
        // skip both the lookup and the base setup.
        if (!collider) {
            collider = GetComponent<SphereCollider>();
            SphereCollider col = collider as SphereCollider;
            // width and heigh both take the radius, so a radius of 0.5 gives 0.5 for each.
            radius = col.radius;
            width = radius;
            heigh = radius;
            colliderType = ColliderType.Circle;
            base.SetCollider ();
        }
    }

    protected override void OnMove ()
    {
        ForwardMove ();
    }

    private void BombEffectShow (BombShape bs, DeadKind deadKind)
    {
        // Only circular bombs play anything here; Slow and Stop both play the same sound and
        // effect.
        if (bs != BombShape.Circle)
            return;
        switch (deadKind) {
        case DeadKind.Damage:
            SoundManager.instance.Play ("roundBom_big");
            GenericityPool<Effect>.GetGameObject ("Effect/Monster/Bomb", "Bomb_Cricle_Monster", transform.position, Quaternion.identity).Play (null, 0.5f);
            break;
        case DeadKind.Slow:
            SoundManager.instance.Play ("flashBom");
            GenericityPool<Effect>.GetGameObject ("Effect/Monster/Bomb", "Bomb_Magnetism_3", transform.position, Quaternion.identity).Play (null, 0.5f);
            break;
        case DeadKind.Stop:
            SoundManager.instance.Play ("flashBom");
            GenericityPool<Effect>.GetGameObject ("Effect/Monster/Bomb", "Bomb_Magnetism_3", transform.position, Quaternion.identity).Play (null, 0.5f);
            break;
        }
    }

    public override void Die ()
    {
        uiDisplay.gameObject.SetActive (false);
        SoundManager.instance.Play ("monsterDie_common");
        GenericityPool<Effect>.GetGameObject ("Effect/Monster", "Monster_die", transform.position, Quaternion.identity).Play (null, 1f);
        Destroy ();
    }
}
