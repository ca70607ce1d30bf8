/*
 * Joins the scaled codes of a code string's first two characters and an id, as decimal digits,
 * into one long index.
 */
using UnityEngine;

public class OnlyCode
{

    #region Method


    public OnlyCode()
    {

    }

    public static long IntIndex(string onlycode, int id)
    {


        int f = Char2Int(onlycode[0]);
        int s = Char2Int(onlycode[1]);

        string str = f + string.Empty + s + string.Empty + id;

        return long.Parse(str);
    }

    #endregion

    public static int Char2Int(char c)
    {
        int i = c;
        // 'A' (65) becomes 650, and 'e' (101) stays 101.
        if (i > 100) return i;
        if (i>10) return i * 10;
        return i * 100;
        
    }
}
