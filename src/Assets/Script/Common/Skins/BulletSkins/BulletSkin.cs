// Missing from the first commit: the base of the bullet skins (BulletSkins/*), the names of a hero's bullet prefab, effects and sounds.
/// <summary>
/// 子弹皮肤
/// </summary>
public abstract class BulletSkin
{
    //子弹模型
    protected string bulletSkin;
    //开枪特效
    protected string fireEffect;
    //开火音效
    protected string fireSound;
    //肉体伤害音效
    protected string bodyHitSound;
    //场景伤害音效
    protected string screenHitSound;
    //子弹碰撞音效
    protected string bulletHitSound;
    //子弹碰撞
    protected string bulletHit;
    //命中头部
    protected string headHit;
    //命中肉体
    protected string bodyHit;
    //场景伤害
    protected string screenHit;
    //堡垒伤害
    protected string towerHit;
    //命中敌人
    protected string enemyHit;

    public BulletSkin(string bulletSkinName, string sceneName)
    {
    }

    public string BulletSKIN { get { return bulletSkin; } }
    public string FireEffect { get { return fireEffect; } }
    public string FireSound { get { return fireSound; } }
    public string BodyHitSound { get { return bodyHitSound; } }
    public string ScreenHitSound { get { return screenHitSound; } }
    public string BulletHitSound { get { return bulletHitSound; } }
    public string BulletHit { get { return bulletHit; } }
    public string HeadHit { get { return headHit; } }
    public string BodyHit { get { return bodyHit; } }
    public string ScreenHit { get { return screenHit; } }
    public string TowerHit { get { return towerHit; } }
    public string EnemyHit { get { return enemyHit; } }
}
