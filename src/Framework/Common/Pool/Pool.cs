/*
 * Pools plain GameObjects under a name built from the folder and the normalized prefab name; new
 * instances are renamed to that key, so SaveGameObject, which files objects under their current
 * name, puts them back where GetGameObject looks.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool : MonoBehaviour
{
    static Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

    public static GameObject GetGameObject(string folderName, string preName, Vector3 vec, Quaternion qua)
    {
        // Prefab names are normalized: "0" becomes "Default", and names under three characters are
        // left-padded with zeros, e.g. "7" becomes "007" and "42" becomes "042".
        if (preName == "0")
        {
            preName = "Default";
        }

        if (preName.Length < 3)
        {
            string str = string.Empty;
            for (int j = 0; j < 3 - preName.Length; j++)
            {
                str += "0";
            }
            preName = str + preName;
        }

        GameObject g;
        // Folder and name are joined without a separator, so this key differs from the load path
        // folderName/preName.
        string goName = folderName + preName + "(Clone)";
        //检测缓存池中是否有id的attach
        if (pool.ContainsKey(goName) && pool[goName].Count > 0)
        {
            g = pool[goName][0];
            pool[goName].RemoveAt(0);
            g.transform.position = vec;
            g.transform.eulerAngles = qua.eulerAngles;
            g.SetActive(true);
        }
        else
        {
            Debug.LogError("preName + " + preName);
            g = Instantiate(Resources.Load(folderName + "/" + preName), vec, qua) as GameObject;
            g.name = goName;
        }
        return g;
    }

    public static void SaveGameObject(GameObject go)
    {
        string name = go.name;

        if (pool.ContainsKey(name))
        {
            pool[name].Add(go);
        }
        else
        {
            pool.Add(name, new List<GameObject>() { go });
        }

        go.SetActive(false);
    }

    public static void Clear()
    {
        pool.Clear();
    }
}
