/*
 * Gives any type with a public parameterless constructor one lazily created shared instance
 * through Instance. A second null check inside the lock stops a thread that waited on the lock
 * from creating another object.
 */
using UnityEngine;

/// <summary>
/// 单例
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class Singleton<T> where T:new()
{
    /// <summary>
    /// Static fields of a generic class exist once per closed type, so each T has its own lock and
    /// instance.
    /// </summary>
    private static readonly object obj = new object();
    private static T instance;
    protected Singleton()
    {}
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                lock (obj)
                {
                    if (instance == null)
                    {
                        instance = new T();
                    }
                }
            }
            return instance;
        }
    }
}
