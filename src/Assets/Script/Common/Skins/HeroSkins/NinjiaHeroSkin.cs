/// <summary>
/// Holds two Ninjia hero skins with the same model name, sounds and reflect skill, and neither sets
/// a reload sound. The Saoqi class overrides SkinPropertyApply, but only to call the base method,
/// so the two behave the same. Their stats differ only through the table row chosen by the skin
/// name.
/// </summary>
public class NinjiaDefaultHeroSkin : HeroSkin
{
    public NinjiaDefaultHeroSkin(ShootBehaviour sb, string skin, HeroType heroType) : base(sb, skin,heroType)
    {
        //皮肤模型
        heroSkin = "Default";

        string heroName = heroType.ToString();

        //死亡音效                
        dieSound = heroType + "_die";              
        //换弹音效
        reloadSound = null;
        //命中头部音效
        headHitSound = heroType + "_headhit";
    }

    /// <summary>
    /// A new reflect skill is created on every call.
    /// </summary>
    public override HeroSkill GetHeroSkill()
    {
        return new NinjiaReflectSkill(shootBehaviour, "Ninjia_001");
    }
}

public class NinjiaSaoqiHeroSkin : HeroSkin
{
    public NinjiaSaoqiHeroSkin(ShootBehaviour sb, string skin, HeroType heroType) : base(sb, skin, heroType)
    {
        //皮肤模型
        heroSkin = "Default";

        string heroName = heroType.ToString();

        //死亡音效                
        dieSound = heroType + "_die";
        //换弹音效
        reloadSound = null;
        //命中头部音效
        headHitSound = heroType + "_headhit";
    }

    public override HeroSkill GetHeroSkill()
    {
        return new NinjiaReflectSkill(shootBehaviour, "Ninjia_001");
    }

    /// <summary>
    /// This override just calls the base method, so its stat bonuses come from the table row alone.
    /// </summary>
    public override void SkinPropertyApply()
    {
        base.SkinPropertyApply();
    }
}
