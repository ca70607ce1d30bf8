/*
 * Two timers for effects that fire once per second, both measured from construction using
 * XTime.Now. Periodics spreads a fixed integer total over a fixed number of ticks and hands out
 * the increments. EtenalPeriodics hands out the same value on every tick, either for LifeTime
 * ticks or without end when LifeTime is -1. Callers poll TryJump, and each call releases at most
 * one due tick, so a caller that polls late catches up one tick per call.
 */
using System;

namespace Define.Buff
{
    public class Periodics
    {
        public bool IsDead = false;
        public int TotalValue = 0;
        public int TotalJump = 0;
        public int CurrentValue = 0;
        public int Currentjump = 0;
        public DateTime Start;
        public Periodics(int values, int jump)
        {
            Start = XTime.Now;
            TotalValue = values;
            TotalJump = jump;
        }
        public float Time
        {
            get
            {
                return (float)(XTime.Now - Start).TotalSeconds;
            }
        }
        public bool TryJump(out int value)
        {
            value = 0;
            if (IsDead)
            {
                return false;
            }
            // Tick n (1-based) becomes due once n whole seconds have passed since Start.
            if (Time >= Currentjump + 1)
            {
                value = Jump();
                return true;
            }
            return false;
        }
        public int Jump()
        {
            Currentjump++;
            int i = CurrentValue;
            // The cumulative share is recomputed from the tick count, so the increments add up to
            // TotalValue despite truncation: for TotalValue 10 and TotalJump 4 the totals are 2,
            // 5, 7, 10, giving increments 2, 3, 2, 3.
            CurrentValue = (int)((float)TotalValue / TotalJump * Currentjump);
            if (Currentjump >= TotalJump)
            {
                IsDead = true;
            }
            // Returns only this tick's increment, not the running total.
            return CurrentValue - i;
        }
    }
    public class EtenalPeriodics
    {
        public float Value;
        public float LifeTime;
        public int LastJump = 0;

        public DateTime Start;
        public EtenalPeriodics(float values, float Life)
        {
            Start = XTime.Now;
            Value = values;
            LifeTime = Life;
        }
        public bool IsDead
        {
            get
            {
                // LifeTime -1 means the effect never expires. Otherwise it dies after LifeTime
                // ticks, counted in whole seconds.
                if (LifeTime!=-1&&LastJump >= LifeTime)
                {
                    return true;
                }
                return false;
            }
        }
        public float Time
        {
            get
            {
                return (float)(XTime.Now - Start).TotalSeconds;
            }
        }
        public bool TryJump(out float value)
        {
            value = 0;
            if (IsDead)
            {
                return false;
            }
            if (Time >= LastJump + 1)
            {
                value = Jump();
                return true;
            }
            return false;
        }
        public float Jump()
        {
            LastJump++;
            return Value;
        }
    }
}
