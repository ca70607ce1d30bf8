/// <summary>
/// Fills the BulletSkin fields for the Police hero. There is a fire effect, enum-based sounds, one
/// shared head and body hit effect, and a scene hit name used for towers too.
/// </summary>
public class PoliceDefaultBulletSkin : BulletSkin
{
    public PoliceDefaultBulletSkin(string bulletSkinName,string sceneName) : base(bulletSkinName,sceneName)
    {
        bulletSkin = "Police_Bullet";

        // This is one of the skins that sets a fire effect; several others leave it null.
        fireEffect = "Police_Fire";

        string heroName = HeroType.Police.ToString();

        //开火音效
        fireSound = heroName + "_fire";
        //肉体伤害
        bodyHitSound = heroName + "_bodyhit";
        //场景伤害
        screenHitSound = heroName + "_rockhit";
        //子弹碰撞
        bulletHitSound = heroName + "_bullethit";

        //子弹碰撞
        bulletHit = "Police_Bullet_Hit";
        //命中头部音效
        headHit = "Police_Body_Hit";
        //命中肉体音效
        bodyHit = "Police_Body_Hit";
        //场景伤害
        screenHit = "SCE_Police_"+ sceneName + "Hit";
        //堡垒伤害
        towerHit = "SCE_Police_" + sceneName + "Hit";
    }
}
