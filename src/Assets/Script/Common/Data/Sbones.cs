/*
 * Awards bonus points for hit events from a static table, keeping a running total and streak
 * counters between calls. Hit and HeadHit stamp the hit time, grow the streak and return one Bones
 * record per award, while SkillKill and LimitKill return a single record. Each award goes through
 * GetBones, which adds it to bones before the record is built, so every record carries a total
 * that includes itself. Miss resets both streaks only when more than 1000 ms have passed since the
 * last hit.
 */
using System;
using System.Collections.Generic;

namespace Define
{
    public class Sbones
    {
        /// <summary>
        /// Shared by all instances; it must hold every BonesType used below, or the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<BonesType, Ebones> set;
        public int bones = 0;
        public DateTime lasthit;
        public int hit = 0;
        public int headhit = 0;
        public List<int> LimitList = new List<int>();
        public Sbones()
        { }
        /// <summary>
        /// Clamps param into MinParam..MaxParam, then computes bones_a + bones_b * param; e.g.
        /// a=10, b=5, MaxParam=4 and param=6 gives 10 + 5*4 = 30.
        /// </summary>
        public int GetBones(BonesType type, int param = 0)
        {
            Ebones eb = set[type];
            if (param > eb.MaxParam)
                param = eb.MaxParam;
            else if (param < eb.MinParam)
                param = eb.MinParam;
            int result = eb.bones_a + eb.bones_b * param;
            bones += result;
            return result;
        }
        public void Miss()
        {
            if ((XTime.Now - lasthit).TotalMilliseconds > 1000)
            {
                hit = 0;
                headhit = 0;
            }
        }
        public List<Bones> Hit(bool move)
        {
            List<Bones> ret = new List<Bones>();
            lasthit = XTime.Now;
            hit += 1;
            // A body hit breaks the head-hit chain, so MuiltHeadHit counts only consecutive head
            // hits.
            headhit = 0;
            // The streak award starts at the third hit and scales with the streak length.
            if (hit >= 3)
            {
                int tem = GetBones(BonesType.MuiltHit, hit);
                ret.Add(new Bones(bones, BonesType.MuiltHit, tem));
            }
            if (move == true)
            {
                int tem = GetBones(BonesType.MoveHit, 0);
                ret.Add(new Bones(bones, BonesType.MoveHit, tem));
            }
            return ret;
        }
        public List<Bones> HeadHit(bool move)
        {
            List<Bones> ret = new List<Bones>();
            lasthit = XTime.Now;
            hit += 1;
            headhit += 1;
            if (hit >= 3)
            {
                int tem = GetBones(BonesType.MuiltHit, hit);
                ret.Add(new Bones(bones, BonesType.MuiltHit, tem));
            }
            if (move == true)
            {
                int tem = GetBones(BonesType.MoveHeadHit, 0);
                ret.Add(new Bones(bones, BonesType.MoveHeadHit, tem));
            }
            if (headhit == 1)
            {
                int tem = GetBones(BonesType.HeadHit, headhit);
                ret.Add(new Bones(bones, BonesType.HeadHit, tem));
            }
            else
            {
                int tem = GetBones(BonesType.MuiltHeadHit, headhit);
                ret.Add(new Bones(bones, BonesType.MuiltHeadHit, tem));
            }
            return ret;
        }
        public Bones SkillKill()
        {
            int tem = GetBones(BonesType.SkillKill, 0);
            return new Bones(bones, BonesType.SkillKill, tem);
        }
        public Bones LimitKill(int index)
        {
            int tem = GetBones(BonesType.LimitKill, 0);
            Bones b = new Bones(bones, BonesType.LimitKill, tem);

            return b;
        }
    }
}
