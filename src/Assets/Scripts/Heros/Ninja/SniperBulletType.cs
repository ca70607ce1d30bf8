/// <summary>
/// Bullet factory for the sniper: GetBullet builds a new SniperBullet, and GetBulletSkin fetches
/// from BulletManager the skin named by bulletSkin for sceneName.
/// </summary>
public class SniperBulletType : IBulletType
{

    public SniperBulletType(string bulletSkin, string sceneName)
    {
        this.sceneName = sceneName;
        this.bulletSkin = bulletSkin;
    }

    #region IBullet Implementation
    public string sceneName { get; set; }
    public string bulletSkin { get; set; }
    public Bullet GetBullet()
    {
        return new SniperBullet();
    }
    public BulletSkin GetBulletSkin()
    {
        return BulletManager.Instance.GetSniperBullet(bulletSkin, sceneName);        
    }
    #endregion
}
