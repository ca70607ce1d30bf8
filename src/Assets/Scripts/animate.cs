/*
 * Runs a simple transform animation on this object, counted down in FixedUpdate: a scale pulse, an
 * upward jump, a sideways shake, or a show-then-hide. startanimate fills paramstime from its
 * arguments or from the Inspector fields, sets kind and sets begin. Each step then lowers
 * timeforshow and calls the method for the current kind. That method picks a phase by comparing
 * timeforshow with limits built from paramstime: [0] is the total, [3] an opening still phase, [1]
 * phase 1, [2] phase 2, and the rest is idle. When the timer drops below zero one cycle is used up
 * and the timer restarts; after the last cycle the position is restored and the animation stops.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum animatekind
{
    empty,
    scale,
    jump,
    shake,
    showandhide
}
public class animate : MonoBehaviour
{
    public animatekind kind;//动画种类
    public int times;//次数
    /// <summary>
    /// Cycle count at the start; used to scale the pulse size and to refill times after the
    /// animation finishes.
    /// </summary>
    int alltimes;
    public float param;//参数
    public float timeforshow;//时间
    public float animatetimeall;//动画播放时间
    public float step1;//过程1动画播放时间
    public float step2;//过程2动画播放时间
    public float beforemove;//之前静止时间
    public float peacetime;//平静时间
    public List<float> paramstime;//时间参数集
    public bool begin;//动画开始声明
    /// <summary>
    /// Local position captured in Start; shake moves around it, and it is restored after the last
    /// cycle.
    /// </summary>
    Vector3 originalvec;//记录原值
  
    void Start()
    {
        originalvec = transform.localPosition;//初始坐标
    }
    void FixedUpdate()
    { 
        if (begin)
        {
           
            if (kind != animatekind.empty)
            {
                // A zero param or a zero timer logs an error every step and leaves begin set.
                if (param == 0 || timeforshow == 0)
                {
                    Debug.LogError("参数错误");
                    return;
                }
                // Inside FixedUpdate, Time.deltaTime returns the fixed step.
                timeforshow -= Time.deltaTime;//减去一帧时间
                // For example total 1, [3] 0.1, [1] 0.3, [2] 0.3 gives a still phase (0.9, 1],
                // phase 1 (0.6, 0.9], phase 2 (0.3, 0.6] and idle [0, 0.3].
                if(timeforshow>0&& timeforshow<=paramstime[0]&&times>0)
                {
                   
                    switch (kind)
                    {
                        case animatekind.empty: Debug.LogError("动画总时长参数错误"); break;
                        case animatekind.scale: scaling(); break;
                        case animatekind.jump:Debug.Log("跳跃"); jump(); break;
                        case animatekind.shake:Debug.Log("震动"); shake(); break;
                        case animatekind.showandhide: showandhide(); break;
                    }               
                }
                else if(timeforshow<0)
                {
                    // One cycle is used up each time the timer passes below zero.
                    times--;
                    if(times>0)
                    {
                        timeforshow = paramstime[0];
                    }
                    else if( times<=0)
                    {
                        // Only the position is restored; scale and rotation keep their last
                        // values.
                        transform.localPosition = originalvec;
                        kind = animatekind.empty;
                        begin = false;
                        // Refilling times matters because an Inspector-driven call to startanimate
                        // reuses the current times.
                        times = alltimes;
                        return;
                    }
                }
            }
            else
            {
                
                return;
            }
          
                   
        }
    }
    /// <summary>
    /// 外部引用
    /// </summary>
    /// <param name="send">动画类型：empty 未选类型；scale  放大；jump 跳动；shake 抖动；showandhide 显示再隐藏</param>
    /// <param name="timesend">动画循环次数</param>
    /// <param name="paramsend">每个动画单独的参数</param>
    /// <param name="time">动画各阶段的播放时间，第一个为总时间，第二个是大小变化与rbmessage显示开始，第三个是结束，4,5,6分别为开始帧，过程1，过程2的相应时间。不赋值则用Inspector面板的设置</param>
    public void startanimate(animatekind send,int timesend,float  paramsend,params float[] time)
    {
        Debug.Log("startanimate");
        // The list is sized to at least 5 so indices 0–4 exist; for example three values give [t0,
        // t1, t2, 0, 0].
        paramstime = new List<float>();
        for (int i = 0; i < Mathf.Max(5, time.Length); i++)
        {
            paramstime.Add(0);
        }
        if (time.Length >= 3)
        {
            // The total must cover [1] + [2]; the opening still time [3] is not part of this
            // check.
            if (time[0] < time[1] + time[2])
            {
                Debug.LogError("参数错误，总时长小于两阶段的和");
                return;
            }
            timeforshow = time[0];
            Debug.Log("timeforshow" + timeforshow);
            for (int i = 0; i < time.Length; i++)
            {
                paramstime[i] = time[i];
            }
            times = timesend;
            alltimes = times;
            Debug.Log(times);
            param = paramsend;
        }
        else
        {
            // With fewer than three timings, the Inspector fields are used and timesend and
            // paramsend are ignored.
            timeforshow = animatetimeall;
            alltimes = times;
            paramstime[0] = animatetimeall;
            paramstime[1] = step1;
            paramstime[2] = step2;
            paramstime[3] = beforemove;
            paramstime[4] = peacetime;

        }
        Debug.Log(times+" "+alltimes+paramsend+send.ToString());
        kind = send;
        begin = true;
    }
    void scaling()
    {
        // num1 rises from 0 to 1 along a quarter sine across phase 1; num2 falls from 1 to 0
        // across phase 2. Each is only used in its own phase.
        float num1 = Mathf.Sin((Mathf.PI / 2) * (paramstime[0] - paramstime[3] - timeforshow) / paramstime[1]);//循环加速变化辅助值
        float num2 = Mathf.Sin((Mathf.PI / 2) * ((timeforshow - (paramstime[0] - paramstime[3] - paramstime[1] - paramstime[2])) / (paramstime[2])));//循环减速变化辅助值
        if (timeforshow>paramstime[0])
        {
            Debug.LogError("timeforshow参数错误");
        }
        else if (timeforshow > paramstime[0] - paramstime[3] && timeforshow <= paramstime[0])//开始静止
        {
            transform.localScale = Vector3.one;
        }
        else if (timeforshow <= paramstime[0] - paramstime[3] && timeforshow > paramstime[0] - paramstime[3] - paramstime[1])//过程1
        {
            // Peak scale is 1 + sqrt(times/alltimes)·(param−1); for example param 1.5 with 4
            // cycles peaks at 1.5 first and at 1.25 in the last cycle.
            transform.localScale = Vector3.one+ Mathf.Sqrt((float)times) / Mathf.Sqrt(alltimes) * Vector3.one * (param - 1) *num1;
        }
        else if (timeforshow <= paramstime[0] - paramstime[3] - paramstime[1] && timeforshow > paramstime[0] - paramstime[3] - paramstime[1] - paramstime[2])//过程2
        {
            transform.localScale = Vector3.one + Mathf.Sqrt((float)times) / Mathf.Sqrt(alltimes) * Vector3.one * (param - 1) * num2;
        }
        else if (timeforshow <= paramstime[0] - paramstime[3] - paramstime[1] - paramstime[2] && timeforshow >= 0)//变小完成平静时间
        {
            transform.localScale = Vector3.one;
        }
        else if (timeforshow<0)
        {
            Debug.LogError("animatetimeall的值应该是后四个参数的和");
        }
       
    }

    void jump()
    {
       
        // The offset is added to the current position every step, so the movement adds up frame by
        // frame instead of being set outright.
        Vector3 vec = transform.transform.localPosition;//现坐标            
        if (timeforshow > paramstime[0])
        {
            Debug.LogError("timeforshow参数错误");
        }
        else if (timeforshow > paramstime[0] - paramstime[3] && timeforshow <= paramstime[0])//静止时间
        {
            transform.localPosition = transform.localPosition;
        }
        else if (timeforshow <= paramstime[0] - paramstime[3] && timeforshow > paramstime[0] - paramstime[3] - paramstime[1])//滑动时间1
        {
           transform.localPosition = vec + new Vector3(0, 1, 0) * param * ((paramstime[0] - paramstime[3] - timeforshow)) / paramstime[1];// 创建目标vec
        }
        else if (timeforshow <= paramstime[0] - paramstime[3] - paramstime[1] && timeforshow > paramstime[0] - paramstime[3] - paramstime[1] - paramstime[2])//滑动时间2
        {
            // This factor runs from -1 to 0 across phase 2, so these steps push the object back
            // down.
            transform.localPosition = vec + new Vector3(0, 1, 0) * param * ((paramstime[0] - paramstime[3] - paramstime[1] - paramstime[2] - timeforshow) / paramstime[2]);// 创建目标vec           
            Debug.Log(transform.localPosition);
        }
        else if (timeforshow <= paramstime[0] - paramstime[3] - paramstime[1] - paramstime[2] && timeforshow >= 0)//小于滑动1，2则平静
        {
            transform.localPosition = transform.localPosition;
        }
        else if (timeforshow < 0)
        {
            vec = Vector3.zero;
            Debug.LogError("animatetimeall的值应该是后四个参数的和");
        }
    }
    void shake()
    {
        // Shake measures from the stored original position, so each cycle moves out by param and
        // back.
        Vector3 vec = originalvec;
        Debug.Log(vec);
        if (timeforshow > paramstime[0])
        {
            Debug.LogError("timeforshow参数错误");
        }
        else if (timeforshow > paramstime[0] - paramstime[3] && timeforshow <= paramstime[0])//静止时间
        {
            transform.localPosition = transform.localPosition;
        }
        else if (timeforshow <= paramstime[0] - paramstime[3] && timeforshow > paramstime[0] - paramstime[3] - paramstime[1])//滑动时间1
        {
            // Moves right from the original point up to +param by the end of phase 1.
            transform.localPosition = vec + new Vector3(1, 0, 0) * param * ((paramstime[0] - paramstime[3] - timeforshow)) / paramstime[1];// 创建目标vec
            Debug.Log(transform.localPosition);
        }
        else if (timeforshow <= paramstime[0] - paramstime[3] - paramstime[1] && timeforshow > paramstime[0] - paramstime[3] - paramstime[1] - paramstime[2])//滑动时间2
        {
            // The factor goes from -1 to 0, so the position slides back from +param to the
            // original point.
            transform.localPosition = vec - new Vector3(1, 0, 0) * param * ((paramstime[0] - paramstime[3] - paramstime[1] - paramstime[2] - timeforshow) / paramstime[2]);// 创建目标vec
        }
        else if (timeforshow <= paramstime[0] - paramstime[3] - paramstime[1] - paramstime[2] && timeforshow >= 0)//小于滑动1，2则维持在目标点
        {
            transform.localPosition = transform.localPosition;
        }
        else if (timeforshow < 0)
        {
            vec = Vector3.zero;
            Debug.LogError("animatetimeall的值应该是后四个参数的和");
        }
    }
    void showandhide()
    {
        Vector3 vec = transform.localPosition;//现坐标
        // The object is hidden first; any phase below that sets a scale overrides this.
        transform.localScale = Vector3.zero;     
        if (timeforshow > paramstime[0])
        {
            Debug.LogError("参数错误");
        }
        else if (timeforshow > paramstime[0]- paramstime[3] && timeforshow <= paramstime[0])
        {
            // In the opening phase the scale grows along a sine from 0 to 1 over [3], and the
            // position climbs in steps that add up.
            transform.localScale = Vector3.one* (Mathf.Sin((Mathf.PI / 2) * (paramstime[0] - timeforshow) / paramstime[3]));
            transform.localPosition = vec + new Vector3(0, 1, 0) * param * (timeforshow-(paramstime[0]-paramstime[3])) / paramstime[1];// 创建目标vec
        }
        else if (timeforshow <= paramstime[0] - paramstime[3] && timeforshow > paramstime[0] - paramstime[3] - paramstime[1])//10----11
        {
            transform.localScale = Vector3.one;
            // The tilt drops in a straight line from 30·[1] degrees to 0 over phase 1.
            transform.localEulerAngles = new Vector3(0, 0, 30) * (timeforshow - (paramstime[0] - paramstime[3] - paramstime[1]));
        }
        else if (timeforshow <= paramstime[0] - paramstime[3] - paramstime[1] && timeforshow > paramstime[0] - paramstime[3] - paramstime[1] - paramstime[2])//12----13
        {
            // Scale shrinks along a sine from 1 to 0 over phase 2 while the position climbs again.
            transform.localScale = Vector3.one* Mathf.Sin((Mathf.PI / 2) * ((timeforshow - (paramstime[0] - paramstime[3] - paramstime[1] - paramstime[2])) / (paramstime[2])));
            transform.localPosition = vec+new Vector3(0,1,0) * param* ((timeforshow - (paramstime[0] - paramstime[3] - paramstime[1] - paramstime[2])) / (paramstime[2]));
        }
        else if (timeforshow <= paramstime[0] - paramstime[3] - paramstime[1] - paramstime[2] && timeforshow >= 0)//不小于13
        {
            transform.localScale = Vector3.zero;
        }
        else if (timeforshow < 0)
        {
            vec = Vector3.zero;
            Debug.LogError("animatetimeall的值应该是后四个参数的和");
        }

    }
    /// <summary>
    /// Fixed keyframes that read timeforshow directly over 0–0.72 s. Position rises 60 units by
    /// 0.03 s, holds, climbs 60 more by 0.63 s and 30 more by 0.72 s; scale and z rotation follow
    /// their own piecewise straight-line segments.
    /// </summary>
    void showbattlemessage()
    {
        {
            if (timeforshow > 0 && timeforshow < 0.03f)
            {
                transform.localPosition = originalvec + new Vector3(0, 60, 0) * timeforshow / 0.03f;
            }
            else if (timeforshow >= 0.03f && timeforshow < 0.36f)
            {
                transform.localPosition = originalvec + new Vector3(0, 60, 0);
            }
            else if(timeforshow >= 0.36 && timeforshow < 0.63f)
            {
                transform.localPosition = originalvec + new Vector3(0, 60, 0) + new Vector3(0, 60, 0) * (timeforshow - 0.36f) / (0.63f - 0.36f);
            }
            else if(timeforshow >= 0.63f && timeforshow <= 0.72f)
            {
                transform.localPosition = originalvec + new Vector3(0, 120, 0) + new Vector3(0, 30, 0) * (timeforshow - 0.63f) / (0.72f - 0.63f);
            }



            if (timeforshow > 0 && timeforshow < 0.06f)
            {
                transform.localScale = Vector3.one * 1.06666666f * timeforshow / 0.06f;
            }
            else if (timeforshow >= 0.06f && timeforshow < 0.12)
            {
                transform.localScale = Vector3.one * 1 + Vector3.one * (-0.13333334f) * (timeforshow - 0.06f) / 0.06f;
            }
            else if (timeforshow >= 0.12f && timeforshow < 0.15f)
            {
                transform.localScale = Vector3.one * 0 + Vector3.one * 1 * (timeforshow - 0.12f) / 0.03f;
            }
            else if (timeforshow >= 0.15f && timeforshow < 0.54f)
            {
                transform.localScale = Vector3.one * 1 + Vector3.one * (-0.9033333f) * (timeforshow - 0.15f) / (0.54f - 0.15f);
            }
            else if (timeforshow >= 0.54f && timeforshow < 0.6f)
            {
                transform.localScale = Vector3.one * 0 + Vector3.one * 0 * (timeforshow - 0.54f) / 0.06f;
            }
            else if (timeforshow >= 0.6f && timeforshow < 0.63f)
            {
                transform.localScale = Vector3.one * 0 + Vector3.one * 0 * (timeforshow - 0.6f) / (0.63f - 0.6f);
            }
            else if (timeforshow >= 0.63f && timeforshow <= 0.72f)
            {
                transform.localScale = Vector3.one * 0 + Vector3.one * 0 * (timeforshow - 0.63f) / (0.72f - 0.63f);
            }






            if (timeforshow > 0 && timeforshow < 0.06f)
            {
                transform.localEulerAngles = Vector3.zero + new Vector3(0, 0, 1) * -4.5f * (timeforshow) / 0.06f;
            }
            else if (timeforshow >= 0.06f && timeforshow < 0.15f)
            {
                transform.localEulerAngles = new Vector3(0, 0, -4.5f) + new Vector3(0, 0, 1) * 7.7f * (timeforshow - 0.06f) / 0.09f;
            }
            else if (timeforshow >= 0.15f && timeforshow < 0.18f)
            {
                transform.localEulerAngles = new Vector3(0, 0, 3.2f) + new Vector3(0, 0, 1) * -5.7f * (timeforshow - 0.15f) / (0.18f - 0.15f);
            }
            else if (timeforshow >= 0.18f && timeforshow < 0.24f)
            {
                transform.localEulerAngles = new Vector3(0, 0, -2.5f) + new Vector3(0, 0, 1) * 4.4f * (timeforshow - 0.18f) / (0.24f - 0.18f);
            }
            else if (timeforshow >= 0.24f && timeforshow < 0.27f)
            {
                transform.localEulerAngles = new Vector3(0, 0, 1.9f) + new Vector3(0, 0, 1) * -1.8f * (timeforshow - 0.24f) / (0.27f - 0.24f);
            }
            else if (timeforshow >= 0.27f && timeforshow < 0.36f)
            {
                transform.localEulerAngles = new Vector3(0, 0, 0.1f) + new Vector3(0, 0, 1) * -4.6f * (timeforshow - 0.27f) / 0.09f;
            }
            else if (timeforshow >= 0.36f && timeforshow < 0.54f)
            {
                transform.localEulerAngles = new Vector3(0, 0, 0) + new Vector3(0, 0, 1) * -4.5f * (timeforshow - 0.36f) / 0.18f;
            }
            else if (timeforshow >= 0.54f && timeforshow < 0.72f)
            {
                transform.localEulerAngles = new Vector3(0, 0, -4.5f);
            }
        }
    }//旧版Damage显示动画
    
}
