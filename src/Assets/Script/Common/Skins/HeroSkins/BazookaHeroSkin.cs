/// <summary>
/// Sets up the Bazooka hero's look: model "Default" and die, reload and head-hit sounds named from
/// heroType. GetHeroSkill creates a new split skill on each call.
/// </summary>
public class BazookaDefaultHeroSkin : HeroSkin
{
    public BazookaDefaultHeroSkin(ShootBehaviour shootBehaviour, string skin, HeroType heroType) : base(shootBehaviour, skin, heroType)
    {
        //皮肤模型
        heroSkin = "Default";

        // The sounds below join heroType directly, which uses the enum name.
        string heroName = heroType.ToString();

        //死亡音效                
        dieSound = heroType + "_die";            
        //换弹音效
        reloadSound = heroType+"_reload";
        //命中头部音效
        headHitSound = heroType + "_headhit";
    }

    public override HeroSkill GetHeroSkill()
    {
        return new BazookaSplitSkill(shootBehaviour, "Bazooka_001");
    }
}
