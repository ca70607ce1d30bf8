/*
 * Moves along its local right axis at the attack kind's bullet speed; Fire only calls the base.
 */
using UnityEngine;

public class CricleEnemyBullet : EnemyBullet
{
    public override void Fire (bool isLeft, AttackKind attack = null)
    {
        base.Fire (isLeft, attack);
    }

    public override void OnUpdate ()
    {
        transform.position += transform.right.normalized * attackKind.bulletspeed * Time.deltaTime;
    }
}
