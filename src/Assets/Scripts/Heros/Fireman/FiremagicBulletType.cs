/// <summary>
/// Factory pairing Firemagic bullets with skins: GetBullet creates a FiremagicBullet, and
/// GetBulletSkin asks BulletManager for the Firemagic skin using the stored skin and scene names.
/// </summary>
public class FiremagicBulletType : IBulletType
{

    public FiremagicBulletType(string bulletSkin, string sceneName)
    {
        this.sceneName = sceneName;
        this.bulletSkin = bulletSkin;
    }

    #region IBullet Implementation
    public string sceneName { get; set; }
    public string bulletSkin { get; set; }
    public Bullet GetBullet()
    {
        return new FiremagicBullet();
    }
    public BulletSkin GetBulletSkin()
    {
        return BulletManager.Instance.GetFireMagicBullet(bulletSkin, sceneName);
    }
    #endregion
}
