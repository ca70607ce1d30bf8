// Missing from the first commit: the talent a Sniper skin gives (SkinProperty.HitTime in param2): the stagger when hit plays HitTime % faster.
/// <summary>
/// 皮肤天赋：硬直时间缩短
/// </summary>
public class HardHeroSkinTalent : TalentBase
{
    private float hitSpeed;

    public HardHeroSkinTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Hit;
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

    public override void Clear()
    {
        shootBehaviour.extraAttributes.hitSpeed /= hitSpeed;
    }
}
