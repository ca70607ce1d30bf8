// Missing from the first commit: what takes damage (ShootBehaviour).
/// <summary>
/// 可受伤害
/// </summary>
public interface Health
{
    void TakeDamage(float damage);
}
