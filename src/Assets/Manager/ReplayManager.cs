/*
 * Plays back a Replay on a background thread by advancing a shared static cursor, Current, through
 * its timeline as wall-clock time passes. Play resets the static state, waits briefly, records
 * PlayStart and starts a new thread running PlayingThread. That loop polls every 10 ms and ends
 * when the cursor passes the last TimePoint or when ForceStop or another Play clears Running.
 */
using System.Collections.Generic;
using System;
using System.Threading;
using Define;
using System.Linq;

namespace PVPServer.share
{
    #region ReplayManager
    public class ReplayManager
    {
        #region Property
        public static Replay Playing;
        public static int Current;
        public static bool Running;
        public static DateTime PlayStart;
        public static Thread Playthread;

        #endregion

        #region Method

        public ReplayManager()
        {


        }

        public void Init()
        {
            Playthread = new Thread(PlayingThread);
        }

        public static void Play(Replay replay)
        {
            Playing = replay;
            Current = 0;
            Running = false;
            // Clearing Running and sleeping 100 ms gives a previous playback loop, which checks
            // Running every 10 ms, time to exit before Running is set again.
            Thread.Sleep(100);
            PlayStart = XTime.Now;
            Running = true;
            Playthread = new Thread(new ReplayManager().PlayingThread);
            Playthread.Start();
        }

        public void PlayingThread()
        {
            while (Running)
            {
                // TimePoint.Time is parsed as milliseconds since PlayStart; at most one point is
                // passed per 10 ms tick.
                if(float.Parse(Playing.Line[Current].Time) <= (XTime.Now - PlayStart).TotalMilliseconds )
                {
                    Current++;
                }
                if(Current>= Playing.Line.Count)
                {
                    Running = false;
                }
                Thread.Sleep(10);
            }
        }
        public void ForceStop()
        {
            Running = false;
        }
        #endregion
    }
    #endregion



    #region Replay

    public class Replay
    {
        public GameStartInfo StartInfo;
        public List<TimePoint> Line = new List<TimePoint>();

    }

    public class TimePoint
    {
        public int ID;
        /// <summary>
        /// Kept as text and parsed with float.Parse on every playback tick.
        /// </summary>
        public string Time;

        public List<UpdateInfo> Info;

        public TimePoint()
        {
        }

        public TimePoint(int id, string time, List<UpdateInfo> info)
        {
            ID = id;
            Time = time;
            Info = info;

        }
    }
    #endregion
}
