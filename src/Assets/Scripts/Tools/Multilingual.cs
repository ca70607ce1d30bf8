/*
 * Static localization store that loads caret-separated text tables from the platform's
 * streaming-assets location into two dictionaries and answers lookups by ID. Load or
 * ChangeLanguage starts the LoadLanguage coroutine on a given MonoBehaviour. The coroutine
 * rebuilds both dictionaries, then sets the finish flag and raises LoadMultilingual so registered
 * callbacks can refresh their text. Lookups return an empty string until loading finishes.
 * Language rows pick their value column by currentLanguage, while number rows use column 1
 * whatever the language.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/***
 * @des 多语言管理类
 */
public class Multilingual
{
    public static LanguageType currentLanguage;
    private static Dictionary<string, string> languageDic;
    private static Dictionary<string, string> numberDic;
    private static bool finish = false;
    private static string[] files;
    private static string[] numberfiles;
    /// <summary>
    /// 多语言是否加载完成
    /// </summary>
    public static bool isFinish
    {
        get { return finish; }
    }

    public static event loadMultilingual LoadMultilingual;

    static Multilingual()
    {
        languageDic = new Dictionary<string, string>();
        string str = PlayerPrefs.GetString("language", "CN");
        Language.Init();
        // The startup language is set to EN here; ChangeLanguage switches it and stores the choice
        // under the "language" key.
        currentLanguage = (LanguageType)Enum.Parse(typeof(LanguageType), "EN"); ;
        files = new string[] {
            "TestOnly.csv",
            "MissionReward.csv",
        };
        numberfiles= new string[]{
            "Numbers.csv"
        };
    }
    /// <summary>
    /// 切换语言
    /// </summary>
    /// <param name="language"></param>
    /// <param name="mono"></param>
    public static void ChangeLanguage(string language, MonoBehaviour mono)
    {
        currentLanguage = (LanguageType)Enum.Parse(typeof(LanguageType), language);
        PlayerPrefs.SetString("language", language);
        finish = false;
        Load(mono);
    }

    public static void Load(MonoBehaviour mono)
    {
        mono.StartCoroutine(LoadLanguage());
    }

    /// <summary>
    /// Files load one after another, each waiting on its WWW request. An unsupported platform or a
    /// request error logs and ends the coroutine, leaving finish false and raising no event.
    /// </summary>
    public static IEnumerator LoadLanguage()
    {
        finish = false;
        string path;
        // Fresh dictionaries replace the old ones, so a reload drops every previous entry, and
        // lookups fail while finish is false.
        languageDic = new Dictionary<string, string>();
        numberDic = new Dictionary<string, string>();
        for (int i = 0; i < files.Length; i++)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            {
                path = "file://" + Application.streamingAssetsPath + "/Data/Language/" + files[i];
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                path = "file://" + Application.dataPath + "/Raw/Data/Language/" + files[i];
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                path = "jar:file://" + Application.dataPath + "!/assets/Data/Language/" + files[i];
            }
            else
            {
                Debug.LogError("不支持该平台");
                yield break;
            }
            using (WWW www = new WWW(path))
            {
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError(www.error);
                    yield break;
                }
                SaveLanguage(www.text);
            }
        }

        for (int i = 0; i < numberfiles.Length; i++)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            {
                path = "file://" + Application.streamingAssetsPath + "/Data/Language/" + numberfiles[i];
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                path = "file://" + Application.dataPath + "/Raw/Data/Language/" + numberfiles[i];
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                path = "jar:file://" + Application.dataPath + "!/assets/Data/Language/" + numberfiles[i];
            }
            else
            {
                Debug.LogError("不支持该平台");
                yield break;
            }
            using (WWW www = new WWW(path))
            {
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError(www.error);
                    yield break;
                }
                SaveNumber(www.text);
            }
        }
        finish = true;
        if (LoadMultilingual != null)
        {
            LoadMultilingual();
        }
    }

    /// <summary>
    /// Each line is split on '^', and only rows whose first cell contains '_' are kept. The value
    /// column is the integer value of currentLanguage plus one: a language whose value is 1 reads
    /// column 2, so the row "Id_A^x^y" stores "y".
    /// </summary>
    private static void SaveLanguage(string text)
    {
        string[] data = text.Split('\n');
        foreach (string str in data)
        {
            string[] strArry = str.Split('^');
            if (strArry[0].Contains("_"))
            {
                // An ID that is already present (compared untrimmed) is logged here. If Add throws
                // because of a duplicate trimmed key or a row without the needed column, the catch
                // logs the ID and the first stored value stays.
                if (languageDic.ContainsKey(strArry[0]))
                {
                    Debug.Log(strArry[0]);
                }
                try
                {
                    languageDic.Add(strArry[0].Trim(), strArry[((int)currentLanguage) + 1]);
                }
                catch (Exception)
                {
                    Debug.Log(strArry[0].Trim() );
                    continue;
                }

            }
        }
    }

    /// <summary>
    /// Same row format as SaveLanguage, but the value is always column 1, shared by all languages.
    /// </summary>
    private static void SaveNumber(string text)
    {
        string[] data = text.Split('\n');
        foreach (string str in data)
        {
            string[] strArry = str.Split('^');
            if (strArry[0].Contains("_"))
            {
                if (numberDic.ContainsKey(strArry[0]))
                {
                    Debug.Log(strArry[0]);
                }
                try
                {
                    numberDic.Add(strArry[0].Trim(), strArry[1]);
                }
                catch (Exception)
                {
                    Debug.LogError(strArry[0].Trim());
                    continue;
                }
                
            }
        }
    }

    /// <summary>
    /// 得到对应ID的语言
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string GetLanguage(string id)
    {
        string result = string.Empty;
        if (!finish)
        {
            Debug.LogError("多语言未加载");
            return string.Empty;
        }
        // The language table is searched first and the number table second; a missing ID is logged
        // and returns an empty string.
        if (languageDic.ContainsKey(id))
        {
            result = languageDic[id];
        }
        else if (numberDic.ContainsKey(id))
        {
            result = numberDic[id];
        }
        else
        {
            Debug.Log(isFinish);
            Debug.Log("不存在与 " + id + " 对应的多语言文本");
        }
        return result;
    }

    /// <summary>
    /// 得到全局数字表的值
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string Getnumber(string id)
    {
        // Unlike GetLanguage, this reads only the number table and logs misses as errors.
        if (!finish)
        {
            Debug.LogError("多语言未加载");
            return string.Empty;
        }
        if (!numberDic.ContainsKey(id))
        {
            Debug.LogError(id + "该语言文本不存在");
            return string.Empty;
        }
        return numberDic[id];
    }

    public delegate void loadMultilingual();

    public static void RegisterMultilingual(loadMultilingual action)
    {
        LoadMultilingual += action;
    }

    public static void DeleteMultilingual()
    {
        // Removes every subscriber at once, including callbacks registered by other panels.
        LoadMultilingual = null;
    }
}
