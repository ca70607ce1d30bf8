/*
 * Predicts a bullet's path in whole-number hundredths from a start point, a fixed velocity and
 * gravity, with time measured in 10 ms ticks since StartTime. FlyTime gives the real tick count,
 * and FakeTime is a second clock that starts at zero and catches up with FlyTime within 100 ticks.
 * Both feed NewPos and NewDir to give the Now/FakePos positions and NowDir/FakeDir headings.
 * AngleSkew and Reverse build a new move from an old one's current state. GetFuncParam and
 * Solution rewrite the path as height as a quadratic of horizontal position and solve it.
 */
using System;
using System.Collections.Generic;
using Define;
using UnityEngine;
/// <summary>
/// 子弹移动类
/// </summary>
public class BulletMove
{
    public Pos_x100 Start;
    public Vel_x100 Moving;
    public DateTime StartTime;
    /// <summary>
    /// Tick count already elapsed when the constructor ran. FakeTime is measured from this point.
    /// </summary>
    public int DelayCommit;
    public float ForceFieldParam = 0;//重力力场参数
    public BulletMove(Pos_x100 start, DateTime starttime, float speed, Vector3 dir, float gravity = 0)
    {
        Start = start;
        StartTime = starttime;
        Vector3 v = speed * dir;
        // Scaled values are truncated toward zero, so speed 3.456 along (1,0) stores 345
        // horizontally.
        Moving = new Vel_x100((int)(v.x * 100), (int)(v.y * 100), (int)(gravity * 100));
        DelayCommit = FlyTime;
    }

    /// <summary>
    /// 当前飞行时间
    /// </summary>
    public int FlyTime { get { return (int)(XTime.Now - StartTime).TotalMilliseconds / 10; } }
    /// <summary>
    /// 虚拟运算的计数点
    /// </summary>
    public int FakeTime
    {
        get
        {
            int flytime = FlyTime;
            // Maps the first 100 ticks after DelayCommit onto a faster clock so it meets FlyTime
            // at DelayCommit + 100 and follows it from then on. With DelayCommit 20 and flytime 70
            // this gives 50 * 120 / 100 = 60, and at flytime 120 it gives 120.
            return flytime <= DelayCommit + 100 ? (flytime - DelayCommit) * (DelayCommit + 100) / 100 : flytime;
        }
    }
    /// <summary>
    /// 预测信息的速度是离散的，只能以最新服务器提交的速度计算轨迹
    /// 计算dt时间后的坐标[重力直线公式]
    /// </summary>
    /// <param name="t">单位 10ms</param>
    /// <returns>dt时间后的坐标</returns>      
    public Pos_x100 NewPos(int t)
    {
        return Start + (Moving ^ t);
    }

    /// <summary>
    /// 当前飞行到的晶弹坐标
    /// </summary>
    public Pos_x100 Now
    {
        get
        {
            return NewPos(FlyTime);
        }
    }

    /// <summary>
    /// 虚拟运算的晶弹坐标
    /// </summary>
    public Pos_x100 FakePos
    {
        get
        {
            return NewPos(FakeTime);
        }
    }

    /// <summary>
    /// dt时间后的移动方向
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public Vector3 NewDir(int t)
    {
        return NewVec(t).normalized;
    }
    public Vector3 NewVec(int t)
    {
        // Velocity at tick t, with the accelerations applied per 100 ticks, then scaled back by
        // 100. With v 500, va -1000 and t 50, the vertical part is 500 - 500 = 0.
        return new Vector3(Moving.h + Moving.ha * t / 100, Moving.v + Moving.va * t / 100) / 100;
    }
    /// <summary>
    /// 当前飞行姿态
    /// </summary>
    public Vector3 NowDir
    {
        get
        {
            return NewDir(FlyTime);
        }
    }

