// Missing from the first commit: talent LastResort (TalentManager names it).
/// <summary>
/// 天赋：背水一战
/// 描述：血量低于一定比例时，伤害提高（每局一次）
/// </summary>

public class LastResortTalent : TalentBase
{
    private float hpPercent;
    private float critical;
    private bool isUsed;

    public LastResortTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Hit;
        hpPercent = float.Parse(talent.param2) / 100f;
        // param3 is a percent bonus: 20 makes mulDamage ×1.2.
        critical = 1 + float.Parse(talent.param3) / 100f;
    }

    public override bool CanNotUseTalent()
    {
        // Fires once, when currnetHp minus damage stays above zero but below hpPercent of max: hp
        // 1000, param2 30, currnetHp 400, damage 150 leaves 250 < 300, so it fires.
        return !isUsed && shootBehaviour.currnetHp - shootBehaviour.damage > 0
            && shootBehaviour.currnetHp - shootBehaviour.damage < shootBehaviour.hp * hpPercent;
    }

    public override void ExecuteTalent()
    {
        isUsed = true;
        shootBehaviour.extraAttributes.mulDamage *= critical;
    }
}
