/// <summary>
/// 天赋：手术
/// 描述：非技能子弹命中时有概率暴击，增加伤害
/// </summary>

public class SurgeonTalent : TalentBase
{
    private float critical;

    public SurgeonTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Bullet;
        // A param2 of 50 gives a 1.5 multiplier.
        critical = 1 + float.Parse(talent.param2) / 100f;
    }

    public override bool CanNotUseTalent(string tag, float damage, Bullet bullet)
    {
        // Rolls against rate and never triggers for skill bullets.
        return Define.XRandom.Range(0f, 100f) < rate && !bullet.isSkillBullet;
    }

    public override void ExecuteTalent()
    {
        shootBehaviour.Critical();
        shootBehaviour.extraAttributes.mulDamage *= critical;
    }

    public override void Clear()
    {
        // Divides out the same factor ExecuteTalent multiplied in, so each execute needs exactly
        // one Clear to leave mulDamage unchanged.
        shootBehaviour.extraAttributes.mulDamage /= critical;
    }
}
