/// <summary>
/// Bullet factory for the bazooka: GetBullet builds a new BazookaBullet, and GetBulletSkin asks
/// BulletManager for the skin matching the stored bulletSkin and sceneName.
/// </summary>
public class BazookaBulletType : IBulletType
{
    public BazookaBulletType(string bulletSkin,string sceneName)
    {
        this.bulletSkin = bulletSkin;
        this.sceneName = sceneName;
    }
    #region IBullet Implementation
    public string sceneName { get; set; }
    public string bulletSkin { get; set; }
    public Bullet GetBullet()
    {
        return new BazookaBullet();
    }
    public BulletSkin GetBulletSkin()
    {
        return BulletManager.Instance.GetBazookaBullet(bulletSkin,sceneName);
    }
    #endregion
}
