/*
 * Creates the handler object for a hero from its name by reflection, and caches hero icon sprites
 * by name. GetHeroType adds "Hero" to the name and passes the skin, bullet skin and scene name to
 * that class's constructor. LoadHeroIcons must run before GetHeroIcon.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 处理不同角色的类
/// </summary>

public class HeroManager : Singleton<HeroManager>
{
    /// <summary>
    /// 加载不同角色的处理类
    /// </summary>
    /// <param name="heroName"></param>
    /// <param name="bulletSkin"></param>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    public IHeroType GetHeroType(string heroName, string heroSkin, string bulletSkin, string sceneName)
    {
        // For heroName "Bazooka" this builds BazookaHero through its three-string constructor. The
        // type lookup ignores case, and an unknown name gives null.
        IHeroType hero = (IHeroType)this.GetType().Assembly.CreateInstance(heroName + "Hero", true, System.Reflection.BindingFlags.Default,
            null, new string[] { heroSkin, bulletSkin, sceneName }, null, null);
        if (hero == null)
            Debug.LogError("hero 是空的");
        return hero;
    }

    private Dictionary<string, Sprite> heroIcons;

    private Dictionary<NullFunc, GameObject> weaponDict = new Dictionary<NullFunc, GameObject>();

    public void LoadHeroIcons()
    {
        if (heroIcons == null)
        {
            heroIcons = new Dictionary<string, Sprite>();
            var tmp = Resources.Load<ResourcesAssets>("Image/HeroIcon/HeroIcons");
            List<Sprite> list = tmp.Sprites;
            foreach (Sprite item in list)
            {
                // Dictionary.Add throws if two sprites share a name.
                heroIcons.Add(item.name, item);
            }
        }
    }
    /// <summary>
    /// 获取角色图片
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public Sprite GetHeroIcon(HeroType type)
    {
        Sprite sp;
        // The key is the enum member's name, so HeroType.Sniper looks up a sprite named "Sniper".
        if (heroIcons.TryGetValue(type.ToString(), out sp))
            return sp;
        Debug.LogError(type + " 该角色图片不存在");
        return null;
    }
}
