/// <summary>
/// Bullet factory for the Qigong hero: GetBullet builds a new QigongBullet, and GetBulletSkin asks
/// BulletManager for the skin matching bulletSkin and sceneName.
/// </summary>
public class QigongBulletType : IBulletType
{

    public QigongBulletType(string bulletSkin, string sceneName)
    {
        this.sceneName = sceneName;
        this.bulletSkin = bulletSkin;
    }

    #region IBullet Implementation
    public string bulletSkin { get; set; }
    public string sceneName { get; set; }
    public Bullet GetBullet()
    {
        return new QigongBullet();
    }
    public BulletSkin GetBulletSkin()
    {
        return BulletManager.Instance.GetQigongBullet(bulletSkin, sceneName);
    }
    #endregion
}
