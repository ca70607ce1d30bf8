// Missing from the first commit: a row of the boss table (LoadDefineFile<BossConfig>), keyed by the boss's name.
public class BossConfig
{
    public float Health;
    //子弹(AttackKind表的键)
    public string AttackKind;
    public float ApearSpeed;
    //上下移动的范围
    public float[] MoveAround;
    public float[] Speed;
    //Idle状态持续时间
    public float StateChange;
    public float[] param1;
    public float[] param2;
    public float[] param3;
    public float SkillsCD;
}
