/*
 * Ninja parry field. Its trigger collects bullets tagged Bullet or PaperBullet that were not fired
 * by the owning ShootBehaviour, and stops them from hitting heroes. Each frame, any collected
 * bullet whose front point comes within 1.2 units of the centre is turned around and handed to the
 * owner. Leaving the trigger, or disabling the field, lets hero collisions resume.
 */
using UnityEngine;
using System.Collections.Generic;

public class NinjiaReflectEffect : Effect
{
    private ShootBehaviour ps;

    private List<Bullet> bullets = new List<Bullet>();

    public override void Play(Transform parent)
    {
        transform.parent = parent;

        SoundManager.instance.Play("Ninjia_skill");
    }

    public override void GetPlayer(ShootBehaviour ps)
    {
        this.ps = ps;
    }

    void Update()
    {
        // Iterates backwards so RemoveAt does not skip the next entry.
        for (int i = bullets.Count - 1; i >= 0; i--)
        {
            if (Vector3.Distance(bullets[i].frontPoint.position, transform.position) <= 1.2f)
            {
                ReBound(bullets[i]);
                bullets.RemoveAt(i);
            }
        }
    }

    void ReBound(Bullet bullet)
    {
        SoundManager.instance.Play("Ninjia_skillhit");

        Vector3 pos = bullet.frontPoint.position;
        // Adding 180 to yaw and negating roll reverses the heading. With x at 0, a bullet moving
        // along (0.87, 0.5) leaves along (-0.87, -0.5).
        bullet.transform.eulerAngles = new Vector3(bullet.transform.eulerAngles.x,
            bullet.transform.eulerAngles.y + 180, -bullet.transform.eulerAngles.z);
        bullet.transform.position = pos;

        GenericityPool<Effect>.GetGameObject("Effect/Skills/" + HeroType.Ninjia, "Ninjia_Skill_Parry_crash", pos,
            Quaternion.identity).Play(null);
        bullet.moveSpeed = bullet.transform.right.normalized;
        // Reassigning the owner lets the bullet count as the ninja's shot, and the owner check in
        // OnTriggerEnter then ignores it.
        bullet.shootBehaviour = ps;
        bullet.isCollider = false;

        // Only the connected path with an existing bulletMove reverses the networked movement.
        // Otherwise only the transform and direction change, and an error is logged.
        if (GameController.connected && bullet.bulletMove != null)
        {
            bullet.bulletMove = BulletMove.Reverse(bullet.bulletMove);
        }
        else
        {
            Debug.LogError("ReBound(Bullet bullet)");
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Bullet") || col.CompareTag("PaperBullet"))
        {
            Bullet bullet = col.GetComponent<Bullet>();
            if (bullet == null)
            {
                return;
            }
            else if (bullet.shootBehaviour == ps)
            {
                return;
            }
            // The Contains check keeps a bullet that re-enters the trigger from being listed
            // twice.
            if (!bullets.Contains(bullet))
            {
                bullet.canColliderHero = false;
                bullets.Add(bullet);
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        Bullet bullet = col.GetComponent<Bullet>();
        if (bullet != null)
        {
            if (bullets.Contains(bullet))
            {
                bullets.Remove(bullet);
            }
            // Hero collision is restored for any bullet leaving the trigger, listed or not.
            bullet.canColliderHero = true;
        }
    }

    void OnDisable()
    {
        foreach (var item in bullets)
        {
            if (item != null)
            {
                item.canColliderHero = true;
            }
        }
        bullets.Clear();
    }
}
