/// <summary>
/// Creates one BulletSkin subclass per hero from a skin name and a scene name. Every getter passes
/// both strings to the constructor and returns a fresh object on each call, with no caching or
/// lookup. Of the shown constructors, only the Ninjia skin uses bulletSkinName to pick its bullet
/// model; the rest use only sceneName for their hit names.
/// </summary>
public class BulletSkinManager
{
    public BulletSkinManager() { }

    /// <summary>
    /// Callers must supply sceneName, since each skin joins it into its scene hit and tower hit
    /// names.
    /// </summary>
    public BulletSkin GetBazookaBullet(string bulletSkinName, string sceneName)
    {
        return new BazookaDefaultBulletSkin(bulletSkinName,sceneName);
    }

    public BulletSkin GetRevolverBullet(string bulletSkinName, string sceneName)
    {
        return new RevolverDefaultBulletSkin(bulletSkinName, sceneName);
    }

    public BulletSkin GetSniperBullet(string bulletSkinName, string sceneName)
    {
        return new SniperDefaultBulletSkin(bulletSkinName, sceneName);
    }

    public BulletSkin GetNinjiaBullet(string bulletSkinName, string sceneName)
    {
        // Here bulletSkinName matters: "Red" would make the bullet model "Ninjia_Bullet_Red".
        return new NinjiaDefaultBulletSkin(bulletSkinName, sceneName);
    }

    public BulletSkin GetFireMagicBullet(string bulletSkinName, string sceneName)
    {
        return new FiremagicDefaultBulletSkin(bulletSkinName, sceneName);
    }

    public BulletSkin GetBowManBullet(string bulletSkinName, string sceneName)
    {
        return new BowmanDefaultBulletSkin(bulletSkinName, sceneName);
    }

    public BulletSkin GetPoliceBullet(string bulletSkinName, string sceneName)
    {
        return new PoliceDefaultBulletSkin(bulletSkinName, sceneName);
    }

    public BulletSkin GetBlackmanBullet(string bulletSkinName, string sceneName)
    {
        return new BlackmanDefaultBulletSkin(bulletSkinName, sceneName);
    }

    public BulletSkin GetClownBullet(string bulletSkinName, string sceneName)
    {
        return new ClownDefaultBulletSkin(bulletSkinName, sceneName);
    }

    public BulletSkin GetQigongBullet(string bulletSkinName, string sceneName)
    {
        return new QigongDefaultBulletSkin(bulletSkinName, sceneName);
    }
}
