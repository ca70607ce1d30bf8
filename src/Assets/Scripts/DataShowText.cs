// Missing from the first commit: one damage number (pooled; GameController clears the pool).
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 伤害数字
/// </summary>
public class DataShowText : MonoBehaviour
{
    private const float showTime = 1f;

    private const float speed = 1f;

    private float timer;

    private float side;

    public void Show(bool isleft, Vector3 pos, string data)
    {
        GetComponent<Text>().text = data;
        transform.position = pos;
        side = isleft ? -1 : 1;
        timer = 0;
    }

    void Update()
    {
        timer += Time.deltaTime;
        transform.position += new Vector3(side * 0.5f, 1, 0) * speed * Time.deltaTime;
        if (timer >= showTime)
        {
            GenericityPool<DataShowText>.SaveGameObject(this);
        }
    }
}
