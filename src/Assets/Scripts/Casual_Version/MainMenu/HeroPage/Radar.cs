// Missing from the first commit: the five-axis radar chart of a hero's stats on the hero page (hard, damage, wear, explosion, speed).
using UnityEngine;
using UnityEngine.UI;

public class Radar : MaskableGraphic
{
    //雷达图半径
    public float radius = 100;
    //各项数值(0-1)
    public float[] content = new float[5];
    //各顶点位置
    public Vector2[] points = new Vector2[5];

    public void setcontent(float[] num)
    {
        content = num;
        points = new Vector2[num.Length];
        for (int i = 0; i < num.Length; i++)
        {
            float angle = Mathf.PI / 2 - 2 * Mathf.PI * i / num.Length;
            points[i] = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius * Mathf.Clamp01(num[i]);
        }
        SetAllDirty();
    }
}
