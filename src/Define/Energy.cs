/*
 * Holds the energy state for a battle, serializable by protobuf and Json.NET. Newenergy projects
 * Current forward by t time units according to Recover: unchanged for 0, regenerating up to ten
 * times Max for 1, or changing by Use per unit and floored at zero otherwise. Max, Speed, Use and
 * RecoverDelay go into JSON only while FirstSerialize is set. Absorb copies only the time, the
 * current value and the mode from another instance.
 */
using Newtonsoft.Json;
using ProtoBuf;
using System;

namespace Define
{
    [ProtoContract]
    public class Energy
    {
        [ProtoMember(1)]
        public int CurrentTime;
        [ProtoMember(2)]
        public int Current;
        [ProtoMember(3)]
        public int Recover;

        [ProtoMember(4)]
        public int Max;
        [ProtoMember(5)]
        public int Speed;
        [ProtoMember(6)]
        public int Use;
        [ProtoMember(7)]
        public int RecoverDelay;
        [JsonIgnore,ProtoIgnore]
        public bool FirstSerialize=false;

        public Energy()
        {

        }

        /// <summary>
        /// Json.NET calls ShouldSerialize methods, so these settings are written only while
        /// FirstSerialize is true and left out otherwise.
        /// </summary>
        public bool ShouldSerializeMax()
        {
            return this.FirstSerialize;
        }
        public bool ShouldSerializeSpeed()
        {
            return this.FirstSerialize;
        }
        public bool ShouldSerializeUse()
        {
            return this.FirstSerialize;
        }
        public bool ShouldSerializeRecoverDelay()
        {
            return this.FirstSerialize;
        }
        /// <summary>
        /// Elapsed time since start in 100-millisecond units, minus CurrentTime.
        /// </summary>
        public int GetMilliSec(DateTime start)
        {
            return (int)(((XTime.Now - start).TotalMilliseconds / 100) - CurrentTime);
        }

        public int Newenergy(int t )
        {
            if (Recover == 0)
            {
                return this.Current;
            }
            else if (Recover == 1)
            {
                // Example: Speed 2, RecoverDelay 5, t 8, Current 10 and Max 5 give Add 6; 16 is
                // under the cap of 50, so 16 is returned. For t below RecoverDelay, Add is 0.
                int Add = Speed * (t- RecoverDelay >= 0 ? t - RecoverDelay : 0);
                return Add + this.Current < (this.Max*10) ? Add + this.Current : (this.Max * 10);
            }
            else
            {
                int Add = Use*t + this.Current;
                return Add <= 0 ? 0 : Add ;
            }
        }

        public void Absorb(Energy E)
        {
            this.CurrentTime = E.CurrentTime;
            this.Current = E.Current;
            this.Recover = E.Recover;
        }
    }
}
