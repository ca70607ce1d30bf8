// Missing from the first commit: when a talent runs (ShootBehaviour.ExecuteTalent, Bullet, HeroSkill, MoveBehaviour).
/// <summary>
/// 天赋触发时机
/// </summary>
public enum TalentType
{
    Initialize,
    Fire,
    Hit,
    Reload,
    Bullet,
    Skill
}
