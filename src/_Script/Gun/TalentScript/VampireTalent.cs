/// <summary>
/// 天赋：吸血鬼
/// 描述：每隔一定发数的子弹造成额外伤害，并按伤害比例回复HP
/// </summary>
public class VampireTalent : TalentBase
{
    private int hit;
    private int hitNum;
    private float damage;
    private float addDamage;
    private float suckHp;

    public VampireTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Bullet;
        hit = 0;
        hitNum = int.Parse(talent.param2);
        addDamage = 1 + float.Parse(talent.param3) / 100f;
        suckHp = float.Parse(talent.param4) / 100f;
    }

    public override bool CanNotUseTalent(string tag, float damage, Bullet bullet)
    {
        this.damage = damage;
        return true;
    }

    public override void ExecuteTalent()
    {
        hit++;
        // Counts hits and boosts only the hitNum-th: with hitNum 3, hits 1 and 2 do nothing and
        // hit 3 multiplies mulDamage by addDamage.
        if (hit == hitNum)
        {
            shootBehaviour.extraAttributes.mulDamage *= addDamage;
        }
    }

    public override void ExecuteTalentAgain()
    {
        if (hit == hitNum)
        {
            // Heals a share of the boosted damage: with mulDamage 1 before the boost, damage 40,
            // param3 20 and param4 10 heal 40 × 1.2 × 0.1 = 4.8.
            shootBehaviour.AddHp(damage * shootBehaviour.extraAttributes.mulDamage * suckHp);
        }
    }

    public override void Clear()
    {
        // Only Clear resets the counter, so it must run after the boosted hit; otherwise hit
        // passes hitNum and the equality checks never match again.
        if (hit == hitNum)
        {
            shootBehaviour.extraAttributes.mulDamage /= addDamage;
            hit = 0;
        }
    }
}
