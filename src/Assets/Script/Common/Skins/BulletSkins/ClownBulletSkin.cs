/// <summary>
/// Fills the BulletSkin fields for the Clown hero. The scene and tower hit names both insert
/// sceneName between underscores, for example "SCE_clown_" + sceneName + "_Hit".
/// </summary>
public class ClownDefaultBulletSkin : BulletSkin
{
    public ClownDefaultBulletSkin(string bulletSkinName,string sceneName) : base(bulletSkinName,sceneName)
    {
        bulletSkin = "clown_Bullet";

        fireEffect = null;

        // heroName is used only for the fire sound; all three hit sounds are the fixed
        // "Clown_hit".
        string heroName = HeroType.Clown.ToString();

        //开火音效
        fireSound = heroName + "_fire";
        //肉体伤害
        bodyHitSound = "Clown_hit";
        //场景伤害
        screenHitSound = "Clown_hit";
        //子弹碰撞
        bulletHitSound = "Clown_hit";

        //子弹碰撞
        bulletHit = "clown_Bullet_crash";
        //命中头部音效
        headHit = "clown_BodyHit";
        //命中肉体音效
        bodyHit = "clown_BodyHit";
        //场景伤害
        screenHit = "SCE_clown_" + sceneName + "_Hit";
        //堡垒伤害
        towerHit = "SCE_clown_" + sceneName + "_Hit";
    }
}
