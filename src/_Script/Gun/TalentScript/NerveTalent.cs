// Missing from the first commit: talent Nerve (TalentManager names it).
/// <summary>
/// 天赋：神经
/// 描述：被击中后恢复得更快
/// </summary>

public class NerveTalent : TalentBase
{
    private float hitSpeed;

    public NerveTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Initialize;
        hitSpeed = 1 + float.Parse(talent.param2) / 100f;
    }

    public override bool CanNotUseTalent()
    {
        return true;
    }

    public override void ExecuteTalent()
    {
        shootBehaviour.extraAttributes.hitSpeed *= hitSpeed;
    }
}
