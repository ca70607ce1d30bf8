// Missing from the first commit: the damage numbers over the heroes (UiController.DisplayDataShow), pooled DataShowText items.
using UnityEngine;

/// <summary>
/// 伤害数据显示
/// </summary>
public class DataShow : MonoBehaviour
{
    public void DisplayDataText(bool isleft, Vector3 pos, string data)
    {
        DataShowText text = GenericityPool<DataShowText>.GetGameObject("UIPanel/UIItem", "DataShowText", pos, Quaternion.identity);
        text.transform.SetParent(transform);
        text.Show(isleft, pos, data);
    }
}
