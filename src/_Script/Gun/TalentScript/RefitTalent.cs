// Missing from the first commit: talent Refit (TalentManager names it).
/// <summary>
/// 天赋：改装
/// 描述：弹夹容量增加
/// </summary>

public class RefitTalent : TalentBase
{
    private int bulletNum;

    public RefitTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Initialize;
        bulletNum = int.Parse(talent.param2);
    }

    public override bool CanNotUseTalent()
    {
        return true;
    }

    public override void ExecuteTalent()
    {
        shootBehaviour.bulletCapacity += bulletNum;
    }
}
