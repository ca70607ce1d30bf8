/*
 * Serves as the abstract base for each hero type. It stores skin and scene names and exposes
 * abstract factories for hero data, skin, bullet and character behaviour. The constructor calls
 * the overridden GetHero before any subclass constructor body runs, so overrides cannot rely on
 * subclass constructor state. Sound loading starts there, and loadSoundsFinish turns true only
 * when the callback fires.
 */
using UnityEngine;
/// <summary>
/// 抽象类
/// </summary>
public abstract class IHeroType
{
    public PlayerProperty playerProperty;

    public string bulletSkin;

    protected string sceneName;

    public string heroSkin;

    public float beforeshake { get; set; }

    public bool loadSoundsFinish { get; protected set; }

    public int fireNum { get; protected set; }

    protected Hero hero { get; set; }

    public AimAction aimAction { get; set; }

    public IHeroType(string heroSkin, string bulletSkin, string sceneName)
    {
        fireNum = 1;
        this.bulletSkin = bulletSkin;
        this.sceneName = sceneName;
        this.heroSkin = heroSkin;
        loadSoundsFinish = false;
        // Uses the enum name of the hero type as the clip key.
        LoadHeroSound(GetHero());
    }
    private void LoadHeroSound(Hero hero)
    {
        // Without a SoundManager instance, loadSoundsFinish stays false.
        if (SoundManager.instance)
            SoundManager.instance.LoadAudioClipStart("herosounds",
                System.Enum.GetName(typeof(HeroType), hero.HeroType), LoadHeroSoundFinish);
    }
    /// <summary>
    /// 加载角色音效完成
    /// </summary>
    private void LoadHeroSoundFinish()
    {
        loadSoundsFinish = true;
    }
    /// <summary>
    /// 返回武器属性
    /// </summary>
    /// <returns></returns>
    public abstract Hero GetHero();

    public void SetHeroProperty(PlayerProperty pp)
    {
        hero.SetHero(pp);
    }
    /// <summary>
    /// 返回皮肤
    /// </summary>
    /// <param name="sb"></param>
    /// <returns></returns>
    public abstract HeroSkin GetHeroSkin(ShootBehaviour sb);
    /// <summary>
    /// 子弹属性
    /// </summary>
    /// <returns></returns>
    public abstract IBulletType GetBulletProperty();
    /// <summary>
    /// 子弹特殊效果组件的添加
    /// </summary>
    /// <param name="go"></param>
    public virtual void AddComponent(GameObject go)
    {
    }
    /// <summary>
    /// 获取角色特殊效果脚本
    /// </summary>
    /// <param name="sb"></param>
    /// <returns></returns>
    public abstract HeroCharacter GetHeroCharacter(ShootBehaviour sb);
    /// <summary>
    /// 瞄准线显示比值
    /// </summary>
    /// <param name="aimValue"></param>
    public virtual void SetAimValue(ShootBehaviour sb, float aimValue)
    {
    }

    public virtual void ReStart()
    {
    }

    public virtual void TakeDamage(ShootBehaviour sb, float damage, bool ishit, bool ishead, Define.ServerFire fire, bool igonre)
    {
        // By default, damage handling is passed straight to the ShootBehaviour.
        sb.OnTakeDamage(damage, ishit, ishead, fire, igonre);
    }


    public virtual float AimDirection(float distance)
    {
        // Unity's Mathf.Sign returns 1 for a distance of zero.
        return Mathf.Sign(distance);
    }

    public float GetStorageTime()
    {
        // Picks a random value between 0 and the last StorageTime entry.
        return UnityEngine.Random.Range(0, GetHero().StorageTime[GetHero().StorageTime.Length - 1]);
    }
}
