/*
 * A support gunner moves through moveID phases. In phase 0 it slides out to the screen edge on its
 * own side and fires a beam when it arrives. In phase 1 it holds until the beam's particle
 * lifetime runs out, then destroys the beam. In phase 2 it slides back to where it started and
 * destroys itself. If it is killed instead, DieAndCheckout hides it and grants a force reward and
 * strike record only when it was on the left half.
 */
using UnityEngine;

/// <summary>
/// 支援机械射手
/// </summary>
public class CallFireEnemy : Enemy
{
    public int moveID;
    /// <summary>
    /// 移动目标
    /// </summary>
    private Vector3 target;
    /// <summary>
    /// 原点
    /// </summary>
    private Vector3 orgin;

    Transform firePoint;
    EnemyBullet bullet;
    float fireTime;
    float lifeTime;

    protected override void OnAwake()
    {
        base.OnAwake();
        firePoint = transform.Find("FirePoint").transform;
    }

    public override void OnStart(string enemy, int roundNum)
    {
        // The box collider is looked up only the first time. Its half-size becomes the width and
        // height of a rectangular collision shape, so a reused object keeps its earlier setup.
        if (collider == null)
        {
            collider = GetComponent<BoxCollider>();
            BoxCollider bc = collider as BoxCollider;
            width = bc.size.x / 2;
            heigh = bc.size.y / 2;
            colliderType = ColliderType.Rect;
        }
        base.OnStart(enemy, roundNum);
        moveID = 0;
        orgin = transform.position;
        // With normal = 1 the target becomes x = 11.5 - 1 = 10.5; with normal = -1 it becomes x =
        // -11.5. The height is kept and z is set to 0.
        target = new Vector3(11.5f * normal, transform.position.y, 0);
        if (normal > 0)
        {
            target.x -= 1;
        }
        isColliderWall++;
    }


    protected override void OnMove()
    {
        switch (moveID)
        {
            case 0:
                if (Vector3.Distance(transform.position, target) <= 0.1f)
                {
                    transform.position = target;
                    target = orgin;
                    // After arrival the target is switched back to the origin. Phase 1 does not
                    // check position, and phase 2 finishes the return.
                    moveID = 1;
                    if (normal > 0)
                    {
                        bullet = EnemyManager.Instance.GenEnemyBullet("SupportFire_eff", firePoint.position, Quaternion.Euler(0, normal > 0 ? 180 : 0, 0));
                    }else{
                        bullet = EnemyManager.Instance.GenEnemyBullet("EnemySupportFire_eff", firePoint.position, Quaternion.Euler(0, normal > 0 ? 180 : 0, 0));
                    }
                    bullet.Fire(normal > 0 ? true : false, (AttackKind)LoadDefineFile<AttackKind>.DataDict[enemyObject.AttackKind]);
                    fireTime = Time.time;
                    // The wait in phase 1 equals the beam's particle start lifetime, so the beam
                    // is removed when its particles would expire.
                    lifeTime = ((CallFireEnemyBullet)bullet).particle.main.startLifetimeMultiplier;
                }               
                break;
            case 1:
                if (Time.time - fireTime >= lifeTime)
                {
                    bullet.Destroy();
                    moveID = 2;
                }
                break;
            case 2:
                if (Vector3.Distance(transform.position, target) <= 0.1f)
                {
                    transform.position = target;
                    Destroy();
                    // No case handles 3, so the switch does nothing after the gunner destroys
                    // itself.
                    moveID = 3;
                }
                break;
        }
        if (transform.position != target)
        {
            // Lerp with 2 * deltaTime covers a fraction of the remaining gap each frame and does
            // not land exactly on target. The 0.1 snaps in phases 0 and 2 complete each leg.
            Vector3 pos = Vector3.Lerp(transform.position, target, 2f * Time.deltaTime);
            transform.position = pos;
        }
    }

    public override void Die()
    {
        GenericityPool<Effect>.GetGameObject("Effect/Monster", "Monster_die", transform.position, Quaternion.identity).Play(null, 0.5f);
        collider.enabled = false;
        uiDisplay.gameObject.SetActive(false);
    }

    protected override void DieAndCheckout()
    {
        Die();
        BombExecute();
        // The force reward and strike record are granted only when the gunner dies on the left
        // half; a missing enemyObject falls back to 50 force.
        if (Mathf.Sign(transform.position.x)<0)
        {
            EnemyManager.Instance.AddForceGiven(enemyObject == null ? 50 : enemyObject.ForceGivenNum);
            EnemyManager.Instance.AddStrikeRecord(0);
        }
        Destroy();
    }
}
