/*
 * Tracks rage that grows by one point per 100 ms tick since CurrentTime, capped at ten times Max.
 * NewWrath projects the value after t ticks, and Freeze stores that projection and moves
 * CurrentTime to now. Absorb takes another instance's stored values without any time correction.
 */
using System;
using Newtonsoft.Json;
using ProtoBuf;
namespace Define
{
    [ProtoContract]
    public class Wrath
    {
        [ProtoMember(1)]
        public int CurrentTime;
        [ProtoMember(2)]
        public int Current;
        [JsonIgnore, ProtoIgnore]
        public int Max = 30;//普通武器为30，大招武器为45

        public Wrath()
        {

        }
        /// <summary>
        /// 返回的单位是100ms
        /// </summary>
        /// <param name="start">The start.</param>
        /// <returns></returns>
        public int GetMilliSec(DateTime start)
        {
            // Returns ticks since the last Freeze, not since the battle start, because CurrentTime
            // is subtracted.
            return (int)((XTime.Now - start).TotalMilliseconds / 100 - CurrentTime);

        }

        /// <summary>
        ///t = ms/100
        /// </summary>
        /// <param name="t">The t.</param>
        /// <returns></returns>
        public int NewWrath(int t)
        {
            int tpl = t >= 0 ? t : 0;//获取可以增加的怒气，至少要是0
            // With Max 30 the cap is 300. For example, Current 290 plus 20 ticks is held at 300.
            return tpl + Current >= Max * 10 ? Max * 10 : tpl + Current;
        }
        /// <summary>
        /// 战场与战场之间没有时间误差的矫正。
        /// </summary>
        /// <param name="New"></param>
        public void Absorb(Wrath New)
        {
            CurrentTime = New.CurrentTime;
            Current = New.Current;
        }
        /// <summary>
        /// 把怒气结算到当前时刻.
        /// </summary>
        /// <param name="start"></param>
        public void Freeze(DateTime start)
        {
            int tpl = (int)(XTime.Now - start).TotalMilliseconds / 100;
            // Must run before CurrentTime is updated, because the elapsed ticks are measured
            // against the old CurrentTime.
            Current = NewWrath(tpl - CurrentTime);
            CurrentTime = tpl;
        }
    }
}
