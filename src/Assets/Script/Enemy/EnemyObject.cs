// Missing from the first commit: a row of the enemy table (LoadDefineFile<EnemyObject>), keyed by the enemy's name, and the kinds its columns name.
public class EnemyObject
{
    public float Hp;
    public float ColliderDamage;
    //取SpeedMax的概率,否则取SpeedMin
    public float Chance;
    public float[] SpeedMax;
    public float[] SpeedMin;
    public MoveKind MoveKind;
    //死亡时的爆炸
    public DeadKind DeadKind;
    public BombShape BombShape;
    public float DeadDistance;
    public float DeadDamage;
    public float DeadTime;
    //击杀获得的原力
    public int ForceGivenNum;
    //子弹(AttackKind表的键)
    public string AttackKind;
}

public enum MoveKind
{
    none,
    jump
}

public enum DeadKind
{
    none,
    Damage,
    Slow,
    Stop
}

public enum BombShape
{
    Cricle,
    Circle = Cricle,
    Fan,
    Wall,
    Cross
}
