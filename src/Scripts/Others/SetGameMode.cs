using UnityEngine;
using Define;

public class SetGameMode : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 简洁模式
    /// </summary>
    public void setmode1()
    {
        Debug.Log("设置游戏模式1");
    }

    /// <summary>
    /// 对战模式
    /// </summary>
    public void setmode2()
    {

    }

    /// <summary>
    /// 标准模式
    /// </summary>
    public void setmode3()
    {

    }

    /// <summary>
    /// 大战模式
    /// </summary>
    public void setmode4()
    {

    }
}
