// Missing from the first commit: a row of the enemy bullet table (LoadDefineFile<AttackKind>), keyed by name.
public class AttackKind
{
    public float bulletspeed;
    public float Damage;
}
