/// <summary>
/// Fills the BulletSkin fields for the Blackman hero. Hit sounds are built from the hero's enum
/// name. The scene and tower hit effects share one name built from sceneName. Firing sets no effect
/// and no sound.
/// </summary>
public class BlackmanDefaultBulletSkin : BulletSkin
{
    public BlackmanDefaultBulletSkin(string bulletSkinName,string sceneName) : base(bulletSkinName,sceneName)
    {
        bulletSkin = "Blackman_Bullet_new";

        // The fire effect is null here, and so is the fire sound set just below.
        fireEffect = null;

        string heroName = HeroType.Blackman.ToString();

        //开火音效
        fireSound= null;
        //肉体伤害
        bodyHitSound = heroName + "_bodyhit";
        //场景伤害
        screenHitSound = heroName + "_rockhit";
        //子弹碰撞
        bulletHitSound = heroName + "_bullethit";

        //子弹碰撞
        bulletHit = "Blackman_Bullet_Hit";
        //命中头部音效
        headHit = "Blackman_Head_Hit";
        //命中肉体音效
        bodyHit = "Blackman_Body_Hit";
        //场景伤害
        screenHit = "SCE_Blackman_" + sceneName + "Hit";
        //堡垒伤害
        towerHit = "SCE_Blackman_" + sceneName + "Hit";
    }
}
