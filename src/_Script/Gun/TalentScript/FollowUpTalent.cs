/// <summary>
/// 天赋：跟进
/// 描述：爆头回血，击杀回血
/// </summary>

public class FollowUpTalent : TalentBase
{
    private float headRecover;
    private int killRecover;
    private Bullet bullet;
    private float damage;
    private string tag;

    public FollowUpTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Bullet;
        headRecover = float.Parse(talent.param2) / 100f;
        killRecover = int.Parse(talent.param3);
    }

    /// <summary>
    /// Always passes; it only keeps the hit's tag, damage and bullet for ExecuteTalentAgain, which
    /// runs later with no arguments.
    /// </summary>
    public override bool CanNotUseTalent(string tag, float damage, Bullet bullet)
    {
        this.bullet = bullet;
        this.damage = damage;
        this.tag = tag;
        return true;
    }

    public override void ExecuteTalent()
    {

    }

    public override void ExecuteTalentAgain()
    {
        // The rate roll gates only the headshot heal. Example: damage 40, mulDamage 1 and param2
        // 25 heal 10. The flat killRecover heal applies whenever the opponent's hp is at or below
        // zero.
        if (Define.XRandom.Range(0f, 100f) < rate)
            if (tag == "Head")
            {
                shootBehaviour.AddHp(damage * shootBehaviour.extraAttributes.mulDamage * headRecover);
            }
        if (bullet.GetOpponentShootBehaviour().currnetHp <= 0)
        {
            shootBehaviour.AddHp(killRecover);
        }
    }
}
