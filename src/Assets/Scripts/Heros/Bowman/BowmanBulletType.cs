/// <summary>
/// Bullet factory for the Bowman hero: GetBullet builds a new BowmanBullet, and GetBulletSkin asks
/// BulletManager for the skin matching bulletSkin and sceneName.
/// </summary>
public class BowmanBulletType : IBulletType
{

    public BowmanBulletType(string bulletSkin, string sceneName)
    {
        this.sceneName = sceneName;
        this.bulletSkin = bulletSkin;
    }

    #region IBullet Implementation
    public string bulletSkin { get; set; }
    public string sceneName { get; set; }
    public Bullet GetBullet()
    {
        return new BowmanBullet();
    }
    public BulletSkin GetBulletSkin()
    {
        return BulletManager.Instance.GetBowManBullet(bulletSkin, sceneName);
    }
    #endregion
}
