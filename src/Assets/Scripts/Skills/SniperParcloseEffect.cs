/*
 * Slowing field placed by a sniper bullet. Other shooters' bullets that enter it lose a cut
 * fraction of their speed and get a random turn rate in ±param2, applied every physics step. The
 * cut is undone when they leave, or when Destroy runs param1 seconds after GetThisBullet, which
 * also spawns a closing effect and returns the field to the pool. Offline, currentSpeed and the
 * rotation are edited directly; when connected, AngleSkew is used instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class SniperParcloseEffect : Effect
{
    [SerializeField]
    private float cut;

    private SniperBullet bullet;
    private ShootBehaviour ps;
    private List<Bullet> bulletList = new List<Bullet>();
    /// <summary>
    /// Parallel to bulletList: index i holds the turn rate of bulletList[i], so both lists must be
    /// added to and removed from together.
    /// </summary>
    private List<float> angleList = new List<float>();
    public BoxCollider boxCollider { get; private set; }
    public bool isGround { get; private set; }

    void Awake()
    {
        boxCollider = GetComponent<BoxCollider>();
    }

    public override void Play(Transform parent)
    {
        Ps.Play();
        transform.SetParent(parent);
    }

    public override void Destroy()
    {
        foreach (var item in bulletList)
        {
            if (GameController.connected)
            {
                item.AngleSkew(0, 1f / (1f - cut));
            }
            else
            {
                item.currentSpeed /= (1f - cut);
            }
        }
        bulletList.Clear();
        angleList.Clear();
        Effect effect = GenericityPool<Effect>.GetGameObject("Effect/Skills/" + HeroType.Sniper, "Skill_SniperGirl_2",
            transform.position, Quaternion.identity);
        effect.Play(null, 2f);
        GenericityPool<Effect>.SaveGameObject(this);
    }

    public override void GetThisBullet(Bullet bullet)
    {
        this.bullet = bullet as SniperBullet;
        if (this.bullet == null)
        {
            Debug.LogError("该子弹不是狙击子弹");
            return;
        }
        isGround = this.bullet.isGround;
        ps = bullet.shootBehaviour;
        // Schedules Destroy after param1 seconds. An early return above skips this, and it also
        // leaves ps null.
        Invoke("Destroy", bullet.skill.skillInfo.param1);
    }

    public float GetOffectAngle()
    {
        // For example, param2 of 20 gives a turn rate between -20 and 20.
        return Define.XRandom.Range(-bullet.skill.skillInfo.param2, bullet.skill.skillInfo.param2);
    }

    void FixedUpdate()
    {
        for (int i = 0; i < bulletList.Count; i++)
        {
            if (!GameController.connected)
            {
                // Offline, the rate is applied as degrees per second around z, and the direction
                // is rebuilt from the new facing.
                bulletList[i].transform.eulerAngles += new Vector3(0, 0, angleList[i]) * Time.fixedDeltaTime;
                bulletList[i].moveSpeed = bulletList[i].transform.right.normalized;
            }
            else
            {
                // Connected, the rate divided by 32 is passed each physics step with a speed
                // factor of 1, so speed stays at its reduced value.
                bulletList[i].AngleSkew(angleList[i] / 32f, 1f);
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Bullet") || col.CompareTag("PaperBullet"))
        {
            var bullet = col.GetComponent<Bullet>();
            if (bullet != null)
            {
                // The angle is drawn before the owner check, so it is also drawn for the sniper's
                // own bullets, which are then skipped.
                var angle = GetOffectAngle();
                if (bullet.shootBehaviour != ps)
                {
                    if (!GameController.connected)
                    {
                        bullet.currentSpeed *= (1f - cut);
                    }
                    else
                    {
                        bullet.AngleSkew(angle / 32f, 1f - cut);
                    }
                    angleList.Add(angle);
                    bulletList.Add(bullet);
                }
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Bullet") || col.CompareTag("PaperBullet"))
        {
            var bullet = col.GetComponent<Bullet>();
            // A null or unlisted bullet fails Contains and is left unchanged.
            if (bulletList.Contains(bullet))
            {
                if (!GameController.connected)
                {
                    bullet.currentSpeed /= (1f - cut);
                }
                else
                {
                    bullet.AngleSkew(0, 1f / (1f - cut));
                }
                // The index is taken before the bullet is removed, so the matching turn rate is
                // dropped and the two lists stay aligned.
                angleList.RemoveAt(bulletList.IndexOf(bullet));
                bulletList.Remove(bullet);
            }
        }
    }
}
