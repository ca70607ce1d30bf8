// Missing from the first commit: the older text look-up. A table Resources/Localization/<language> of
// "key^text" lines, the default one ("SimChinese", as AiController names it) read at first use; a key it lacks is
// looked up in Multilingual.
using System.Collections.Generic;
using UnityEngine;

public static class LanguageText
{
    public static Dictionary<string, string> TextDic = new Dictionary<string, string>();

    static LanguageText()
    {
        ReadLanguage("SimChinese");
    }

    public static void ReadLanguage(string language)
    {
        TextDic.Clear();
        TextAsset table = Resources.Load<TextAsset>("Localization/" + language);
        if (table == null)
        {
            return;
        }
        foreach (string line in table.text.Split('\n'))
        {
            string[] pair = line.Trim().Split('^');
            if (pair.Length > 1)
            {
                TextDic[pair[0]] = pair[1];
            }
        }
    }

    public static string GetTranslation(string key)
    {
        string text;
        return TextDic.TryGetValue(key, out text) ? text : Multilingual.GetLanguage(key);
    }

    public static string GetSkinProperty(string key)
    {
        return GetTranslation(key);
    }
}
