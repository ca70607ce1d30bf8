// Missing from the first commit: the Bazooka skill's talent: while the split rocket is readied, hits on the shooter do param2 % less damage.
/// <summary>
/// 火炮技能天赋
/// </summary>
public class BazookaSkillTalent : TalentBase
{
    public bool isTrigger;

    private float damageReduction;

    public BazookaSkillTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Hit;
        // param2 is a percent: "30" gives a factor of 0.7.
        damageReduction = 1f - float.Parse(talent.param2) / 100f;
    }

    public override bool CanNotUseTalent()
    {
        // The talent is blocked while isTrigger is true.
        return isTrigger;
    }

    public override void ExecuteTalent()
    {
        shootBehaviour.damage *= damageReduction;
    }
}
