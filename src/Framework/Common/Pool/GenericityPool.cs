/*
 * Recycles components of type T by keying inactive instances on their GameObject name.
 * GetGameObject reuses one saved under preName plus Unity's "(Clone)" suffix, or else loads and
 * instantiates the prefab. SaveGameObject deactivates an object and files it under its current
 * name.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenericityPool<T> where T : Component
{
    static readonly object obj = new object();

    static Dictionary<string, List<T>> pool = new Dictionary<string, List<T>>();


    /// <summary>
    /// Always creates a fresh instance and bypasses the pool.
    /// </summary>
    public static T Instantiate(string folderName, string preName, Vector3 vec, Quaternion qua) 
    {
        return GameObject.Instantiate<T>(Resources.Load<T>(folderName + "/" + preName), vec, qua);
    }

    public static T GetGameObject(string folderName, string preName, Vector3 vec, Quaternion qua)
    {
        T t;
        string goName = preName + "(Clone)";
        if (pool.ContainsKey(goName) && pool[goName].Count > 0)
        {
            // Takes the oldest saved instance and moves it to the requested position and rotation
            // before reactivating it.
            t = pool[goName][0];
            pool[goName].RemoveAt(0);
            t.transform.position = vec;
            t.transform.eulerAngles = qua.eulerAngles;
            t.gameObject.SetActive(true);
        }
        else
        {
            t = GameObject.Instantiate<T>(Resources.Load<T>(folderName + "/" + preName), vec, qua);
        }
        return t;
    }

    public static void SaveGameObject(T go)
    {
        string name = go.gameObject.name;
        if (pool.ContainsKey(name))
        {
            pool[name].Add(go);
        }
        else
        {
            pool.Add(name, new List<T>() { go });
        }
        go.gameObject.SetActive(false);
    }

    /// <summary>
    /// 清空对象池
    /// </summary>
    public static void Clear()
    {
        pool.Clear();
    }
}
