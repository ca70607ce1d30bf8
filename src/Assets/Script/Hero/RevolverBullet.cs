/*
 * Revolver hero bullet: its constructor calls Init to set the bullet type and resource path, and
 * firing is left to the base class.
 */
using UnityEngine;

/// <summary>
/// 左轮
/// </summary>
public class RevolverBullet : Bullet
{
    public RevolverBullet() : base()
    {
        Init();
    }

    protected override void Init()
    {
        bulletType = BulletType.Bullet;
        bulletUrl = "Effect/Bullet/" + HeroType.Revolver;
    }

    public override void Fire(ShootBehaviour ps)
    {
        base.Fire(ps);
    }
}
