// Missing from the first commit: talent Epinephrine (TalentManager names it); reloadTempSpeed goes back to 1 after each reload.
/// <summary>
/// 天赋：肾上腺素
/// 描述：被击中时有概率加快下一次换弹
/// </summary>

public class EpinephrineTalent : TalentBase
{
    private float reloadSpeed;

    public EpinephrineTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Hit;
        reloadSpeed = 1 + float.Parse(talent.param2) / 100f;
    }

    public override void ExecuteTalent()
    {
        shootBehaviour.extraAttributes.reloadTempSpeed *= reloadSpeed;
    }
}
