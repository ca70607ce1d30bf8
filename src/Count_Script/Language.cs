/*
 * Maps Unity's SystemLanguage values onto an enum of display languages and keeps the current
 * choice in static state. The static constructor defaults Current to EN and lists SCN and EN as
 * supported. Init runs once: it takes the language saved in PlayerPrefs, or on first launch takes
 * the device language (falling back to EN) and saves it, and it reads the decimal-mark setting.
 * The direction helpers derive layout from Current. GetText turns a "Language_XX" key into that
 * language's own name and sends every other key to Multilingual.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ENUM_LANGUAGE
{
    /// <summary>
    /// Each member equals its SystemLanguage value, so casts work both ways and the int stored in
    /// PlayerPrefs is the SystemLanguage number.
    /// </summary>
    SCN   = SystemLanguage.ChineseSimplified,    // 简体中文
    TCN   = SystemLanguage.ChineseTraditional,   // 繁体中文
    EN    = SystemLanguage.English,              // 英语
    FR    = SystemLanguage.French,               // 法语
    DE    = SystemLanguage.German,               // 德语
    IT    = SystemLanguage.Italian,              // 意大利语
    KO    = SystemLanguage.Korean,               // 韩语
    JA    = SystemLanguage.Japanese,             // 日语
    ES    = SystemLanguage.Spanish,              // 西班牙语
    PT    = SystemLanguage.Portuguese,           // 葡萄牙语
    RU    = SystemLanguage.Russian,              // 俄语
    TH    = SystemLanguage.Thai,                 // 泰语
    VI    = SystemLanguage.Vietnamese,           // 越南语
    AR    = SystemLanguage.Arabic,               // 阿拉伯语
    NL    = SystemLanguage.Dutch,                // 荷兰语
    ID    = SystemLanguage.Indonesian,	  // 印尼语
	DA    = SystemLanguage.Danish,	  // 丹麦语（欧洲）
	CS    = SystemLanguage.Czech,	  // 捷克语（欧洲）
	SK    = SystemLanguage.Slovak,	  // 斯洛伐克语（欧洲）
	AF    = SystemLanguage.Afrikaans,	  // 阿非利卡语
	EU    = SystemLanguage.Basque,	  // 巴士克语（欧洲）
	BE    = SystemLanguage.Belarusian,	  // 白俄罗斯语（欧洲）
	BG    = SystemLanguage.Bulgarian,	  // 保加利亚语（欧洲）
	CA    = SystemLanguage.Catalan,	  // 加泰隆语（欧洲）
	ET    = SystemLanguage.Estonian,	  // 爱沙尼亚语（欧洲）
	FO    = SystemLanguage.Faroese,	  // 法罗群岛语（欧洲）
	FI    = SystemLanguage.Finnish,	  // 芬兰语（欧洲）
	EL    = SystemLanguage.Greek,	  // 希腊语（欧洲）
	HE    = SystemLanguage.Hebrew,	  // 希伯来语
	HU    = SystemLanguage.Hungarian,	  // 匈牙利语（欧洲）
	IS    = SystemLanguage.Icelandic,	  // 冰岛语（欧洲）
	LV    = SystemLanguage.Latvian,	  // 拉脱维亚语（欧洲）
	LT    = SystemLanguage.Lithuanian,	  // 立陶宛语（欧洲）
	NO    = SystemLanguage.Norwegian,	  // 挪威语（欧洲）
	PL    = SystemLanguage.Polish,	  // 波兰语（欧洲）
	RO    = SystemLanguage.Romanian,	  // 罗马尼亚语（欧洲）
	SR    = SystemLanguage.SerboCroatian,	  // 塞尔维亚语（欧洲）
	SL    = SystemLanguage.Slovenian,	  // 斯洛文尼亚语（欧洲）
	SV    = SystemLanguage.Swedish,	  // 瑞典语（欧洲）
	TR    = SystemLanguage.Turkish,	  // 土尔其语（欧洲）
	UK    = SystemLanguage.Ukrainian,	  // 乌克兰语（欧洲）
}

public static class Language
{
    public static ENUM_LANGUAGE Current;
    /// <summary>
    /// Only SCN and EN are listed, even though the enum has many more members.
    /// </summary>
    public static List<ENUM_LANGUAGE> SupportLanguagelist;
    /// <summary>
    /// Set in Init from PlayerPrefs "Decimal_Mark": true only when the stored value is 1, and false
    /// when the key is missing.
    /// </summary>
    public static bool Use_Comma_As_Decimal_Mark;

    static Language()
    {
        Current = ENUM_LANGUAGE.EN;

        List<ENUM_LANGUAGE> LL = new List<ENUM_LANGUAGE>();
        LL.Add(ENUM_LANGUAGE.SCN);
        LL.Add(ENUM_LANGUAGE.EN);

        SupportLanguagelist = LL;
    }

    /// <summary>
    /// All three direction properties test the same two languages, AR and HE; adding another
    /// right-to-left language means changing each of them.
    /// </summary>
    public static bool LefttoRight
    {
        get { return Current != ENUM_LANGUAGE.AR && Current != ENUM_LANGUAGE.HE; }
    }

    /// <summary>
    /// 从右到左显示的语言通常会改变段落对齐方式，以及UI的左右方向
    /// </summary>
    public static int UIInt
    {
        get { return Current != ENUM_LANGUAGE.AR && Current != ENUM_LANGUAGE.HE ? 1 : -1; }
    }

    /// <summary>
    /// 从右到左显示的语言通常会改变段落对齐方式，以及UI的左右方向
    /// </summary>
    public static TextAnchor TextAnchor
    {
        get { return Current != ENUM_LANGUAGE.AR && Current != ENUM_LANGUAGE.HE ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight; }
    }

    public static string GetText(string code)
    {
        // ACode starts as the untouched key, so every path that finds no match returns the input
        // as given.
        var ACode = code;
        if (code.Contains("Language_"))
        {
            // Removes the first nine characters, e.g. "Language_FR" becomes "FR" and then maps to
            // "Français".
            code = code.Substring("Language_".Length); ;

            try
            {
                // Enum.Parse is case-sensitive and throws on unknown names, so "Language_fr" or
                // "Language_XX" lands in the catch. A numeric string parses but matches no case,
                // which also leaves the key unchanged.
                switch ((ENUM_LANGUAGE)Enum.Parse(typeof(ENUM_LANGUAGE), code))
                {
                    case ENUM_LANGUAGE.SCN: ACode = "简体中文"; break;
                    case ENUM_LANGUAGE.TCN: ACode = "繁體中文"; break;
                    case ENUM_LANGUAGE.EN: ACode = "English"; break;
                    case ENUM_LANGUAGE.FR: ACode = "Français"; break;
                    case ENUM_LANGUAGE.DE: ACode = "Deutsch"; break;
                    case ENUM_LANGUAGE.IT: ACode = "Italiano"; break;
                    case ENUM_LANGUAGE.KO: ACode = "한국어"; break;
                    case ENUM_LANGUAGE.JA: ACode = "日本語"; break;
                    case ENUM_LANGUAGE.ES: ACode = "Español"; break;
                    case ENUM_LANGUAGE.PT: ACode = "Português"; break;
                    case ENUM_LANGUAGE.RU: ACode = "Русский"; break;
                    case ENUM_LANGUAGE.TH: ACode = "ไทย"; break;
                    case ENUM_LANGUAGE.VI: ACode = "Tiếng Việt"; break;
                    case ENUM_LANGUAGE.AR: ACode = "ةيبرعلا"; break;
                    case ENUM_LANGUAGE.NL: ACode = "Nederlands"; break;
                    case ENUM_LANGUAGE.ID: ACode = "Bahasa Indonesia"; break;
                    case ENUM_LANGUAGE.DA: ACode = "Dansk"; break;
                    case ENUM_LANGUAGE.CS: ACode = "čeština"; break;
                    case ENUM_LANGUAGE.SK: ACode = "Slovenčina"; break;
                    case ENUM_LANGUAGE.AF: ACode = "Afrikaans"; break;
                    case ENUM_LANGUAGE.EU: ACode = "Euskara"; break;
                    case ENUM_LANGUAGE.BE: ACode = "беларуская"; break;
                    case ENUM_LANGUAGE.BG: ACode = "български"; break;
                    case ENUM_LANGUAGE.CA: ACode = "catalá"; break;
                    case ENUM_LANGUAGE.ET: ACode = "eesti"; break;
                    case ENUM_LANGUAGE.FO: ACode = "Faroese"; break;
                    case ENUM_LANGUAGE.FI: ACode = "Suomi"; break;
                    case ENUM_LANGUAGE.EL: ACode = "ελληνικά"; break;
                    case ENUM_LANGUAGE.HE: ACode = "עברית"; break;
                    case ENUM_LANGUAGE.HU: ACode = "Hungarian"; break;
                    case ENUM_LANGUAGE.IS: ACode = "íslenska"; break;
                    case ENUM_LANGUAGE.LV: ACode = "latviešu"; break;
                    case ENUM_LANGUAGE.LT: ACode = "Lietuvių"; break;
                    case ENUM_LANGUAGE.NO: ACode = "Norsk bokmal"; break;
                    case ENUM_LANGUAGE.PL: ACode = "Polski"; break;
                    case ENUM_LANGUAGE.RO: ACode = "româna"; break;
                    case ENUM_LANGUAGE.SR: ACode = "српски"; break;
                    case ENUM_LANGUAGE.SL: ACode = "Slovenščina"; break;
                    case ENUM_LANGUAGE.SV: ACode = "Svenska"; break;
                    case ENUM_LANGUAGE.TR: ACode = "Türkçe"; break;
                    case ENUM_LANGUAGE.UK: ACode = "українська"; break;

                }
            }
            catch (System.Exception)
            {
                // Returns the original full key, including its "Language_" prefix.
                return ACode;
            }

        }
        else
        {
            // Other keys are translated only while Multilingual.currentLanguage prints as "EN";
            // otherwise an error is logged and the key comes back unchanged.
            if (Multilingual.currentLanguage.ToString() == "EN")
            {
                ACode = Multilingual.GetLanguage(code);
            }
            else
                Debug.LogError("语种更换错误");
        }



        return ACode;
    }
    /// <summary>
    /// 读取系统运行环境，初始化为当前语言和文化
    /// </summary>
    private static void GetSystemCultrueInfo()
    {
        // The cast to Int32 checks the device language against the enum; a device language missing
        // from the enum falls back to EN.
        if (Enum.IsDefined(typeof(ENUM_LANGUAGE), (Int32)Application.systemLanguage))
        {
            Current = (ENUM_LANGUAGE)Application.systemLanguage;
        }
        else
        {
            Current = ENUM_LANGUAGE.EN;
        }
    }

	public static void Init()
	{
		// The guard means later Init calls neither reread PlayerPrefs nor overwrite a Current set
		// after the first call.
		if (!Inited)
		{
			Inited = true;

			if (!PlayerPrefs.HasKey("Language"))
			{
				// 第一获取环境语言
				GetSystemCultrueInfo();
				// Saving the detected language makes later launches take the stored value, even if
				// the device language changes.
				PlayerPrefs.SetInt("Language", (int)Current);
			}
			else
			{
				Current = (ENUM_LANGUAGE)PlayerPrefs.GetInt("Language");
			}

			Use_Comma_As_Decimal_Mark = PlayerPrefs.GetInt("Decimal_Mark", 0) == 1;
		}
	}

	private static bool Inited = false;
}
