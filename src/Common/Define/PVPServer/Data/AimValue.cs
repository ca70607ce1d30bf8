/*
 * Converts between aim directions and a 0–100 aim value centered on 50, using each hero's weapon
 * angle limits, and builds preview points of a bullet path from the hero's bullet data. Both path
 * methods start with the fire point, then either add one straight 30-unit segment when gravity is
 * zero or sample a gravity arc through Vel_x100. World offsets are scaled by 100 before they
 * become Pos_x100 values.
 */
using PVPServer.share.Logic;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Define
{
    public class AimValue
    {
        public AimValue()
        {

        }
        public static double GetAV(HeroType hero, V2 vec)
        {
            Data_RawRole_Weapon weapon = Data.RawRole[hero].WeaponInfo;
            // The angle uses |x|, so mirrored directions get the same value; e.g. vec (1,-1) gives
            // -45°, and with UpAngle 90 the result is -45/90*50+50 = 25.
            double v = Math.Atan2(vec.y, Math.Abs(vec.x)) / Math.PI * 180;
            double av = 50;
            if (v < 0)
                av = v / weapon.UpAngle * 50 + 50;
            else if (v > 0)
                av = v / weapon.DownAngle * 50 + 50;
            return av;
        }
        public static V2 GetV2(HeroType hero, float av, float times = 1)
        {
            Data_RawRole_Weapon weapon = Data.RawRole[hero].WeaponInfo;
            double v = 0;
            if (av > 50)
            {
                // E.g. av 75 with DownAngle 60 gives -(25/50)*60 = -30°, which is then converted
                // to radians.
                v = -(av - 50) / 50 * weapon.DownAngle * Math.PI / 180;
            }
            else if (av < 50)
            {
                v = -(av - 50) / 50 * weapon.UpAngle * Math.PI / 180;
            }
            return new V2((float)Math.Cos(v) * times, (float)Math.Sin(v) * times);
        }
        public static List<Pos_x100> SimAimline(HeroType hero, Pos_x100 firepoint, Vector3 dir, float aimtime, float duration, bool left = true)
        {
            List<Pos_x100> plist = new List<Pos_x100>();
            RawRole.Bullet info = Data.RawRole[hero].BulletInfo;
            plist.Add(firepoint);
            dir.Normalize();
            if (info.BulletGravity == 0)
            {
                dir = 30f * dir;
                plist.Add(firepoint + new Pos_x100((float)(dir.x) * 100f, (float)(dir.y) * 100f));
            }
            else
            {
                float speed = info.GetSpeed(aimtime + 0.02f);
                dir = speed * dir;
                Vel_x100 v = new Vel_x100((int)(100f * dir.x), (int)(100f * dir.y), (int)(100f * -info.BulletGravity));
                int t;
                // The sample count is (int)(25/duration); e.g. duration 0.5 adds 50 points after
                // the fire point.
                int end = (int)(25f / duration) + 1;
                for (int i = 1; i < end; i++)
                {
                    // The step parameter is computed in float and then truncated, and its sign
                    // flips when left is false.
                    t = (int)(100 * i * duration * 100f / -v.h * (left ? 1 : -1));
                    plist.Add(firepoint + (v ^ t));
                }
            }
            return plist;
        }

        public static List<Vector3> SimAimlineV3(HeroType hero, Pos_x100 firepoint, Vector3 dir, float aimtime, float LineLenth, bool left = true)
        {
            List<Vector3> plist = new List<Vector3>();
            RawRole.Bullet info = Data.RawRole[hero].BulletInfo;
            plist.Add(firepoint.V3);
            dir.Normalize();
            if (info.BulletGravity == 0)
            {
                dir = 30f * dir;
                plist.Add((firepoint + new Pos_x100((float)(dir.x) * 100f, (float)(dir.y) * 100f)).V3);
            }
            else
            {
                float speed = info.GetSpeed(aimtime + 0.02f);
                dir = speed * dir;
                Vel_x100 v = new Vel_x100((int)(100f * dir.x), (int)(100f * dir.y), (int)(100f * -info.BulletGravity));
                int t;
                // LineLenth 10 gives end 21, so 20 sampled points follow the fire point.
                int end = (int)(LineLenth / 0.5f) + 1;
                for (int i = 1; i < end; i++)
                {
                    // This uses all-integer arithmetic, so the division truncates, unlike the
                    // float step in SimAimline.
                    t = 100 * i * 50 / -v.h * (left ? 1 : -1);
                    plist.Add((firepoint + (v ^ t)).V3);
                }
            }
            return plist;
        }
    }
}
