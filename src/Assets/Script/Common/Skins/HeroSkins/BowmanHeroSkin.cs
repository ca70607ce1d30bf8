/// <summary>
/// Sets up the Bowman hero's look and gives it a fixed-body skill. Only the die and head-hit sounds
/// are set, so reloadSound keeps the field's default of null.
/// </summary>
public class BowmanDefaultHeroSkin : HeroSkin
{
    public BowmanDefaultHeroSkin(ShootBehaviour shootBehaviour, string Id, HeroType heroType) : base(shootBehaviour, Id, heroType)
    {
        //皮肤模型
        heroSkin = "Default";

        string heroName = heroType.ToString();

        //死亡音效                
        dieSound = heroType + "_die";            
        //命中头部音效
        headHitSound = heroType + "_headhit";
    }

    /// <summary>
    /// A new skill object is created on every call.
    /// </summary>
    public override HeroSkill GetHeroSkill()
    {
        return new BowmanFixedBodySkill(shootBehaviour, "Bowman_001");
    }
}
