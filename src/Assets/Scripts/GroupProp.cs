/*
 * Moves a vertical list of props up and down by changing this object's local y. `MagPos` snaps the
 * y to the nearest multiple of `Dis`. `SlidePos` animates toward a chosen item over
 * `SlideTimeLimit`. `ConnectProp` links the items into a ring of up and down neighbours. `SetInit`
 * starts the list on the item named "Default".
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupProp : MonoBehaviour {
    public float Dis = 2, MagSpeed = 0.07f;
    [HideInInspector]
    public bool isIn;
    public Transform SlideTR;
    public float SlideTime;
    public float SlideStart;
    public float SlideTimeLimit = 0.25f;
    public bool isMag=false;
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
    public void MagPos()
    {
        if (isMag)
        {
            // `%` keeps the sign of `MagY`, so the remainder r lies between -`Dis` and `Dis`. When
            // |r| is below `MagSpeed`·0.1 (0.007 with the defaults), it counts as snapped.
            if (MagY % Dis >= MagSpeed * 0.1 || MagY % Dis < -MagSpeed * 0.1)
            {
                // If r is in [-Dis/2, Dis/2), y moves back toward the lower multiple, otherwise on
                // to the next one. The step is `MagSpeed`·(|r|+0.05). With Dis 2: y 0.5 moves down
                // 0.0385, and y 1.5 moves up 0.1085 toward 2.
                if (MagY % Dis < Dis / 2 && MagY % Dis >= -Dis / 2)
                    transform.localPosition -= new Vector3(0, MagSpeed * (Mathf.Abs(MagY % Dis) + 0.05f)) * ((MagY % Dis > 0) ? 1 : (-1));
                else
                    transform.localPosition += new Vector3(0, MagSpeed * (Mathf.Abs(MagY % Dis) + 0.05f)) * ((MagY % Dis > 0) ? 1 : (-1));
            }

        }
    }
    /// <summary>
    /// Interpolates linearly from `SlideStart` to the negative of the target's local y, adding
    /// `fixedDeltaTime` per call. When the elapsed time passes `SlideTimeLimit`, the target is
    /// cleared and the timer resets.
    /// </summary>
    public void SlidePos()
    {
        if (SlideTR != null)
        {
            SlideTime += Time.fixedDeltaTime;
            MagY = SlideStart + (-SlideTR.localPosition.y - SlideStart) * SlideTime / SlideTimeLimit;
            if (SlideTime > SlideTimeLimit)
            {
                SlideTR = null;
                SlideTime = 0;
            }
        }
    }

    public void ResetTransForm(Transform tr)
    {
        tr.transform.localPosition = Vector3.zero;
        tr.transform.localRotation = Quaternion.identity;
        tr.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Wraps around at both ends: the last item's `DownTar` is the first item, and the first item's
    /// `UpTar` is the last. A single item points to itself both ways. `SetPos` is called for every
    /// item except index 0.
    /// </summary>
    public void ConnectProp<T>(List<Define.Prop> List) where T : SelectProp
    {
        for (int i = 0; i < List.Count; i++)
        {
            List[i].Obj.GetComponent<T>().DownTar = List[(i == List.Count - 1) ? (0) : (i + 1)].Obj;
            List[i].Obj.GetComponent<T>().UpTar = List[(i == 0) ? (List.Count - 1) : (i - 1)].Obj;
            if (i != 0)
                List[i].Obj.GetComponent<T>().SetPos();
        }
    }
    /// <summary>
    /// Sets y to the negative of the "Default" item's local y, which brings that item to this
    /// object's origin. If several items are named "Default", the last one wins. If none is, y is
    /// unchanged.
    /// </summary>
    public void SetInit(List<Define.Prop> List)
    {
        for (int i = 0; i < List.Count; i++)
        {
            if (List[i].Name == "Default")
            {
                MagY = -List[i].Obj.transform.localPosition.y;
            }
        }
    }
}
