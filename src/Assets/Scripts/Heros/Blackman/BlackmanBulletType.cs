/// <summary>
/// Bullet factory for the Blackman hero: GetBullet builds a new BlackmanBullet, and GetBulletSkin
/// fetches from BulletManager the skin named by bulletSkin for sceneName.
/// </summary>
public class BlackmanBulletType : IBulletType
{

    public BlackmanBulletType(string bulletSkin, string sceneName)
    {
        this.sceneName = sceneName;
        this.bulletSkin = bulletSkin;
    }

    #region IBullet Implementation
    public string bulletSkin { get; set; }
    public string sceneName { get; set; }
    public Bullet GetBullet()
    {
        return new BlackmanBullet();
    }
    public BulletSkin GetBulletSkin()
    {
        return BulletManager.Instance.GetBlackmanBullet(bulletSkin, sceneName);
    }
    #endregion
}
