// Missing from the first commit: the PVE tables (EnemyObject, BossConfig, AttackKind), each read once from Resources/Define/<type name>.json, a JSON object of rows by key.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public static class LoadDefineFile<T>
{
    private static Dictionary<string, object> dataDict;

    public static Dictionary<string, object> DataDict
    {
        get
        {
            if (dataDict == null)
            {
                dataDict = new Dictionary<string, object>();
                TextAsset text = Resources.Load<TextAsset>("Define/" + typeof(T).Name);
                if (text == null)
                {
                    Debug.LogError(typeof(T).Name + " 配置表不存在");
                    return dataDict;
                }
                foreach (var kvp in JsonConvert.DeserializeObject<Dictionary<string, T>>(text.text))
                {
                    dataDict.Add(kvp.Key, kvp.Value);
                }
            }
            return dataDict;
        }
    }
}
