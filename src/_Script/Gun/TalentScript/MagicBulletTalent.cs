// Missing from the first commit: talent MagicBullet (TalentManager names it; the daze and its "Icon_MagicBullet_eff" are ShootBehaviour.InDaze).
/// <summary>
/// 天赋：魔弹
/// 描述：非技能子弹命中敌人时有概率震慑敌人
/// </summary>

public class MagicBulletTalent : TalentBase
{
    private float dazeTime;
    private Bullet bullet;

    public MagicBulletTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Bullet;
        dazeTime = float.Parse(talent.param2);
    }

    public override bool CanNotUseTalent(string tag, float damage, Bullet bullet)
    {
        this.bullet = bullet;
        return (tag == "Head" || tag == "Body") && !bullet.isSkillBullet && Define.XRandom.Range(0f, 100f) < rate;
    }

    public override void ExecuteTalent()
    {
        ShootBehaviour target = bullet.GetOpponentShootBehaviour();
        target.StartCoroutine(target.InDaze(target, dazeTime, true));
    }
}
