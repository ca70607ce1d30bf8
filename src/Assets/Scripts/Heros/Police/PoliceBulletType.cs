/// <summary>
/// Bullet factory for the police hero: GetBullet builds a new PoliceBullet, and GetBulletSkin asks
/// BulletManager for the skin matching bulletSkin and sceneName.
/// </summary>
public class PoliceBulletType : IBulletType
{

    public PoliceBulletType(string bulletSkin, string sceneName)
    {
        this.sceneName = sceneName;
        this.bulletSkin = bulletSkin;
    }

    #region IBullet Implementation
    public string bulletSkin { get; set; }
    public string sceneName { get; set; }
    public Bullet GetBullet()
    {
        return new PoliceBullet();
    }
    public BulletSkin GetBulletSkin()
    {
        return BulletManager.Instance.GetPoliceBullet(bulletSkin, sceneName);
    }
    #endregion
}
