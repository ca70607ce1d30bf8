// Missing from the first commit: the Clown's character; it has no charge-up, it holds the curse its cards leave (ClownBullet adds a CurseTalent from it), row "Talent_Curse_1" of TalentInfo.
/// <summary>
/// 小丑
/// </summary>
public class ClownCharacter : HeroCharacter
{
    public Talent talent;

    public ClownCharacter(ShootBehaviour sb) : base(sb)
    {
        talent = Singleton<TalentManager>.Instance.LoadTalentData("Curse_1")[0];
    }

    public override void ApplyCharacter()
    {
    }

    public override void BreakCharacter()
    {
    }
}
