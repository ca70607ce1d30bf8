// Missing from the first commit: a hero's row of the HeroInfo table (keyed by RoleName), read by ShootBehaviour.LoadPlayerProperty.
/// <summary>
/// 角色的属性
/// </summary>
public class PlayerProperty
{
    public string RoleName;
    public float Hp;
    //移动能量
    public int MoveEnegy;
    public float MoveSpeed;
    public int ConsumeEnergyOnce;
    public int ConsumeEnergyContinue;
    public float ConsumeEnergyRate;
    public int RecoverEnergy;
    public float RecoverRate;
    public float InertiaRate;
    public float TowerMin;
    public float TowerMax;
    public float MinAimValue;
    public float MaxAimValue;
    public float UpAngle;
    public float DownAngle;
    //瞄准线
    public float AimLineX;
    public float AimLineY;
    public float AimLineASX;
    public float AimLineMaxAsTime;
    //子弹速度，等级之间用'|'隔开
    public string BulletSpeed;
    //子弹伤害，等级之间用'|'隔开
    public string BulletBodyDmg;
    public float BulletHeadDamage;
    public float BulletGravity;
    public int BulletCapacity;
    public float ReloadTime;
    public float BuffTime;
    public float BuffValue;
}
