/*
 * Moves a tower up and down between Min and Max over time. The state is a starting position
 * Current, a velocity vel, a speed factor Mod and CurrentTime, the tick of the last state in 10 ms
 * units. RawPos advances the position over t ticks and folds it into a span of two ranges. NewPos
 * and IsMovingUp then read that span as up then down, which makes the tower bounce. The
 * FirstSerialize flag controls whether Json.NET writes the fixed bounds Max and Min.
 */
using System;
using Newtonsoft.Json;
using ProtoBuf;
using UnityEngine;

namespace Define
{
    [ProtoContract]
    public class Tower
    {
        [ProtoMember(1)]
        public int CurrentTime;
        [ProtoMember(2)]
        public SMoveState State;
        [ProtoMember(3)]
        public Pos_x100 Current;
        [ProtoMember(4)]
        public Vel_x100 vel;
        [ProtoMember(5)]
        public int Mod = 100;
        [ProtoMember(6)]
        public int Max;
        [ProtoMember(7)]
        public int Min;//角色塔上边界
        public Tower()
        {

        }

        /// <summary>
        /// 获取距离上一次state已经过去的时间（单位10毫秒）.
        /// </summary>
        /// <param name="start">第一次游戏开始时的时间.</param>
        /// <returns></returns>
        public int GetSec(DateTime start)
        {
            // The milliseconds are cast to int before dividing by 10, so the result is whole 10 ms
            // ticks since start, minus the tick stored for the current state.
            return (int)((XTime.Now - start).TotalMilliseconds) / 10 - CurrentTime;
        }
        [JsonIgnore]
        public bool FirstSerialize = false;
        public bool ShouldSerializeMax()
        {
            return FirstSerialize;
        }
        public bool ShouldSerializeMin()
        {
            return FirstSerialize;
        }
        public bool ShouldSerializeD_v()
        {
            return FirstSerialize;
        }
        public bool ShouldSerializeD_a()
        {
            return FirstSerialize;
        }
        public Pos_x100 RawPos(int t)
        {
            // Mod is a percentage on the velocity: 100 is normal speed and 50 is half speed.
            Pos_x100 tpl = Current + new Pos_x100(0, (this.vel * t).y * Mod / 100);
            // Requires Max > Min; equal bounds make every modulo here divide by zero.
            int range = Max - Min;
            // Folds the position into one full cycle of length 2 * range. Example: Min 0, Max 100,
            // Current.y 50, velocity y 3 and t 100 give 350, which folds to 150.
            return new Pos_x100(0,Min + (tpl.y - Min) % (2 * range));
        }
        public Pos_x100 NewPos(int t)
        {
            Pos_x100 rawPos = RawPos( t);
            int range = Max - Min;
            // Counts how many whole ranges the folded position lies above Min: 0 for the upward
            // half, 1 for the downward half.
            int ceil = (rawPos.y - Min - (rawPos.y - Min) % range) / range;
            if (ceil % 2 == 0)
            {
                return new Pos_x100(0,(rawPos.y - Min) % range + Min);
            }
            else
            {
                // On the downward half the offset is mirrored from Max. Continuing the example,
                // 150 gives ceil 1 and -(50) + 100 = 50.
                return new Pos_x100(0,-((rawPos.y - Min) % range) + Max);
            }

        }
        public bool IsStoped(DateTime start)
        {
            switch (this.State)
            {
                case SMoveState.Move:
                    return false;
                case SMoveState.Slide:
                    int t = this.GetSec(start);
                    // A sliding tower stops once its velocity, reduced by va/100 per tick, reaches
                    // zero. For example, v 50 and va -10 counts as stopped from t = 500.
                    if (vel.v + t * vel.va / 100 > 0)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                case SMoveState.Stop:
                    return true;
                default:
                    return false;
            }

        }
        /// <summary>
        /// Copies only the motion state; Max, Min and FirstSerialize stay as they were.
        /// </summary>
        public void Absorb(Tower E)
        {
            CurrentTime = E.CurrentTime;
            Current = E.Current;
            this.vel = E.vel;
            this.Mod = E.Mod;
            this.State = E.State;
        }
        public bool IsMovingUp(DateTime start)
        {
            Pos_x100 rawPos = this.RawPos(GetSec( start));
            int range = Max - Min;
            // Even half-cycles rise, odd ones fall, the same test NewPos uses; the folded value
            // 150 in the example is falling.
            var level = (rawPos.y - Min - (rawPos.y - Min) % range) / range;
            if (level % 2 == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