    /// <summary>
    /// 虚拟运算的飞行姿态
    /// </summary>
    public Vector3 FakeDir
    {
        get
        {
            return NewDir(FakeTime);
        }
    }
    #region 实例化
    /// <summary>
    /// 角度偏斜
    /// </summary>
    /// <param name="old"></param>
    /// <param name="skewValue"></param>
    /// <param name="speed"></param>
    /// <returns></returns>
    public static BulletMove AngleSkew(BulletMove old, float skewValue, float speed = 1)
    {
        Debug.LogError(old);
        // A null old move gives null rather than a new move.
        if (old == null)
        {
            return null;
        }
        if (skewValue == 0)
        {
            float flyspeed1 = old.NewVec(old.FlyTime).magnitude;
            // A zero skew keeps the current heading and only rescales the current speed by speed.
            // Both branches pass old.Moving.va / 100 as the gravity argument.
            return new BulletMove(new Pos_x100(old.Now.x * 100, old.Now.y * 100), XTime.Now, flyspeed1 * speed, old.NowDir, old.Moving.va / 100);
        }
        float flyspeed = old.NewVec(old.FlyTime).magnitude;
        Vector3 nowofly = old.NowDir;
        // Rotates the current heading by skewValue using V2.Angle_ before building the new move at
        // the current position.
        V2 skewdir = new V2(nowofly.x, nowofly.y).Angle_(skewValue);
        Vector3 newdir = new Vector3(skewdir.x, skewdir.y);
        return new BulletMove(new Pos_x100(old.Now.x * 100, old.Now.y * 100), XTime.Now, flyspeed * speed, newdir, old.Moving.va / 100);
    }

    /// <summary>
    /// 飞行状态反转
    /// </summary>
    /// <param name="old"></param>
    /// <returns></returns>
    public static BulletMove Reverse(BulletMove old)
    {
        float flyspeed = old.NewVec(old.FlyTime).magnitude;
        // Restarts from the current position along the opposite heading at the current speed.
        return new BulletMove(new Pos_x100(old.Now.x, old.Now.y), XTime.Now, flyspeed, -old.NowDir, old.Moving.va / 100);
    }
    #endregion

    #region 算法
    /// <summary>
    /// 求当前轨迹解
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="IsHoriz">是否是横求解</param>
    /// <returns></returns>
    public List<float> Solution(float pos, bool IsHoriz)
    {
        List<float> AnsWer = new List<float>();
        float[] param = GetFuncParam();
        Debug.Log("param" + param);
        // An empty parameter array means the path has no horizontal speed, so no solution is
        // returned.
        if (param.Length == 0)
        {
            return AnsWer;
        }
        if (IsHoriz)
        {
            double a = param[2];
            double b = param[1];
            // Moves the target pos to the left side so the roots of a + b·X + s·X² = pos·100 can
            // be found.
            double c = param[0] - pos * 100;
            if (a == 0)
            {
                // With no quadratic term the equation is linear and has one root.
                AnsWer.Add((float)(-c / b / 100));
            }
            else
            {
                // Gives two roots for a positive discriminant and one for zero. A negative
                // discriminant leaves the list empty.
                var x = Math.Pow(b, 2) - 4 * a * c;
                if (x > 0)
                {
                    var y = Math.Sqrt(x) / (2 * a);
                    AnsWer.Add((float)(y - b / (2 * a)));
                    AnsWer.Add((float)(-y - b / (2 * a)));
                }
                else if (x == 0)
                {
                    AnsWer.Add((float)(-b / (2 * a)));
                }
            }
            return AnsWer;
        }
        else
        {
            // Without IsHoriz, pos is treated as the horizontal input and the quadratic's value is
            // returned as a single entry.
            AnsWer.Add(param[0] + param[1] * pos + param[2] * (float)Math.Pow(pos, 2));
            return AnsWer;
        }
    }

    /// <summary>
    /// 获取当前轨迹的参数
    /// </summary>
    /// <returns>当前轨迹的参数，a+bx+sx^2</returns>
    public float[] GetFuncParam()
    {
        double vh = this.Moving.h;
        double h = this.Start.x;
        double vv = this.Moving.v;
        double ag = this.Moving.va;
        double v = this.Start.y;
        if (vh != 0)
        {
            // Substitutes t = (x - h) / vh into the start-plus-velocity-plus-gravity motion to
            // express height in terms of x.
            double a = ag * Math.Pow(h / vh, 2) + v - vv * h / vh;
            double c = (vh * vv - 2 * ag * h) / Math.Pow(vh, 2);
            double s = ag / Math.Pow(vh, 2) * 100;
            return new float[] { (float)a, (float)c, (float)s };
        }
        else
        {
            // With vh zero the height cannot be written in terms of x, so callers receive an empty
            // array.
            return new float[] { };
        }
    }

    public float xxx()
    {
        double vh = this.Moving.h;
        double h = this.Start.x;
        double vv = this.Moving.v;
        double ag = this.Moving.va;
        double v = this.Start.y;
        // Straight-line estimate that ignores ag. It returns, divided by 100, the horizontal
        // coordinate where the line from Start along (vh, vv) reaches the vertical value -240.
        return (float)((-240 - v) * vh / vv + h) / 100;
    }
    #endregion

}
