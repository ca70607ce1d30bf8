/// <summary>
/// Sets up the Bazooka hero's bullet by filling the inherited BulletSkin fields. Effect names are
/// fixed strings, sound names are the HeroType name plus a suffix, and the scene and tower hit
/// names embed sceneName, so each scene gets its own hit effect. enemyHit is set here to the tower
/// hit name.
/// </summary>
public class BazookaDefaultBulletSkin : BulletSkin 
{
    public BazookaDefaultBulletSkin(string bulletSkinName,string sceneName) : base(bulletSkinName,sceneName)
    {
        bulletSkin = "RPG01_Bullet";

        fireEffect = "RPG01_Fire";

        // The enum name is the prefix for every sound, so the fire sound becomes "Bazooka_fire".
        string heroName = HeroType.Bazooka.ToString();

        //火焰喷射音效
        fireSound = heroName + "_fire";      
        //肉体伤害
        bodyHitSound = heroName + "_bodyhit";
        //场景伤害
        screenHitSound = heroName + "_rockhit";
        //子弹碰撞
        bulletHitSound = heroName + "_bullethit";

        //子弹碰撞
        bulletHit = "RPG01_Bullet_crashHit";
        //命中头部音效
        headHit = "RPG01_BodyHIT";
        //命中肉体音效
        bodyHit = "RPG01_BodyHIT";
        //场景伤害
        screenHit = "SCE_RPG01_"+sceneName+"HIT";
        //堡垒伤害
        towerHit = "RPG01_Tower_"+sceneName+"HIT";
        //命中敌人
        enemyHit = towerHit;
    }
}
