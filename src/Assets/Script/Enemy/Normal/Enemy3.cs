/*
 * Sphere-shaped enemy that moves straight and counts as a circle in bomb tests. It shows two
 * mirrored sector effects when its bomb is fan-shaped, and its OnColliderEnemy override does
 * nothing.
 */
using UnityEngine;

public class Enemy3 : Enemy
{
    protected override void OnAwake()
    {
        base.OnAwake();
        bombEffectShow = BombEffectShow;
    }

    protected override void SetCollider()
    {
        if (!collider)
        {
            collider = GetComponent<SphereCollider>();
            SphereCollider sphereCollider = collider as SphereCollider;
            radius = sphereCollider.radius;
            // Width and height equal the radius, so any code that reads width or heigh gets the
            // sphere's extent.
            width = radius;
            heigh = radius;
            colliderType = ColliderType.Circle;
            base.SetCollider();
        }
    }

    public override void OnStart(string enemy, int roundNum)
    {
        base.OnStart(enemy, roundNum);
    }

    protected override void OnMove()
    {
        ForwardMove();
    }

    protected void BombEffectShow(BombShape bs, DeadKind deadKind)
    {
        if (bs != BombShape.Fan) { return; }
        SoundManager.instance.Play("sectorBom");
        GenericityPool<Effect>.GetGameObject("Effect/Monster/Bomb", "Bomb_Sector_eff", transform.position, Quaternion.Euler(0,180,0)).Play(null, 0.5f);
        GenericityPool<Effect>.GetGameObject("Effect/Monster/Bomb", "Bomb_Sector_eff", transform.position, Quaternion.Euler(180, 180, 0)).Play(null, 0.5f);
    }

    protected override void OnColliderEnemy(Collision collision)
    {
    }
}
