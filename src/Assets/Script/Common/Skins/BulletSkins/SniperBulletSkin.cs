/// <summary>
/// Fills the BulletSkin fields for the Sniper hero. Its effect names carry a "SniperGirl" prefix,
/// but its sounds use the enum name. The scene and tower hit effects share one name built from
/// sceneName.
/// </summary>
public class SniperDefaultBulletSkin : BulletSkin 
{
    public SniperDefaultBulletSkin(string bulletSkinName,string sceneName) : base(bulletSkinName,sceneName)
    {
        bulletSkin = "SniperGirl_Bullet";

        fireEffect = "SniperGirl_Fire";

        // Sounds are built from "Sniper", not "SniperGirl", so the fire sound is "Sniper_fire".
        string heroName = HeroType.Sniper.ToString();

        //开火音效
        fireSound = heroName + "_fire";               
        //肉体伤害
        bodyHitSound = heroName + "_bodyhit";            
        //场景伤害
        screenHitSound = heroName + "_rockhit";                      
        //子弹碰撞
        bulletHitSound = heroName + "_bullethit";

        //子弹碰撞
        bulletHit = "SniperGirl_Bullet_crash";
        //命中头部音效
        headHit = "SniperGirl_HeadHit";
        //命中肉体音效
        bodyHit = "SniperGirlf_BodyHit";
        //场景伤害
        screenHit = "SCE_SniperGirl_"+sceneName+"Hit";
        //堡垒伤害
        towerHit = "SCE_SniperGirl_"+sceneName+"Hit";
    }
}
