// Missing from the first commit: talent Hothead (TalentManager names it).
/// <summary>
/// 天赋：鲁莽
/// 描述：伤害增加，血量减少
/// </summary>

public class HotheadTalent : TalentBase
{
    private int addDamage;
    private float reduceHp;

    public HotheadTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Initialize;
        addDamage = int.Parse(talent.param2);
        reduceHp = 1 - float.Parse(talent.param3) / 100f;
    }

    public override bool CanNotUseTalent()
    {
        return true;
    }

    public override void ExecuteTalent()
    {
        shootBehaviour.extraAttributes.addDamage += addDamage;
        shootBehaviour.hp *= reduceHp;
    }
}
