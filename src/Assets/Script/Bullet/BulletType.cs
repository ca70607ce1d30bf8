// Missing from the first commit: the kinds of bullet (BulletManager.BulletClear clears by kind).
/// <summary>
/// 子弹种类
/// </summary>
public enum BulletType
{
    Bullet,
    Element,
    Paper,
    Ray
}
