/*
 * Moves a horizontal row of props by shifting the group's local x. Each fixed step first snaps
 * toward a multiple of Dis, then runs any timed slide to a target prop. ConnectProp links the
 * props in List into a ring. SetInit centres the prop whose name matches Init.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupProp_E : MonoBehaviour {
    public float MagX
    {
        get
        {
            return transform.localPosition.x;
        }
        set{
            transform.localPosition = new Vector3(value, transform.localPosition.y, transform.localPosition.z);
        }
    }

    public float MagSpeed = 0.07f;
    public float Dis;
    public bool isMag = true;
    public SelectRole_E Role;
    public List<Define.Prop> List = new List<Define.Prop>();
    public RoleGroup_E Rolegroup;
    public Transform SlideTR;
    public float SlideTime;
    public float SlideTimeLimit = 0.25f;
    public float SlideStart;
    public string Init;

    public virtual void FixedUpdate(){
        MagPos();
        SlidePos();
    }

    public void SlidePos()
    {
        if (SlideTR != null)
        {
            SlideTime += Time.fixedDeltaTime;
            // Moves linearly from SlideStart to the negative of the target's local x, so that prop
            // ends at the group origin. With SlideStart 0 and a target x of 2, MagX is -0.8 after
            // 0.1 s of 0.25 s.
            MagX = SlideStart + (-SlideTR.localPosition.x - SlideStart) * SlideTime / SlideTimeLimit;
            if (SlideTime > SlideTimeLimit)
            {
                SlideTR = null;
                SlideTime = 0;
            }
        }
    }

    public virtual float UpLine
    {
        get
        {
            // Half the row's width plus a margin: 4 props with a Dis of 1 give 2.1.
            return List.Count * Dis / 2 + 0.1f;
        }
    }

    public void ConnectProp<T>() where T : SelectProp_E
    {
        for (int i = 0; i < List.Count; i++)
        {
            // The ends wrap around. With 3 props, prop 0 has DownTar 1 and UpTar 2.
            List[i].Obj.GetComponent<T>().DownTar = List[i == List.Count - 1 ? 0 : i + 1].Obj;
            List[i].Obj.GetComponent<T>().UpTar = List[i == 0 ? List.Count - 1 : i - 1].Obj;

            if (i != 0)
            {
                List[i].Obj.GetComponent<T>().SetPos();
            }
        }
    }

    public void MagPos()
    {
        if (isMag)
        {
            // A remainder within ±MagSpeed·0.1 counts as aligned and leaves the group still.
            if (MagX % Dis >= MagSpeed * 0.1 || MagX % Dis < -MagSpeed * 0.1)
            {
                // The remainder keeps MagX's sign. With Dis 1 and MagSpeed 0.07, MagX 0.3 moves
                // back by 0.0245, while 0.7 moves forward by 0.0525 toward 1.
                if (MagX % Dis < (Dis / 2) && MagX % Dis >= -(Dis / 2))
                {
                    transform.localPosition -= new Vector3(MagSpeed * (System.Math.Abs(MagX % Dis) + 0.05f), 0, 0) * (MagX % Dis > 0 ? 1 : -1);
                }
                else
                {
                    transform.localPosition += new Vector3(MagSpeed * (System.Math.Abs(MagX % Dis) + 0.05f), 0, 0) * (MagX % Dis > 0 ? 1 : -1);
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

    public virtual void SetStart()
    {
    }

    public void SetInit()
    {
        for (int i = 0; i < List.Count; ++i)
        {
            if(List[i].Name == Init)
            {
                // If several props share the name, the last one wins.
                MagX = -List[i].Obj.transform.localPosition.x;
            }
        }
    }
}
