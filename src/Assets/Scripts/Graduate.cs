// Missing from the first commit: the PVE bonuses of the studio's technologies and the weapons the PVE server sent (filled by MainBottomItem on ENTER_LEVEL, read by the PVE battle).
using System.Collections.Generic;

public class Graduate
{
    public class CallFireSkillIncrease
    {
        public float damage;
        public int number;
        public float cd;
    }

    public class TimeStillnessIncrease
    {
        public float time;
        public int damage;
        public float cd;
    }

    public class EnemyBombIncrease
    {
        public float damage;
        public float slow;
        public float time;
    }

    public Dictionary<HeroType, Define.Weapon> weaponInfo = new Dictionary<HeroType, Define.Weapon>();
    public float hpIncrease;
    public float atkIncrease;
    public CallFireSkillIncrease callFireSkillIncrease = new CallFireSkillIncrease();
    public TimeStillnessIncrease timeStillnessIncrease = new TimeStillnessIncrease();
    public float wallIncrease;
    public EnemyBombIncrease enemyBombIncrease = new EnemyBombIncrease();

    /// <summary>
    /// 敌人死亡爆炸的伤害、减速、定身时间加上研究的加成
    /// </summary>
    public float GetEnemyBombIncreaseData(DeadKind deadKind, float value)
    {
        switch (deadKind)
        {
            case DeadKind.Damage:
                return value * (1 + enemyBombIncrease.damage);
            case DeadKind.Slow:
                return value * (1 + enemyBombIncrease.slow);
            case DeadKind.Stop:
                return value * (1 + enemyBombIncrease.time);
            default:
                return value;
        }
    }
}
