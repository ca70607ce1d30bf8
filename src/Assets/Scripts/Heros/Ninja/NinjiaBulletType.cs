/// <summary>
/// Bullet factory for the ninja: GetBullet builds a new NinjiaBullet, and GetBulletSkin fetches
/// from BulletManager the skin named by bulletSkin for sceneName.
/// </summary>
public class NinjiaBulletType : IBulletType
{

    public NinjiaBulletType(string bulletSkin, string sceneName)
    {
        this.sceneName = sceneName;
        this.bulletSkin = bulletSkin;
    }

    #region IBullet Implementation
    public string sceneName { get; set; }
    public string bulletSkin { get; set; }
    public Bullet GetBullet()
    {
        return new NinjiaBullet();
    }
    public BulletSkin GetBulletSkin()
    {
        return BulletManager.Instance.GetNinjiaBullet(bulletSkin, sceneName);        
    }
    #endregion
}
