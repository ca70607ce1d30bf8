/*
 * Extension helpers that merge change lists, pack a DateTime into five bytes and back, format byte
 * counts, print bytes in a chosen base, convert between int and IPAddress by bit pattern, and name
 * buff trigger flags. GetTime reads the layout that GetBytes writes; the other methods stand
 * alone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Net;
using Define;
using Define.Buff;

#region Override

public static class Override
{
    #region 
    public static void AddRange_(this List<DataChange> list, List<DataChange> change) 
    {
        // A null or empty change leaves the list untouched, so AddRange is never handed null.
        if (change == null|| change.Count == 0)
        {
            return;
        }
        list.AddRange(change);
    }
    #endregion

    #region Time
    public static byte[] GetBytes(this DateTime time)
    {
        byte[] bytes = new byte[5];
        // The high nibble holds years since 2018 and the low nibble holds the month, so only years
        // 2018 to 2033 round-trip; for example, March 2019 gives 19.
        bytes[0] = (byte)((time.Year - 2018) << 4 | time.Month);

        // From high bits to low, the fields take day 5 bits, hour 5, minute 6, second 6 and
        // millisecond 10, filling all 32 bits.
        UInt32 binary = (UInt32)(time.Day << 27
        | time.Hour << 22
        | time.Minute << 16
        | time.Second << 10
        | time.Millisecond);

        BitConverter.GetBytes(binary).CopyTo(bytes, 1);

        return bytes;
    }

    public static DateTime GetTime(this byte[] Bytes)
    {
        UInt32 binary = BitConverter.ToUInt32(Bytes, 1);
        // Subtraction binds before &, so each mask is a power of two minus one; it drops the
        // higher fields before the shift.
        int hour = (int)((binary & 134217728 - 1) >> 22);
        int minute = (int)((binary & 4194304 - 1) >> 16);
        int second = (int)((binary & 65536 - 1) >> 10);
        int ms = (int)((binary & 1024 - 1));
        return new DateTime((Bytes[0] >> 4) + 2018
            , Bytes[0] & 15
            , (int)(binary >> 27)
            , hour
            , minute
            , second
            , ms
            );
    }

    #endregion

    #region string
    public static string Size(this long Long)
    {
        string str = "BkMGTP";
        long _long = 1;
        for (int i = 0; i < 6; i++)
        {
            _long *= 1024;
            // The loop stops at the first power of 1024 above the value and divides by the
            // previous power, so 1536 gives 1.50k; plain bytes get no decimals.
            if (Long < _long)
            {
                var size = (Long) / (_long / 1024d);

                return size.ToString(i == 0 ? "0" : "0.00") + str[i];

            }
        }
        return Long.ToString() + "B";

    }
    #endregion

    #region bytes

    public static string Expande(this byte[] bytes, int Base)
    {
        string result = string.Empty;
        for (int i = 0; i < bytes.Length; i++)
        {
            result += Convert.ToString(bytes[i], Base) + " ";
        }
        return result;
    }

    #endregion

    #region Int
    public static IPAddress ToIPAddress(this int Int)
    {
        // Convert.ToString(int, 2) yields the two's complement bits, so a negative int keeps its
        // bit pattern as a uint instead of failing the conversion.
        return new IPAddress(Convert.ToUInt32(Convert.ToString(Int, 2), 2));
    }
    public static int ToInt(this IPAddress ip)
    {
        return Convert.ToInt32(Convert.ToString(ip.Address, 2), 2);
    }
    #endregion

    public static string ToStrings(this BuffTriggle Triggle)
    {
        string source = "{0}";
        // After is removed once it is seen, and ed is removed below, so only the remaining flag
        // name fills the placeholder.
        if ((Triggle| BuffTriggle.After)== Triggle)
        {
            source = "After " + source;
            Triggle = Triggle ^ BuffTriggle.After;
        }
        else
        {
           source = "On " + source;
        }
        if ((Triggle | BuffTriggle.ed) == Triggle)
        {
            source += " ed";
            Triggle = Triggle ^ BuffTriggle.ed;
        }
        return string.Format(source,Triggle.ToString());
    }
}
#endregion
