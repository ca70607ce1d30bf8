/*
 * Builds and updates two rows of energy icons, one per side, and plays a pooled effect for each
 * icon that turns on or off. CreateTalouEnergy fills leftList or rightList and sets the lit count
 * leftNum or rightNum to num. ChangeEnergy compares that count with the new value and calls
 * CloseEnergy to switch icons off from the top down, or OpenEnergy to switch them on from the
 * count upward. Both store the new value as the lit count, so later calls work from it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 能源管理器
/// </summary>
public class TalouEnergyManager : Singleton<TalouEnergyManager>
{
    /// <summary>
    /// 能源列表
    /// </summary>
    public List<TalouEnergy> leftList = new List<TalouEnergy>();
    public List<TalouEnergy> rightList = new List<TalouEnergy>();
    private int leftNum;
    private int rightNum;

    /// <summary>
    /// Replaces the side's list without destroying icons made earlier; icons are placed spacing
    /// apart along x from tran and parented to it.
    /// </summary>
    public void CreateTalouEnergy(Transform tran, int num, float spacing, bool left)
    {

        if (left)
        {
            leftNum = num;
            leftList = new List<TalouEnergy>();
        }
        else
        {
            rightNum = num;
            rightList = new List<TalouEnergy>();
        }

        for (float i = 0; i < num; i++)
        {
            TalouEnergy temp = Object.Instantiate<TalouEnergy>(Resources.Load<TalouEnergy>("Effect/UI_eff/TalouEnergy"), new Vector3(tran.position.x + spacing * i, tran.position.y, tran.position.z), Quaternion.identity);

            temp.transform.SetParent(tran);
            temp.transform.localScale = Vector3.one;
            if (left)
            {
                leftList.Add(temp);

            }
            else
            {
                rightList.Add(temp);
            }
        }
        //设置左边的能源条镜像翻转
        if (left)
        {
            // Negating x mirrors the left row; y and z are forced to 1, and a second call on the
            // same transform flips it back.
            tran.localScale = new Vector3(-tran.localScale.x, 1, 1);
        }
    }

    /// <summary>
    /// 关闭能源
    /// </summary>
    /// <param name="left"></param>
    public void CloseEnergy(bool left, int currentEnergy)
    {
        if (left)
        {
            // With leftNum 5 and currentEnergy 3, indices 4 and 3 switch off and leftNum becomes
            // 3.
            for (int i = leftNum - 1; i >= currentEnergy; i--)
            {
                leftList[i].SetToggle(false);
                CreateCloseEnergyEffect(leftList[i].transform);
            }
            leftNum = currentEnergy;
        }
        else
        {
            for (int i = rightNum - 1; i >= currentEnergy; i--)
            {
                if (i < 0)
                {
                    break;
                }
                rightList[i].SetToggle(false);
                CreateCloseEnergyEffect(rightList[i].transform);
            }
            rightNum = currentEnergy;
        }
    }
    //关闭电池效果
    private void CreateCloseEnergyEffect(Transform position)
    {
        GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "TowerEnergy_lose_eff", position.position, Quaternion.identity).Play(null,1);
    }
    //接受电池效果
    private void CreateReceiveEnergyEffect(Transform position)
    {
        GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "TowerEnergy_receive_eff", position.position, Quaternion.identity).Play(null,1);
    }


    public void OpenEnergy(bool left, int currentEnergy)
    {

        if (left)
        {
            // Going from 3 up to 6 switches on indices 3, 4 and 5; currentEnergy must not exceed
            // the list length.
            for (int i = leftNum; i < currentEnergy; i++)
            {
                leftList[i].SetToggle(true);
                CreateReceiveEnergyEffect(leftList[i].transform);
            }
            leftNum = currentEnergy;
        }
        else
        {
            for (int i = rightNum; i < currentEnergy; i++)
            {
                rightList[i].SetToggle(true);
                CreateReceiveEnergyEffect(rightList[i].transform);
            }
            rightNum = currentEnergy;
        }
    }

    public void ChangeEnergy(bool isleft, int currentEnergy)
    {

        if (isleft)
        {
            // Nothing happens before the side's icons have been created.
            if (leftList.Count <= 0)
            {
                return;
            }
            int tempNum = leftNum - currentEnergy;
            // Equal counts go to OpenEnergy, whose loop then does nothing.
            if (tempNum > 0)
            {
                CloseEnergy(isleft, currentEnergy);
            }
            else
            {
                OpenEnergy(isleft, currentEnergy);
            }
        }
        else
        {
            if (rightList.Count <= 0)
            {
                return;
            }
            int tempNum = rightNum - currentEnergy;
            if (tempNum > 0)
            {
                CloseEnergy(isleft, currentEnergy);
            }
            else
            {
                OpenEnergy(isleft, currentEnergy);
            }
        }
    }
    //清除电量集合列表，切换场景时用
    public void Clear()
    {
        // Only empties the lists; icons stay in the scene and the lit counts keep their values.
        leftList.Clear();
        rightList.Clear();
    }

    public void ClearTalouEnergy(bool isleft)
    {
        // Destroys exactly the first ten icons of the chosen side, so that list must hold at least
        // ten.
        for (int i = 0; i < 10; i++)
        {
            if (isleft)
            {
                Object.Destroy(leftList[i].gameObject);
            }
            else
            {
                Object.Destroy(rightList[i].gameObject);
            }
        }
        if (isleft)
        {
            leftList.Clear();
        }
        else
        {
            rightList.Clear();
        }
    }
}
