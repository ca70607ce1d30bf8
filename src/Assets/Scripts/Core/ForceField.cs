/*
 * A timed strip-shaped area that reports whether a point lies strictly inside it. The band runs
 * 1.5 either side of GroundPos on x when HorV is true, otherwise 1.0 either side of TowerPos on y.
 */
using System;
using Define;
using UnityEngine;

public class ForceField
{
    public const float Width = 3;
    public const float Height = 2;
    public DateTime Start;
    public float Life;
    /// <summary>
    /// 为true则横方向
    /// </summary>
    public bool HorV;
    public float TowerPos;
    public float GroundPos;
    /// <summary>
    /// True once more than Life seconds have passed since Start.
    /// </summary>
    public bool IsDead { get { return (XTime.Now - Start).TotalSeconds > Life; } }

    public bool IsIn(Pos_x100 pos)
    {
        // A dead field contains nothing.
        if (!IsDead)
        {
            if (HorV)
            {
                if (pos.x > GroundPos - 1.5f && pos.x < GroundPos + 1.5f)
                {
                    return true;
                }
                return false;
            }
            else
            {
                if (pos.y > TowerPos - 1.0f && pos.y < TowerPos + 1.0f)
                {
                    return true;
                }
                return false;
            }
        }
        return false;
    }
}
