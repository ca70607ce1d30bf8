/*
 * Loads a comma-separated localization text resource once, in the static constructor, into
 * Dialogword. GetTrans uses it as a set of known codes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class WordofBubble
{
    public static Dictionary<string, string> Dialogword;
    public static string tempword;

    static WordofBubble()
    {
        Dialogword = new Dictionary<string, string>();
        InitWord("Wordofbubble");
    }
    public static void InitWord(string Language)
    {
        TextAsset text = Resources.Load("Localization/" + Language) as TextAsset;
        string[] datebase = (text.text).Split("\r"[0]);
        for (int i = 0; i < datebase.Length; i++)
        {
            tempword = datebase[i].Replace("\n", "");
            // Lines are split on carriage returns, and newlines are stripped. Blank lines and
            // lines starting with a comma or slash are skipped.
            if (tempword != null && tempword != ""  && tempword.Substring(0, 1) != "," && tempword.Substring(0, 1) != "/")
            {
                // The key is the text before the first comma and the value is the rest. A
                // duplicate key or a line without a comma throws.
                Dialogword.Add(tempword.Substring(0, tempword.IndexOf(",")), tempword.Remove(0, tempword.IndexOf(",") + 1));
            }
        }
    }
    public static string GetTrans (string code)
    {
        // A known code returns Multilingual.GetLanguage's text, not the dictionary value. An
        // unknown code is returned unchanged.
        if (Dialogword.ContainsKey(code))
            return Multilingual.GetLanguage(code);
        return code;
    }
}
