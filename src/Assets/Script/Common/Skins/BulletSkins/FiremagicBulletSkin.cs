/// <summary>
/// Fills the BulletSkin fields for the Firemagic hero. The fire sound is the enum name plus
/// "_fire". The body, scene and bullet hit sounds are null. The body hit and bullet crash effects
/// share "Firemagic_Bullet_crash".
/// </summary>
public class FiremagicDefaultBulletSkin : BulletSkin
{
    public FiremagicDefaultBulletSkin(string bulletSkinName,string sceneName) : base(bulletSkinName,sceneName)
    {
        bulletSkin = "Firemagic_Bullet";

        // Firing has no effect of its own here, only the fire sound below.
        fireEffect = null;

        //开火音效
        fireSound = HeroType.Firemagic.ToString() + "_fire";
        //肉体伤害
        bodyHitSound = null;
        //场景伤害
        screenHitSound = null;
        //子弹碰撞
        bulletHitSound = null;

        //子弹碰撞
        bulletHit = "Firemagic_Bullet_crash";
        //命中头部音效
        headHit = "Firemagic_HeadHit";
        //命中肉体音效
        bodyHit = "Firemagic_Bullet_crash";
        //场景伤害
        screenHit = "SCE_Firemagic_" + sceneName + "HIT";
        //堡垒伤害
        towerHit = "SCE_Firemagic_" + sceneName + "HIT";
    }
}
