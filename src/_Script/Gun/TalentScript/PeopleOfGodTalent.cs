// Missing from the first commit: talent PeopleOfGod (TalentManager names it).
/// <summary>
/// 天赋：天选之人
/// 描述：被击中时有概率不受伤害
/// </summary>

public class PeopleOfGodTalent : TalentBase
{
    public PeopleOfGodTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Hit;
    }

    public override void ExecuteTalent()
    {
        shootBehaviour.damage = 0;
    }
}
