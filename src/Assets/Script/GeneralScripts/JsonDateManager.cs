// Missing from the first commit: the JSON tables of the battle (HeroInfo, SkinPropertyInfo, HeroSkillInfo, TalentInfo,
// WeaponSize), each {"content": [rows]} in Resources/GameData/Json, and the look-up of one row by a key column.
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Json数据管理
/// </summary>
public class JsonDateManager : Singleton<JsonDateManager>
{
    public JObject HeroInfo;
    public JObject SkinPropertyInfo;
    public JObject HeroSkillInfo;
    public JObject TalentInfo;
    public JObject WeaponSize;

    /// <summary>
    /// 加载所有表
    /// </summary>
    public void LoadInfo()
    {
        HeroInfo = Load("HeroInfo");
        SkinPropertyInfo = Load("SkinPropertyInfo");
        HeroSkillInfo = Load("HeroSkillInfo");
        TalentInfo = Load("TalentInfo");
        WeaponSize = Load("WeaponSize");
    }

    private JObject Load(string name)
    {
        TextAsset text = Resources.Load<TextAsset>("GameData/Json/" + name);
        if (text == null)
        {
            Debug.LogError(name + " 表不存在");
            return new JObject(new JProperty("content", new JArray()));
        }
        return JObject.Parse(text.text);
    }

    /// <summary>
    /// 取出表中key列等于value的那一行
    /// </summary>
    public void GetInfo<T>(ref T info, JObject table, string key, string value)
    {
        if (table == null)
        {
            Debug.LogError("表没有加载");
            return;
        }
        foreach (JToken row in table["content"])
        {
            if ((string)row[key] == value)
            {
                info = row.ToObject<T>();
                return;
            }
        }
        Debug.LogError(value + " 不存在");
    }
}
