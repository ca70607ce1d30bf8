/// <summary>
/// Bullet factory for the revolver: GetBullet builds a new RevolverBullet, and GetBulletSkin
/// fetches from BulletManager the skin named by bulletSkin for sceneName.
/// </summary>
public class RevolverBulletType : IBulletType
{

    public RevolverBulletType(string bulletSkin,string sceneName)
    {
        this.sceneName = sceneName;
        this.bulletSkin = bulletSkin;
    }

    #region IBullet Implementation
    public string bulletSkin { get; set; }
    public string sceneName { get; set; }
    public Bullet GetBullet()
    {
        return new RevolverBullet();
    }
    public BulletSkin GetBulletSkin()
    {
        return BulletManager.Instance.GetRevolverBullet(bulletSkin,sceneName);
    }
    #endregion
}
