/// <summary>
/// 天赋：节俭
/// 描述：技能消耗少
/// </summary>
public class ThriftTalent : TalentBase
{
    private int consume;

    public ThriftTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Skill;
        consume = int.Parse(talent.param2);
    }

    public override void ExecuteTalent()
    {
        // Lowers the skill cost by param2 on each call; nothing restores it, so the reduction
        // persists.
        shootBehaviour.heroSkill.consume -= consume;
    }
}
