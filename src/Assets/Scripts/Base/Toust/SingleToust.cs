/*
 * Animates one toast: it waits StayTimex seconds, then moves up and fades out over Timex seconds,
 * adds itself to Toust.ToustList and deactivates. Reset makes it ready to show again.
 */
using System;
using UnityEngine;

public class SingleToust : MonoBehaviour
{

    public float Timex;

    public float StayTimex;

    public RectTransform Rect;

    public UnityEngine.UI.Text Text;

    public UnityEngine.UI.Image img;

    /// <summary>
    /// Integer division makes this 63.
    /// </summary>
    public int ImgA = 255 / 4;

    public int TextA = 255;

    public int MoveDis = 100;

    public float TimeLimit = 1.0F;

    public float StayTimeLimit = 0.5F;

    void Update()
    {
        if (StayTimex > 0.0F)
        {
            StayTimex -= Time.deltaTime;
        }
        else
        {
            Timex -= Time.deltaTime;

            // Moves from y = 0 when Timex equals TimeLimit to y = MoveDis (100) when Timex reaches
            // 0.
            Rect.localPosition = new Vector3(0, (MoveDis - (Timex / TimeLimit) * MoveDis));
            // Cubic fade: with ImgA 63 the alpha starts at 1 - (1 - 63/255)^3 ≈ 0.57 and falls to
            // 0 as Timex reaches 0.
            img.color = new Color(0, 0, 0, 1 - (float)Math.Pow(1 - (ImgA * Timex / TimeLimit) / 255, 3));
            Text.color = new Color(255, 255, 255, 1 - (float)Math.Pow(1 - (TextA * Timex / TimeLimit) / 255, 3));

            if (Timex <= 0.0F)
            {
                Toust.ToustList.Add(this);
                gameObject.SetActive(false);
            }
        }
    }

    public void Reset()
    {
        StayTimeLimit = 0.0F;
        TimeLimit = 1.0F;

        img.color = new Color(0, 0, 0, 1 - (float)Math.Pow(1 - (float)(ImgA / 255F), 3));
        Text.color = new Color(255, 255, 255, 1 - (float)Math.Pow(1 - (float)(TextA / 255F), 3));
        Rect.localScale = Vector3.one;
        Rect.localPosition = Vector3.zero;

        // The fade restarts from full; Update uses Timex against TimeLimit.
        Timex = TimeLimit;
    }

}
