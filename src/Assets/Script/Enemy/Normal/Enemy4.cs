/*
 * Bouncing sphere enemy. OnMove alternates falling and rising phases on top of the base horizontal
 * motion and spins the body faster as vertical speed grows. Its cross bomb skips the base shape
 * tests and instead enables child EnemyCollider objects, initialised with DeadDistance, for 0.2 s
 * before calling Destroy. HandleEnemy damages each enemy passed to it at most once per spawn.
 * Death hides the body, and a debuff or collision death also calls Destroy.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Enemy4 : Enemy
{
    /// <summary>
    /// 0 while falling, 1 while rising.
    /// </summary>
    protected int jumpID;
    protected float jumpForce;
    /// <summary>
    /// Only y is used. It is subtracted while falling and added while rising, so y stays a positive
    /// magnitude in both phases.
    /// </summary>
    protected Vector3 jumpSpeed;

    EnemyCollider[] bombColliders;
    GameObject bombCollider;
    List<Enemy> hitEnemy;

    protected override void OnAwake()
    {
        base.OnAwake();
        bombEffectShow = BombEffectShow;
        bombCollider = transform.Find("BombCollider").gameObject;
        bombColliders = bombCollider.GetComponentsInChildren<EnemyCollider>();
    }

    protected override void SetCollider()
    {
        if (!collider)
        {
            collider = GetComponent<SphereCollider>();
            SphereCollider sphereCollider = collider as SphereCollider;
            radius = sphereCollider.radius;
            width = radius;
            heigh = radius;
            colliderType = ColliderType.Circle;
            base.SetCollider();
        }
    }

    public override void OnStart(string enemy, int roundNum)
    {
        base.OnStart(enemy, roundNum);
        // A new list per spawn lets each target be damaged again on the next life.
        hitEnemy = new List<Enemy>();

        if (bombCollider.activeSelf)
        {
            bombCollider.SetActive(false);
        }
        self.gameObject.SetActive(true);
        for (int i = 0; i < bombColliders.Length; i++)
        {
            bombColliders[i].Init(this,enemyObject.DeadDistance);
        }
        jumpID = 0;
        jumpForce = 8;
        jumpSpeed = Vector3.zero;
        // Initial fall speed is twice the horizontal speed; speed.x 1.5 gives 3.
        jumpSpeed.y = speed.x * 2;
    }

    protected override void OnMove()
    {
        switch (jumpID)
        {
            // Falling accelerates by jumpForce per second until the centre reaches the ground line
            // -2.4 plus the radius. The position is then clamped and the phase switches to rising.
            // jumpForce stays 15 from then on, so only the first fall uses 8.
            case 0:
                transform.position -= jumpSpeed * speedScale * Time.deltaTime;
                jumpSpeed.y += jumpForce * Time.deltaTime;
                if (transform.position.y <= (-2.4f+heigh))
                {
                    Vector3 pos = transform.position;
                    pos.y = -2.4f + heigh;
                    transform.position = pos;
                    jumpForce = 15;
                    jumpID = 1;
                }
                break;
            // Rising slows by 15 per second. At 6 units per second it stops after 0.4 s, and the
            // fall starts again from zero.
            case 1:
                transform.position += jumpSpeed * speedScale * Time.deltaTime;
                jumpSpeed.y -= jumpForce * Time.deltaTime;
                if (jumpSpeed.y <= 0)
                {
                    jumpSpeed.y = 0;
                    jumpID = 0;
                }
                break;
        }
        // Spin per frame is 2 * speedScale * max(2, |vertical speed|) degrees and is not scaled by
        // deltaTime, so at full speed it is at least 4 degrees per frame.
        float addAngle = Mathf.Max(2,Mathf.Abs(jumpSpeed.y));
        self.Rotate(-Vector3.forward, speedScale * addAngle * 2);
        ForwardMove();
    }

    protected void BombEffectShow(BombShape bs, DeadKind deadKind)
    {
        // Four cylinder effects point along the body's current right, left, up and down, so they
        // follow its spin.
        if (bs != BombShape.Cross) { return; }
        SoundManager.instance.Play("lineBom");
        Effect effect = GenericityPool<Effect>.GetGameObject("Effect/Monster/Bomb", "Bomb_Cylinder_eff", transform.position, Quaternion.identity);
        effect.Play(null, 0.5f);
        effect.transform.up = self.right;
        effect = GenericityPool<Effect>.GetGameObject("Effect/Monster/Bomb", "Bomb_Cylinder_eff", transform.position, Quaternion.identity);
        effect.Play(null, 0.5f);
        effect.transform.up = -self.right;
        effect = GenericityPool<Effect>.GetGameObject("Effect/Monster/Bomb", "Bomb_Cylinder_eff", transform.position, Quaternion.identity);
        effect.Play(null, 0.5f);
        effect.transform.up = self.up;
        effect = GenericityPool<Effect>.GetGameObject("Effect/Monster/Bomb", "Bomb_Cylinder_eff", transform.position, Quaternion.identity);
        effect.Play(null, 0.5f);
        effect.transform.up = -self.up;
    }

    protected override void Bomb(BombShape bs, DeadKind deadKind)
    {
         // Only Cross bombs do anything.
         if (bs != BombShape.Cross) { return; }
        StartCoroutine(OpenBombColliders());
    }

    /// <summary>
    /// The colliders are active for 0.2 s, then the enemy marks itself destroyed.
    /// </summary>
    IEnumerator OpenBombColliders()
    {
        bombCollider.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        bombCollider.SetActive(false);
        Destroy();
    }

    public void HandleEnemy(Enemy enemy)
    {
        // A target already in hitEnemy is ignored, so each enemy takes DeadDamage once per spawn.
        if (hitEnemy.Contains(enemy)) { return; }
        hitEnemy.Add(enemy);
        enemy.TakeDamage(enemyObject.DeadDamage);
    }
    /// <summary>
    /// Hides the body instead of playing an animation; OnStart reactivates it.
    /// </summary>
    public override void Die()
    {
        collider.enabled = false;
        uiDisplay.gameObject.SetActive(false);
        SoundManager.instance.Play("monsterDie_common");
        GenericityPool<Effect>.GetGameObject("Effect/Monster", "Monster_die", transform.position, Quaternion.identity).Play(null, 1f);
        self.gameObject.SetActive(false);
    }

    /// <summary>
    /// A debuff or collision death marks the enemy destroyed at once.
    /// </summary>
    protected override void OnHitWallOrTower()
    {
        Destroy();
    }
}
