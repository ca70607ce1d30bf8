// Missing from the first commit: the base of the PVE enemies (Enemy) and bosses (Boss), what bullets and bombs damage.
using UnityEngine;

public abstract class EnemyBase : MonoBehaviour, Health
{
    //判断是否在显示区域
    public EnemyDisplay enemyDisplay;

    public bool isDisplay
    {
        get
        {
            return enemyDisplay != null && enemyDisplay.isDisplay;
        }
    }

    public abstract float hp { get; set; }

    public abstract float currnetHp { get; set; }

    public abstract void AddHp(float hp);

    public abstract void TakeDamage(float damage);

    public abstract void TakeDamage(float damage, bool ishit, bool ishead, Define.ServerFire fire, bool ignore);

    public abstract void TakeDamageFromDeBuff(float damage, int numberoftimes);

    //没有受到伤害(打中了关闭的碰撞体)
    public abstract void NotTakeDamage();
}
