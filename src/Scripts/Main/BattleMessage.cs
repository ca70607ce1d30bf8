/*
 * Animates a floating battle text above a target object. Start fills three keyframe tables
 * (position offset, uniform scale and z rotation), all spanning 0.72 seconds. startanimate
 * attaches the target and zeroes the timer. Each FixedUpdate then advances the timer, re-anchors
 * 1.5 units above the target's current position, and applies linear interpolation from the tables.
 * When the timer reaches animatetime the object shrinks to zero and destroys itself, and a
 * negative timer keeps it idle until startanimate is called.
 */
using UnityEngine;
using Define;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 战斗中漂浮信息
/// </summary>
public class BattleMessage : MonoBehaviour
{

    /// <summary>
    /// World anchor, recomputed every tick from the target so the text follows a moving target.
    /// </summary>
    public Vector3 originalvec;
    /// <summary>
    /// Elapsed seconds of the animation; -1 means not started or finished, and FixedUpdate does
    /// nothing then.
    /// </summary>
    public float timeforshow = -1;
    /// <summary>
    /// Lifetime in seconds; it equals the last key time of all three tables (360/500 = 0.72).
    /// </summary>
    public float animatetime = 0.72f;
    bool ifbegin;
    public Text content;

    private GameObject followertar;


    /// <summary>
    /// Each time list pairs index for index with its param list, and times must ascend so the
    /// segment search matches at most one segment.
    /// </summary>
    private List<float> positiontimelist;
    private List<Vector3> positionparamlist;
    private List<float> scaletimelist;
    private List<float> scaleparamlist;
    private List<float> rotationtimelist;
    private List<float> rotationparamlist;

    void Start()
    {
        ifbegin = false;

        // Taken from this object itself, while setcontent writes through GetComponentInChildren.
        content = transform.GetComponent<Text>();

        //设置一系列参数
        positiontimelist = new List<float>();
        positiontimelist.Add(0);
        positiontimelist.Add(15f / 500);
        positiontimelist.Add(50f / 500);
        positiontimelist.Add(180f / 500);
        positiontimelist.Add(270f / 500);
        positiontimelist.Add(315f / 500);
        positiontimelist.Add(360f / 500);
        positionparamlist = new List<Vector3>();
        positionparamlist.Add(new Vector3(0, 0, 0));
        positionparamlist.Add(new Vector3(0, 0.01f, 0));
        positionparamlist.Add(new Vector3(0, 0.6f, 0));
        positionparamlist.Add(new Vector3(0, 0.6f, 0));
        positionparamlist.Add(new Vector3(0, 1.2f, 0));
        positionparamlist.Add(new Vector3(0, 1.6f, 0));
        positionparamlist.Add(new Vector3(0, 2, 0));

        scaletimelist = new List<float>();
        scaletimelist.Add(0);
        scaletimelist.Add(0.06f);
        scaletimelist.Add(0.12f);
        scaletimelist.Add(0.15f);
        scaletimelist.Add(0.54f);
        scaletimelist.Add(0.63f);
        scaletimelist.Add(0.72f);
        scaleparamlist = new List<float>();
        scaleparamlist.Add(0);
        scaleparamlist.Add(1.0666667f);
        scaleparamlist.Add(0.8666667f);
        scaleparamlist.Add(1);
        scaleparamlist.Add(0.96666664f);
        scaleparamlist.Add(0.18f);
        scaleparamlist.Add(0);

        rotationtimelist = new List<float>();
        rotationtimelist.Add(0);
        rotationtimelist.Add(0.06f);
        rotationtimelist.Add(0.15f);
        rotationtimelist.Add(0.18f);
        rotationtimelist.Add(0.24f);
        rotationtimelist.Add(0.27f);
        rotationtimelist.Add(0.36f);
        rotationtimelist.Add(0.54f);
        rotationtimelist.Add(0.63f);
        rotationtimelist.Add(0.72f);

        rotationparamlist = new List<float>();
        rotationparamlist.Add(0);
        rotationparamlist.Add(-4.5f);
        rotationparamlist.Add(3.2f);
        rotationparamlist.Add(-2.5f);
        rotationparamlist.Add(1.9f);
        rotationparamlist.Add(-3.6f);
        rotationparamlist.Add(0);
        rotationparamlist.Add(0);
        rotationparamlist.Add(3);
        rotationparamlist.Add(0);
    }


