/*
 * Moves a group of props along its local X axis. When isMag is set, each physics step eases the
 * group toward the nearest multiple of Dis. When SlideTR is set, it runs a timed linear slide that
 * centres that node. ConnectProp links SList's entries into a ring of up/down neighbours, and
 * SetInit jumps straight to the entry named by Init.
 */
using System.Collections.Generic;
using UnityEngine;

public class Group_S : MonoBehaviour {

    public bool isMag;

    public float Dis;

    public SelectRole_S Role;

    public GroupRole_S Rolegroup;

    public Transform SlideTR;//自动滑动的节点

    public float SlideTime;//滑动的时间

    public float SlideStart;//滑动的起始

    public int Price;

    public string Intro;

    public string Init;

    public float MagSpeed = 0.07f;

    public List<Define.Prop> SList = new List<Define.Prop>();

    public float SlideTimeLimit = 0.25f;

    public float UpLine_;

    /// <summary>
    /// MagPosX runs before SlidePos, so while a slide is active its direct assignment to MagX
    /// overrides the snap step.
    /// </summary>
    public virtual void FixedUpdate()
    {
        MagPosX();
        SlidePos();
    }
    /// <summary>
    /// Computed lazily and cached only while the field is 0. For example, 4 items with Dis 2 give
    /// 4*2/2+0.1 = 4.1; an empty list gives 0.1.
    /// </summary>
    public virtual float UpLine
    {
        get
        {
            if (UpLine_ == 0)
            {
                UpLine_ = SList.Count * Dis / 2f + 0.1f;
            }
            return UpLine_;
        }
    }
    public float MagX
    {
        get
        {
            return transform.localPosition.x;
        }
        set
        {
            transform.localPosition = new Vector3(value, transform.localPosition.y, transform.localPosition.z);
        }
    }
    public float MagY
    {
        get
        {
            return transform.localPosition.y;
        }
        set
        {
            transform.localPosition = new Vector3(transform.localPosition.x, value, transform.localPosition.z);
        }
    }
    /// <summary>
    /// Neighbour indices wrap on SList.Count, so entry SList.Count-1 points down to 0 and entry 0
    /// points up to SList.Count-1. SetPos is not called on the first entry.
    /// </summary>
    public void ConnectProp<T>(List<Define.Prop> Listx) where T:Select_S
    {
        for (int i = 0; i < Listx.Count; i++)
        {
            Listx[i].Obj.GetComponent<T>().DownTar = Listx[i == SList.Count - 1 ? 0 : i + 1].Obj;
            Listx[i].Obj.GetComponent<T>().UpTar = Listx[i == 0 ? SList.Count - 1 : i - 1].Obj;
            if (i != 0)
            {
                Listx[i].Obj.GetComponent<T>().SetPos();
            }
        }
    }
    public void MagPosX()
    {
        if (isMag)
        {

            // Moves only while the remainder is at least MagSpeed*0.1 away from zero. The C# %
            // operator keeps the sign of MagX.
            if (MagX % Dis >= MagSpeed * 0.1 || MagX % Dis < -MagSpeed * 0.1)
            {
                // The remainder decides the direction: within half a step it moves back toward the
                // lower multiple, otherwise on toward the next. With Dis 2 and MagSpeed 0.07, X
                // 0.5 steps by 0.07*0.55 = 0.0385 down toward 0, while X 1.5 steps by 0.07*1.55 =
                // 0.1085 up toward 2. The +0.05 keeps the step from shrinking to nothing near the
                // target.
                if (MagX % Dis < Dis / 2 && MagX % Dis >= -Dis / 2)
                {
                    transform.localPosition -= new Vector3(MagSpeed * (Mathf.Abs(MagX % Dis) + 0.05f), 0, 0) * (MagX % Dis > 0 ? 1 : -1);
                }
                else
                {
                    transform.localPosition += new Vector3(MagSpeed * (Mathf.Abs(MagX % Dis) + 0.05f), 0, 0) * (MagX % Dis > 0 ? 1 : -1);
                }
            }
        }
    }
    public void MagPosY()
    {
        if (isMag)
        {

            if (MagY % Dis >= MagSpeed * 0.1 || MagY % Dis < -MagSpeed * 0.1)
            {
                if (MagY % Dis < Dis / 2 && MagY % Dis >= -Dis / 2)
                {
                    transform.localPosition -= new Vector3(0, MagSpeed * (Mathf.Abs(MagY % Dis) + 0.05f), 0) * (MagY % Dis > 0 ? 1 : -1);
                }
                else
                {
                    transform.localPosition += new Vector3(0, MagSpeed * (Mathf.Abs(MagY % Dis) + 0.05f), 0) * (MagY % Dis > 0 ? 1 : -1);
                }
            }
        }
    }
    public void ResetTransForm(Transform tr)
    {
        tr.transform.localPosition = Vector3.zero;
        tr.transform.localRotation = Quaternion.identity;
        tr.transform.localScale = Vector3.one;
    }
    public virtual void SetStart(string RoleName)
    {

    }
    /// <summary>
    /// Interpolates linearly from SlideStart to the negated X of SlideTR over SlideTimeLimit
    /// seconds. With start 0, target x 4 and limit 0.25, at 0.125 s MagX is -2. Once the time
    /// passes the limit, the slide ends and the timer resets.
    /// </summary>
    public virtual void SlidePos()
    {
        if (SlideTR != null)
        {
            SlideTime += Time.fixedDeltaTime;
            MagX = SlideStart + (-SlideTR.localPosition.x - SlideStart) * SlideTime / SlideTimeLimit;
            if (SlideTime > SlideTimeLimit)
            {
                SlideTR = null;
                SlideTime = 0;
            }
        }
    }
    /// <summary>
    /// Negating the child's X brings the named entry to the group origin. If several entries match,
    /// the last one wins; if none matches, the position is unchanged.
    /// </summary>
    public void SetInit()
    {
        for (int i = 0; i < SList.Count; i++)
        {
            if (SList[i].Name == Init)
            {
                MagX = -SList[i].Obj.transform.localPosition.x;
            }
        }
    }
}
