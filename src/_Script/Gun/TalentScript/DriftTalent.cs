// Missing from the first commit: talent Drift (TalentManager names it); MoveBehaviour reads notConsumeMoveEnergyRate.
/// <summary>
/// 天赋：漂移
/// 描述：移动时有概率不消耗能量
/// </summary>

public class DriftTalent : TalentBase
{
    private float rateValue;

    public DriftTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Initialize;
        rateValue = float.Parse(talent.param2);
    }

    public override bool CanNotUseTalent()
    {
        return true;
    }

    public override void ExecuteTalent()
    {
        shootBehaviour.extraAttributes.notConsumeMoveEnergyRate += rateValue;
    }
}
