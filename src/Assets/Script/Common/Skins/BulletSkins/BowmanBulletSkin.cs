/// <summary>
/// Fills the BulletSkin fields for the Bowman hero. The scene and tower hit names carry sceneName,
/// and the tower name has its own "BowmanTower" prefix.
/// </summary>
public class BowmanDefaultBulletSkin : BulletSkin
{
    public BowmanDefaultBulletSkin(string bulletSkinName, string sceneName):base(bulletSkinName,sceneName)
    {
        bulletSkin = "Bowman_Bullet";

        fireEffect = null;

        // heroName feeds only the fire sound; the body, scene and bullet hit sounds all share the
        // fixed "Bowman_hit".
        string heroName = HeroType.Bowman.ToString();

        //开火音效
        fireSound = heroName + "_fire";
        //肉体伤害
        bodyHitSound = "Bowman_hit";
        //场景伤害
        screenHitSound = "Bowman_hit";
        //子弹碰撞
        bulletHitSound = "Bowman_hit";

        //子弹碰撞
        bulletHit = "Bowman_Bullet_crash";
        //命中头部音效
        headHit = "Bowman_HeadHit";
        //命中肉体音效
        bodyHit = "Bowman_BodyHit";
        //场景伤害
        screenHit = "SCE_Bowman_" + sceneName + "Hit";
        //堡垒伤害
        towerHit = "SCE_BowmanTower_" + sceneName + "Hit";
    }
}
