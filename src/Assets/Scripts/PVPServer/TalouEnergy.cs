using UnityEngine;
using UnityEngine.UI;


public class TalouEnergy : MonoBehaviour
{
    /// <summary>
    /// 能源图片
    /// </summary>
    [SerializeField] public GameObject on;
    /// <summary>
    /// 空的
    /// </summary>
    [SerializeField] GameObject off;
    /// <summary>
    /// 开关能源
    /// </summary>
    /// <param name="on"></param>
    public void SetToggle(bool on)
    {
        if (on)
        {
            this.on.transform.localScale = Vector3.one;
        }
        else
        {
            this.on.transform.localScale = Vector3.zero;
        }
    }
}
