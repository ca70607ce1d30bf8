/// <summary>
/// Sets up the Clown hero's look with no reload sound. The head-hit sound always uses
/// HeroType.Clown, whatever heroType is passed.
/// </summary>
public class ClownDefaultHeroSkin : HeroSkin
{
    public ClownDefaultHeroSkin(ShootBehaviour shootBehaviour,string Id, HeroType heroType) : base(shootBehaviour,Id, heroType)
    {
        //皮肤模型
        heroSkin = "Default";

        string heroName = heroType.ToString();

        //死亡音效                
        dieSound = heroType + "_die";
        //换弹音效
        reloadSound = null;
        //命中头部音效
        headHitSound = HeroType.Clown + "_headhit";
    }

    /// <summary>
    /// A new magic poker skill is created on every call.
    /// </summary>
    public override HeroSkill GetHeroSkill()
    {
        return new ClownMagicPokerSkill(shootBehaviour, "Clown_001");
    }
}
