/// <summary>
/// Bullet factory for the clown: GetBullet builds a new ClownBullet, and GetBulletSkin asks
/// BulletManager for the skin matching bulletSkin and sceneName.
/// </summary>
public class ClownBulletType : IBulletType
{

    public ClownBulletType(string bulletSkin, string sceneName)
    {
        this.sceneName = sceneName;
        this.bulletSkin = bulletSkin;
    }

    #region IBullet Implementation
    public string bulletSkin { get; set; }
    public string sceneName { get; set; }
    public Bullet GetBullet()
    {
        return new ClownBullet();
    }
    public BulletSkin GetBulletSkin()
    {
        return BulletManager.Instance.GetClownBullet(bulletSkin, sceneName);
    }
    #endregion
}
