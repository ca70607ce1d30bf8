/// <summary>
/// Fills the BulletSkin fields for the Ninjia hero. Of these skins, it is the one whose bullet
/// model depends on the skin name passed in. The scene and tower hit effects share one name built
/// from sceneName.
/// </summary>
public class NinjiaDefaultBulletSkin : BulletSkin
{
    /// <summary>
    /// bulletSkinName is appended after an underscore, so "Red" gives "Ninjia_Bullet_Red".
    /// </summary>
    public NinjiaDefaultBulletSkin(string bulletSkinName,string sceneName) : base(bulletSkinName,sceneName)
    {
        //子弹模型               
        bulletSkin = "Ninjia_Bullet" + "_" + bulletSkinName;

        //开枪特效
        fireEffect = null;

        // Both the scene sound and the bullet collision sound use the "_rockhit" suffix.
        string heroName = HeroType.Ninjia.ToString();

        //开火音效
        fireSound = heroName + "_fire";
        //肉体伤害
        bodyHitSound = heroName + "_bodyhit";
        //场景伤害
        screenHitSound = heroName + "_rockhit";
        //子弹碰撞
        bulletHitSound = heroName + "_rockhit";

        //子弹碰撞
        bulletHit = "Ninjia_Bullet_crash";
        //命中头部音效
        headHit = "Ninjia_BodyHit";
        //命中肉体音效
        bodyHit = "Ninjia_BodyHit";
        //场景伤害
        screenHit = "SCE_Ninjia_Stone" + sceneName + "Hit";
        //堡垒伤害
        towerHit = "SCE_Ninjia_Stone" + sceneName + "Hit";
    }
}
