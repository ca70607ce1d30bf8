/*
 * Keeps tower state shared across the game in one lazily built instance: info for a left and a
 * right tower, a dictionary of live tower buffs keyed by buff id, and a cache of tower sprites.
 * SetTowerIcons fills the sprite cache once from Resources, and GetTowerSprite looks sprites up by
 * a prefixed name. Buff creation is handed to the chosen TowerInfo, and the result is recorded in
 * the dictionary. Deletion sends the buff back to GenericityPool and drops its entry. LeftTower
 * and RightTower are set from outside, and the buff methods use them without a null check; only
 * Clear tests them for null.
 */
using Newtonsoft.Json;
using PVPServer.share.Logic;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class TowerManager
{
    public TowerInfo LeftTower;
    public TowerInfo RightTower;
    public Dictionary<int, Buff> towerBuffDict;
    private string uitowerUrl;
    private string towerUrl;
    private Dictionary<string, Sprite> spriteDict;
    private static TowerManager instance;
    private static readonly object obj = new object();
    private TowerManager()
    {
        towerBuffDict = new Dictionary<int, Buff>();
        spriteDict = new Dictionary<string, Sprite>();
        uitowerUrl = "UI_Tower_Gather_";
        towerUrl = "Tower_Gather_";
    }
    public static TowerManager Instance
    {
        get
        {
            // Double-checked lock: the outer test skips locking once the instance exists, and the
            // inner test stops two threads that both saw null from each building one.
            if (instance == null)
            {
                lock (obj)
                {
                    if (instance == null)
                    {
                        instance = new TowerManager();
                    }
                }
            }
            return instance;
        }
    }

    public int SpriteCount
    {
        get
        {
            return spriteDict.Count;
        }
    }

    public void SetTowerIcons()
    {
        // A non-empty cache means the sprites were already loaded; loading again would make Add
        // throw on names already present.
        if (spriteDict.Count != 0)
        {
            return;
        }
        Sprite[] towericons = Resources.Load<ResourcesAssets>(@"Image/Tower/Tower_Gather").Sprites.ToArray();
        for (int i = 0; i < towericons.Length; i++)
        {
            spriteDict.Add(towericons[i].name, towericons[i]);
        }
    }
    #region 塔楼buff操作 添加buff buff伤害 删除buff

    public void GenerateBuffIcon(bool isLeft, NetTowerBuff towerbuff)
    {
        TowerInfo towerInfo = isLeft ? LeftTower : RightTower;
        Buff buff = towerInfo.GenerateBuffIcon(towerbuff);
        // On a duplicate id the error is logged, the new buff is dropped and the stored one is
        // kept.
        if (towerBuffDict.ContainsKey(buff.id))
        {
            Debug.LogError(buff.id + " 该buff已经生成");
            return;
        }
        towerBuffDict.Add(buff.id, buff);
    }
    public void GenerateBuffIcon(bool isLeft, int id, int posIndex, int level, BuffType type)
    {
        TowerInfo towerInfo = isLeft ? LeftTower : RightTower;
        Buff buff = towerInfo.GenerateBuffIcon(id, posIndex, level, type);
        if (towerBuffDict.ContainsKey(id))
        {
            Debug.LogError(id + " 该buff已经生成");
            return;
        }
        towerBuffDict.Add(id, buff);
    }
    /// <summary>
    /// 减去塔楼的buff
    /// </summary>
    public void DeleteTowerBuff(int buffId)
    {
        if (!towerBuffDict.ContainsKey(buffId))
        {
            return;
        }
        GenericityPool<Buff>.SaveGameObject(towerBuffDict[buffId]);
        towerBuffDict.Remove(buffId);
    }
    /// <summary>
    /// 对buf进行伤害
    /// </summary>
    public bool AddBuffAndDestroy(ShootBehaviour sb, float lifeTime = 0f)
    {
        // With no tracked buffs, nothing is passed on and false is returned; otherwise both towers
        // receive the shot and true is returned.
        if (towerBuffDict.Count == 0)
        {
            return false;
        }
        LeftTower.AddBuffAndDestroy(sb, lifeTime);
        RightTower.AddBuffAndDestroy(sb, lifeTime);
        return true;
    }
    /// <summary>
    /// 删除玩家对应buff
    /// </summary>
    public void DeleteAllTowerBuff()
    {
        LeftTower.Clear();
        RightTower.Clear();
        towerBuffDict.Clear();
    }
    #endregion
    /// <summary>
    /// 清除当前对应buff
    /// </summary>
    public void Clear()
    {
        if (LeftTower != null)
        {
            LeftTower.Clear();
        }
        if (RightTower != null)
        {
            RightTower.Clear();
        }
        if (towerBuffDict != null)
        {
            towerBuffDict.Clear();
        }
    }

    public Sprite GetTowerSprite(string towerName)
    {
        // For towerName "A" the key is "Tower_Gather_A"; a missing key logs an error and returns
        // null.
        string key = towerUrl + towerName;
        if (!spriteDict.ContainsKey(key))
        {
            Debug.LogError(key + "该塔楼不存在" + towerName);
            return null;
        }
        return spriteDict[key];
    }


}
