/*
 * Holds per-tower data: aiming coordinates derived from the sprite width and side, the tower
 * sprite, and up to three buff icons, one per top, center and bottom slot. Start must run before
 * buffs are generated, since it finds the slot transforms and creates the slot dictionary. A new
 * buff replaces the slot's old one through TowerManager.DeleteTowerBuff, and AddBuffAndDestroy
 * hands every held buff's effect to a coroutine on a ShootBehaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerInfo : MonoBehaviour
{
    /// <summary>
    /// 子弹准星X坐标
    /// </summary>
    public float x { get; private set; }
    /// <summary>
    /// 子弹边界
    /// </summary>
    public float bound { get; private set; }

    public BoxCollider boxCollider { get; private set; }

    //BUFF生成点 0-top  , 1-center  , 2-bottom
    private Transform[] towerPoint;

    private Dictionary<int, Buff> towerBuffDict;

    private void Start()
    {
        boxCollider = GetComponent<BoxCollider>();
        towerPoint = new Transform[3];
        towerPoint[0] = transform.Find("top");
        towerPoint[1] = transform.Find("center");
        towerPoint[2] = transform.Find("bottom");

        float size = GetComponent<SpriteRenderer>().bounds.size.x;
        // dir is 1 at x 0 or right of it and -1 on the left, so both values lie toward the centre:
        // a tower at x 5 with width 3 gets x 4 and bound 3.8; at x -5 they are -4 and -3.8.
        float dir = Mathf.Sign(transform.position.x);

        x = transform.position.x + size / 3 * -dir;
        bound = transform.position.x + size / 2 * -dir + 0.3f * dir;

        // Keys 0 to 2 are always present; a null value marks an empty slot.
        towerBuffDict = new Dictionary<int, Buff>();
        for (int i = 0; i < towerPoint.Length; i++)
        {
            towerBuffDict.Add(i, null);
        }
    }

    /// <summary>
    /// 根据角色名字初始化塔楼形象
    /// </summary>
    /// <param name="towerName"></param>
    public void SetTowerSprite(string towerName, bool isLeft)
    {
        GetComponent<SpriteRenderer>().sprite = TowerManager.Instance.GetTowerSprite(towerName);

        if (isLeft)
        {
            TowerManager.Instance.LeftTower = this;
        }
        else
        {
            TowerManager.Instance.RightTower = this;
        }
    }

    /// <summary>
    /// 根据服务器数据生成BUFF
    /// </summary>
    /// <param name="towerbuff"></param>
    public Buff GenerateBuffIcon(PVPServer.share.Logic.NetTowerBuff towerbuff)
    {
        // The second underscore-separated part of Name must be a BuffType member name, or
        // Enum.Parse throws; Pos must be 0 to 2.
        BuffType buff_type = (BuffType)System.Enum.Parse(typeof(BuffType), towerbuff.Name.Split('_')[1]);

        //生成BUFF特效
        GenericityPool<Effect>.GetGameObject("Effect/Buff", "TowerBuff_Create", towerPoint[towerbuff.Pos].position, Quaternion.identity)
                              .Play(null,0.5f);

        //生成BUFF模板
        Buff temp = GenericityPool<Buff>.GetGameObject("Effect/Buff", "Tower_BuffIcon_" + buff_type + "_" + towerbuff.Level, towerPoint[towerbuff.Pos].position, Quaternion.identity);
        temp.Init(transform, buff_type, towerbuff);

        SoundManager.instance.Play("buff_gen_" + buff_type);

        //如果当前位置已有BUFF，删除Buff
        if (towerBuffDict[towerbuff.Pos] != null)
        {
            // The new icon is spawned before the slot's old buff is removed by its id.
            TowerManager.Instance.DeleteTowerBuff(towerBuffDict[towerbuff.Pos].id);
        }
        towerBuffDict[towerbuff.Pos] = temp;


        return temp;
    }

    /// <summary>
    /// 根据数据生成BUFF
    /// </summary>
    public Buff GenerateBuffIcon(int id, int posIndex, int level, BuffType type)
    {
        //生成BUFF特效
        GenericityPool<Effect>.GetGameObject("Effect/Buff", "TowerBuff_Create", towerPoint[posIndex].position, Quaternion.identity)
                              .Play(null,0.5f);
        //生成BUFF模板
        Buff temp = GenericityPool<Buff>.GetGameObject("Effect/Buff", "Tower_BuffIcon_" + type + "_" + level, towerPoint[posIndex].position, Quaternion.identity);
        temp.Init(transform, type, level, id);

        SoundManager.instance.Play("buff_gen_" + type);

        //如果当前位置已有BUFF，删除Buff
        if (towerBuffDict[posIndex] != null)
        {
            TowerManager.Instance.DeleteTowerBuff(towerBuffDict[posIndex].id);
        }

        towerBuffDict[posIndex] = temp;

        return temp;
    }

    /// <summary>
    /// 将塔楼上的BUFF加入到子弹的脚本中
    /// </summary>
    /// <param name="sb"></param>
    public void AddBuffAndDestroy(ShootBehaviour sb,float lifeTime=0)
    {
        foreach (KeyValuePair<int, Buff> kv in towerBuffDict)
        {
            if (kv.Value == null)
                continue;
            // Each coroutine runs on sb, with 0.2 and lifeTime passed to GenerateBuffEffect.
            sb.StartCoroutine(kv.Value.GenerateBuffEffect(sb, 0.2f, lifeTime));
        }
    }

    /// <summary>
    /// ---------切换场景时用-------
    /// </summary>
    public void Clear()
    {
        // Slots are keys 0 to Count-1, matching the indices set up in Start.
        for (int i = 0; i < towerBuffDict.Count; i++)
        {
            if (towerBuffDict[i] != null)
            {
                TowerManager.Instance.DeleteTowerBuff(towerBuffDict[i].id);
                towerBuffDict[i] = null;
            }
        }
    }
}
