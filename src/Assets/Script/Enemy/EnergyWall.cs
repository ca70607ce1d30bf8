// Missing from the first commit: the wall the PVE enemies run into; when its energy is gone the mission ends.
using UnityEngine;

public class EnergyWall : MonoBehaviour
{
    public static EnergyWall Instance { get; private set; }

    public float maxHp = 100;
    private float hp;

    private void Awake()
    {
        Instance = this;
        //研究所的能量墙加成
        hp = maxHp * (1 + HeroListInfo.Instance.graduate.wallIncrease);
    }

    public void TakeDamage(int damage)
    {
        if (hp <= 0)
        {
            return;
        }
        hp -= damage;
        if (hp <= 0)
        {
            hp = 0;
            EnemyManager.Instance.End();
        }
    }
}
