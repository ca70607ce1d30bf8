// Missing from the first commit: the base of the *HeroProperty classes, a hero's fixed settings and the ones it takes from its PlayerProperty row.
using UnityEngine;
/// <summary>
/// 角色属性
/// </summary>
public abstract class Hero
{
    protected HeroType heroType;

    /// <summary>
    /// 模型路径
    /// </summary>
    protected string url;

    /// <summary>
    /// 开火点位置
    /// </summary>
    protected Vector3 firePoint;

    protected float aimSpeed;

    protected float offectAngleZ;

    protected float offectAngleMinZ;

    protected float offectAngleMaxZ;

    /// <summary>
    /// 预加载子弹数
    /// </summary>
    protected int preloadNum;

    protected int bulletCapacity;

    protected float reloadTime;

    protected float hp;

    /// <summary>
    /// 蓄力时间
    /// </summary>
    protected float[] storageTime;

    /// <summary>
    /// 换人冷却
    /// </summary>
    protected float exChangeCD = 5.7f;

    public HeroType HeroType { get { return heroType; } }
    public string URL { get { return url; } }
    public Vector3 FirePoint { get { return firePoint; } }
    public float AimSpeed { get { return aimSpeed; } }
    public int PreloadNum { get { return preloadNum; } }
    public int BulletCapacity { get { return bulletCapacity; } }
    public float ReloadTime { get { return reloadTime; } }
    public float Hp { get { return hp; } }
    public float[] StorageTime { get { return storageTime; } }
    public float ExChangeCD { get { return exChangeCD; } }

    /// <summary>
    /// 读取角色表的属性
    /// </summary>
    /// <param name="pp"></param>
    public virtual void SetHero(PlayerProperty pp)
    {
        bulletCapacity = pp.BulletCapacity;
        reloadTime = pp.ReloadTime;
        hp = pp.Hp;
        storageTime = new float[] { pp.AimLineASX, pp.AimLineMaxAsTime };
    }

    /// <summary>
    /// 自动瞄准的值
    /// </summary>
    public virtual float GetAutoAimValue(ShootBehaviour sb, float aimValue)
    {
        return aimValue;
    }
}
