/*
 * Loads one sprite bundle of map images and sorts it by sprite name into two lookups: names
 * containing PVE go to the PVE table and all others go to the versus table. LoadMap has to run
 * before either getter, because both index the dictionaries directly and throw
 * KeyNotFoundException for a missing name.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapManager
{
    private static MapManager instance;
    private static readonly object obj = new object();

    private Dictionary<string, Sprite> mapDict;
    private Dictionary<string, Sprite> pveDict;
    private MapManager()
    {
        pveDict = new Dictionary<string, Sprite>();
        mapDict = new Dictionary<string, Sprite>();
    }
    public static MapManager Instance
    {
        get
        {
            if (instance == null)
            {
                lock (obj)
                {
                    if (instance == null)
                    {
                        instance = new MapManager();
                    }
                }
            }

            return instance;
        }
    }
    public int MapCount
    {
        get
        {
            // Counts both halves of every map, so the number of maps is MapCount / 2.
            return mapDict.Count;
        }
    }
    public void LoadMap()
    {
        // Returns early once versus maps are loaded, because Dictionary.Add would otherwise throw
        // on the repeated names.
        if (mapDict.Count > 0) return;
        List<Sprite> mapSprites = Resources.Load<ResourcesAssets>("Image/Map/MapImage").Sprites;
        foreach (Sprite item in mapSprites)
        {
            if (item.name.Contains("PVE"))
            {
                pveDict.Add(item.name, item);
            }
            else
            {
                mapDict.Add(item.name, item);
            }
        }
    }
    public Sprite GetMapSprite(bool isUp, int num)
    {
        // isUp true picks suffix 0: GetMapSprite(true, 2) reads key Map_2_0, and false reads
        // Map_2_1.
        return mapDict["Map_" + num + "_" + (isUp ? 0 : 1)];
    }
    public Sprite GetPveMapSprite(bool isUp, int chapter)
    {
        return pveDict["Map_PVE_" + chapter + "_" + (isUp ? 0 : 1)];
    }
}
