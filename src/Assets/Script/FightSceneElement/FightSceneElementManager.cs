/*
 * Loads the fight-scene sprites from one ResourcesAssets asset into a dictionary keyed by sprite
 * name and serves lookups by that name; LoadFightSceneElement must run before GetSprite, which
 * otherwise logs and returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightSceneElementManager
{
    private static FightSceneElementManager instance;
    private static readonly object obj = new object();

    private Dictionary<string, Sprite> spriteDict;

    private FightSceneElementManager()
    {

    }

    public static FightSceneElementManager Instance
    {
        get
        {
            if (instance == null)
            {
                lock (obj)
                {
                    if (instance == null)
                    {
                        instance = new FightSceneElementManager();
                    }
                }
            }
            return instance;
        }
    }

    public void LoadFightSceneElement()
    {
        // A second call does nothing, so the asset is read only once per manager.
        if (spriteDict != null)
        {
            return;
        }

        List<Sprite> list = Resources.Load<ResourcesAssets>("Image/FightSceneElement/FightSceneElement").Sprites;
        spriteDict = new Dictionary<string, Sprite>();
        foreach (var s in list)
        {
            // Keys are sprite names; two sprites with the same name make Dictionary.Add throw.
            spriteDict.Add(s.name, s);
        }
    }

    public Sprite GetSprite(string spriteName)
    {
        if (spriteDict == null)
        {
            Debug.LogError("图片字典是空的");
            return null;
        }
        Sprite sprite;
        if (spriteDict.TryGetValue(spriteName, out sprite))
        {
            return sprite;
        }
        else
        {
            // A missing name is logged and returns null rather than throwing, so callers must
            // check the result.
            Debug.LogError(spriteName + "图片不存在");
            return null;
        }
    }
}
