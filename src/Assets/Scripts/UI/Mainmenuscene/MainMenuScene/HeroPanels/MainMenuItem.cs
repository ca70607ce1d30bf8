/*
 * Slides a menu bar vertically between its placed position and y = 0, using coroutines. Hide moves
 * it to zero with raycast blocking turned off. Show moves it back to the stored initial y and then
 * turns raycast blocking on again. Init must run first, since it records the start position, speed
 * and direction from the panel's moveTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuItem : MonoBehaviour
{

    public MainMenuPanel mainMenuPanel;
    private CanvasGroup canvasGroup;
    private RectTransform rectTransform;
    private float initY;
    private float speed;
    private float direction;
    private bool isHide;
    private bool isShow;

    public virtual void Init(MainMenuPanel panel, Transform parent,bool isZero)
    {
        canvasGroup = GetComponent<CanvasGroup>();
        mainMenuPanel = panel;
        rectTransform = GetComponent<RectTransform>();
        // Speed makes either slide take moveTime seconds, e.g. y = 200 with moveTime 0.5 gives 400
        // per second, and direction -1.
        speed = Mathf.Abs(rectTransform.anchoredPosition.y / panel.moveTime);
        initY = rectTransform.anchoredPosition.y;
        direction = -Mathf.Sign(rectTransform.anchoredPosition.y);
        if(isZero)
        {
            // With isZero the item starts in its hidden position at y = 0.
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, 0);
        }
    }

    public virtual IEnumerator Hide()
    {
        canvasGroup.blocksRaycasts = false;
        while (true)
        {
            var vec = rectTransform.anchoredPosition;
            vec.y += speed * direction * Time.deltaTime;
            rectTransform.anchoredPosition = vec;
            if (direction > 0)
            {
                if (vec.y >= 0)
                {
                    break;
                }
            }
            else
            {
                if (vec.y <= 0)
                {
                    break;
                }
            }
            yield return null;
        }
    }

    public virtual IEnumerator Show()
    {
        while (true)
        {
            var vec = rectTransform.anchoredPosition;
            vec.y -= speed * direction * Time.deltaTime;
            rectTransform.anchoredPosition = vec;
            if (direction > 0)
            {
                if (vec.y <= initY)
                {
                    // Show snaps to initY so the item ends exactly where Init found it.
                    vec.y = initY;
                    rectTransform.anchoredPosition = vec;
                    break;
                }
            }
            else
            {
                if (vec.y >= initY)
                {
                    vec.y = initY;
                    rectTransform.anchoredPosition = vec;
                    break;
                }
            }
            yield return null;
        }
        // Input returns only after the slide has finished.
        canvasGroup.blocksRaycasts = true;
    }


}
