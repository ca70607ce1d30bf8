/*
 * Tracks which of the three HeadIcon_ entries is the current hero for one side. CurrentDid marks
 * it dead, hides its current marker and asks PC to swap heroes. SetCurrent and ReLifeAll pick the
 * new current icon and show its marker.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class SwitchBtn_ : MonoBehaviour
{
    public bool isLeft;
    public List<Sprite> HeadImgList;
    public List<HeadIcon_> IconList;
    public HeadIcon_ Current;
    public PlayerController PC;
    public bool isPVP;

    // Use this for initialization
    void Start()
    {
        Current = IconList[0];
        // A negative x scale mirrors the whole panel for the right side.
        transform.localScale = new Vector3((isLeft) ? 1 : -1, 1, 1);
    }



    //当前英雄死亡
    public void CurrentDid()
    {
        Current.isDead = true;
        Current.DeadP.SetActive(true);
        int Next_ = Next(int.Parse( Current.gameObject.name)-1);

        Current.CurrentP.SetActive(false);
        PC.ExChangeHeroByDie();
    }

    public void SetCurrent(int index)
    {
        Current = IconList[index];
        Current.CurrentP.SetActive(true);
    }


    public int Next(int i)
    {
        if (i == 2)
            return 0;
        else
            return i + 1;
    }
    

    public void ReLifeAll()
    {
        // Assumes IconList holds at least three entries; index 0 becomes current again.
        for (int i = 0; i < 3; i++)
        {
            IconList[i].ReLife();
        }
        Current = IconList[0];
        Current.CurrentP.SetActive(true);
    }
}
