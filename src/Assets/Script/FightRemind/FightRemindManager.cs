/*
 * Keeps a slot table for each side for fight reminder items. CreateFightRemind takes a pooled item
 * and places it under that side's anchor from CoinPanelController. It hands the item the lowest
 * free slot index and marks that slot used. Remove frees the slot stored in the item's Index and
 * returns the item to GenericityPool. Clear drops both tables and empties the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightRemindManager
{
    private static FightRemindManager instance;
    private static readonly object obj = new object();

    /// <summary>
    /// Each entry is true while a reminder occupies that slot; false entries are gaps left by
    /// Remove and are filled first.
    /// </summary>
    private List<bool> leftFightRemindList;
    private List<bool> rightFightRemindList;

    private FightRemindManager()
    {
        leftFightRemindList = new List<bool>();
        rightFightRemindList = new List<bool>();
    }

    public static FightRemindManager Instance
    {
        get
        {
            if (instance == null)
            {
                lock (obj)
                {
                    if (instance == null)
                    {
                        instance = new FightRemindManager();
                    }
                }
            }
            return instance;
        }
    }

    public void CreateFightRemind(Define.Bones bones, bool isleft)
    {
        Transform parentsNode = isleft ? CoinPanelController.Instance.leftFightRemindPos : CoinPanelController.Instance.rightFightRemindPos;
        FightRemindItem fightRemindItem = GenericityPool<FightRemindItem>.GetGameObject("UIPanel/UIItem", "FightRemindItem", parentsNode.position, Quaternion.identity);

        int index = -1;
        List<bool> list = isleft ? leftFightRemindList : rightFightRemindList;
        for (int i = 0; i < list.Count; i++)
        {
            if (false == list[i])
            {
                index = i;
                break;
            }
        }
        // With no free slot the next index is the list length, e.g. [true,false,true] gives 1, but
        // [true,true] gives 2, which the branch below appends.
        index = index == -1 ? list.Count : index;

        fightRemindItem.Show(bones, index, parentsNode, isleft);
        
        if (list.Count > index)
        {
            list[index] = true;
        }
        else
        {
            list.Add(true);
        }
    }

    public void Remove(FightRemindItem fri, bool isleft)
    {
        List<bool> list = isleft ? leftFightRemindList : rightFightRemindList;
        // An index past the table's end is only logged; the item is neither freed nor returned to
        // the pool.
        if (list.Count <= fri.Index)
        {
            Debug.LogError("数组长度" + list.Count + "小于" + fri.Index);
            return;
        }
        list[fri.Index] = false;
        GenericityPool<FightRemindItem>.SaveGameObject(fri);
    }

    public void Clear()
    {
        leftFightRemindList = new List<bool>();
        rightFightRemindList = new List<bool>();
        GenericityPool<FightRemindItem>.Clear();
    }
}
