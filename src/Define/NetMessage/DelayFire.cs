/*
 * Holds a fire action scheduled for later: Commit is XTime.Now plus the delay, stored with the
 * hero type, time, skill and movement flags and angle skew. One constructor copies the target from
 * a ClientFire, and the other leaves AimValue null. Neither constructor sets FirePos, Dir, Level,
 * JustFire or BazookaSkill.
 */
using System;
using UnityEngine;
namespace Define
{
    public class DelayFire
    {
        public HeroType Type;
        public DateTime Commit;
        public Pos_x100 FirePos;
        public V2 Dir;
        public int? AimValue;
        public float AngleSkew;
        public float Time;
        public int? Level;
        public bool SkillFire;
        public bool Moving;
        public bool JustFire = false;
        public bool BazookaSkill = false;

        public DelayFire(HeroType type, double delay, ClientFire fire, float time, bool skill, bool move, float angleskew = 0)
        {
            // delay is in seconds, so 0.5 puts Commit half a second from now.
            this.Commit = XTime.Now + TimeSpan.FromSeconds(delay);
            this.Type = type;
            this.AimValue = fire.AimValue;
            this.Time = time;
            this.SkillFire = skill;
            this.Moving = move;
            this.AngleSkew = angleskew;
        }
        public DelayFire(HeroType type, double delay, float time, bool skill, bool move, float angleskew = 0)
        {
            this.Commit = XTime.Now + TimeSpan.FromSeconds(delay);
            this.Type = type;
            this.Time = time;
            this.SkillFire = skill;
            this.Moving = move;
            this.AngleSkew = angleskew;
        }
    }
}
