// Missing from the first commit: the values of HeroSkill.isTrigger (compared as ints).
/// <summary>
/// 技能是否正在释放
/// </summary>
public enum SkillTrigger
{
    NonePlay = 0,
    IsPlaying = 1
}
