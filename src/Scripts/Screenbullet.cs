/*
 * Scrolls the text left every physics step and destroys the object once LifeTime runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class Screenbullet : MonoBehaviour {

    public float Speed;
    public Text text;
    public float LifeTime = 5;

    void FixedUpdate()
    {
        LifeTime -= Time.fixedDeltaTime;
        if (LifeTime < 0)
        {
            Destroy(gameObject);
        }
        // Speed is counted per fixed step, not per second: Speed 2 with a 0.02 s step moves 100
        // units per second.
        text.rectTransform.anchoredPosition -= new Vector2(Speed, 0);
    }
}