    /// <summary>
    /// 开始播放漂浮动画
    /// </summary>
    public void startanimate(GameObject go)
    {
        // FixedUpdate reads this target's transform every tick, so it must stay alive for the
        // whole animation.
        followertar = go;
        ifbegin = true;
        timeforshow = 0;
    }


    /// <summary>
    /// 设置漂浮信息
    /// </summary>
    public void setcontent(string message)
    {
        transform.GetComponentInChildren<Text>().text = message;

    }

    public void endanimate()
    {
    }

    void FixedUpdate()
    {
        if (timeforshow >= 0 && timeforshow < animatetime)
        {
            // The timer is advanced before sampling, so the last sample can fall past 0.72; no
            // segment then matches and the previous pose is kept for that tick.
            timeforshow += Time.deltaTime;

            originalvec = followertar.transform.position + new Vector3(0, 1.5f, 0);
            showbattlemessage();
        }
        else if (timeforshow >= animatetime)
        {
            // Zero scale hides the text in the same tick that the object is queued for
            // destruction.
            transform.localScale = Vector3.zero;
            timeforshow = -1;
            Destroy(gameObject);
        }
        else if (timeforshow < 0)
        {
            return;
        }

    }

    /// <summary>
    /// 演绎动画（使角色产生缩行）
    /// </summary>
    private void showbattlemessage()
    {
        // Segments are half-open [t_i, t_i+1), so exactly one matches for any t in [0, 0.72).
        for (int i = 0; i < positiontimelist.Count - 1; i++)
        {
            if (timeforshow >= positiontimelist[i] && timeforshow < positiontimelist[i + 1])
            {
                // Linear blend inside segment i. At t = 0.2 the segment [0.1, 0.36) runs from y
                // 0.6 to 0.6, so the text sits 0.6 + 1.5 = 2.1 above the target.
                transform.position = originalvec + (positionparamlist[i] + (positionparamlist[i + 1] - positionparamlist[i]) * (timeforshow - positiontimelist[i]) / (positiontimelist[i + 1] - positiontimelist[i]));
            }
        }
        for (int i = 0; i < scaletimelist.Count - 1; i++)
        {
            if (timeforshow >= scaletimelist[i] && timeforshow < scaletimelist[i + 1])
            {
                // At t = 0.3 the segment [0.15, 0.54) goes from 1 to 0.9667; the fraction is
                // 0.15/0.39 ≈ 0.385, giving a scale of about 0.987.
                transform.localScale = Vector3.one * scaleparamlist[i] + Vector3.one * (scaleparamlist[i + 1] - scaleparamlist[i]) * (timeforshow - scaletimelist[i]) / (scaletimelist[i + 1] - scaletimelist[i]);
            }
        }
        for (int i = 0; i < rotationtimelist.Count - 1; i++)
        {
            if (timeforshow >= rotationtimelist[i] && timeforshow < rotationtimelist[i + 1])
            {
                // Only z is set, which makes a wobble. At t = 0.03 the angle is halfway from 0 to
                // -4.5, that is -2.25 degrees.
                transform.localEulerAngles = (new Vector3(0, 0, 1)) * (rotationparamlist[i] + (rotationparamlist[i + 1] - rotationparamlist[i]) * (timeforshow - rotationtimelist[i]) / (rotationtimelist[i + 1] - rotationtimelist[i]));
            }
        }
    }

}
