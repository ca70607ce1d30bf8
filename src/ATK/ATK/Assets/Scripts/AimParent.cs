/*
 * Component with empty Start and Update that does no work of its own.
 */
using UnityEngine;

/// <summary>
/// 瞄准点的父物体，这个是瞄准点中心对象的父物体
/// </summary>
public class AimParent : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
