// Missing from the first commit: what each hero's *BulletType gives, its bullet and its bullet skin.
/// <summary>
/// 子弹类型
/// </summary>
public interface IBulletType
{
    string bulletSkin { get; set; }
    string sceneName { get; set; }
    Bullet GetBullet();
    BulletSkin GetBulletSkin();
}
