/// <summary>
/// Fills the BulletSkin fields for the Qigong hero. The fire sound comes from joining
/// HeroType.Qigong to "_fire", which calls the enum's ToString. Every hit sound is "Qigong_hit".
/// </summary>
public class QigongDefaultBulletSkin : BulletSkin
{
    /// <summary>
    /// sceneName only shapes the shared scene and tower hit name.
    /// </summary>
    public QigongDefaultBulletSkin(string bulletSkinName,string sceneName) : base(bulletSkinName,sceneName)
    {
        bulletSkin = "Qigong_Bullet";

        fireEffect = null;

        //开火音效
        fireSound = HeroType.Qigong + "_fire";
        //肉体伤害
        bodyHitSound = "Qigong_hit";
        //场景伤害
        screenHitSound = "Qigong_hit";
        //子弹碰撞
        bulletHitSound = "Qigong_hit";

        //子弹碰撞
        bulletHit = "Qigong_Bullet_Crash";
        //命中头部音效
        headHit = "Qigong_BodyHit";
        //命中肉体音效
        bodyHit = "Qigong_BodyHit";
        //场景伤害
        screenHit = "SCE_Qigong_" + sceneName + "Hit";
        //堡垒伤害
        towerHit = "SCE_Qigong_" + sceneName + "Hit";
    }
}
