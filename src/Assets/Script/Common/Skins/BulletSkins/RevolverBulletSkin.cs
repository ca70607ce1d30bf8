/// <summary>
/// Fills the BulletSkin fields for the Revolver hero. It has a trail model, a fire effect and
/// enum-based sounds. The scene hit name is just "SCE_" + sceneName + "Hit", with no hero prefix,
/// and the tower hit uses the same name.
/// </summary>
public class RevolverDefaultBulletSkin : BulletSkin 
{
    public RevolverDefaultBulletSkin(string bulletSkinName,string sceneName) : base(bulletSkinName,sceneName)
    {
        bulletSkin = "Eff_Bullet_trail";

        fireEffect = "Eff_Fire";

        // The enum name makes "Revolver_fire", "Revolver_bodyhit", "Revolver_rockhit" and
        // "Revolver_bullethit".
        string heroName = HeroType.Revolver.ToString();

        //开火音效
        fireSound = heroName + "_fire";               
        //肉体伤害
        bodyHitSound = heroName + "_bodyhit";            
        //场景伤害
        screenHitSound = heroName + "_rockhit";                      
        //子弹碰撞
        bulletHitSound = heroName + "_bullethit";

        //子弹碰撞
        bulletHit = "Eff_Bullet_crash";
        //命中头部音效
        headHit = "Eff_HeadHit";
        //命中肉体音效
        bodyHit = "Eff_BodyHit";
        //场景伤害
        screenHit = "SCE_"+sceneName+"Hit";
        //堡垒伤害
        towerHit = "SCE_"+sceneName+"Hit";
    }
}
