/*
 * Drives one row of the coin reward list during a fight. Show stacks the row into a slot chosen by
 * its count and labels it with the localized bones type. It also plays a big or small coin sound
 * at the 30-bone threshold, credits the coins to that side's panel and plays a coin effect. A
 * coroutine then waits 0.7 seconds, fades the row out over about 0.7 seconds, and hands it back to
 * FightRemindManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FightRemindItem : MonoBehaviour
{
    private float speed;

    private float height;

    private int index;
    public int Index { get { return index; } }

    private Text type;

    private Text Num;

    bool isLeft;

    private CanvasGroup canvasGroup;

    private RectTransform rectTransform;

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        type = transform.Find("Text").GetComponent<Text>();
        Num = transform.Find("Icon/CoinText").GetComponent<Text>();
        rectTransform = GetComponent<RectTransform>();

        // Row pitch is the item height plus a 5-unit gap.
        height = rectTransform.sizeDelta.y + 5;
        // Alpha units per second, so a full fade from 1 to 0 takes 0.7 seconds.
        speed = 1.0f / 0.7f;
    }

    public void Show(Define.Bones bones, int count, Transform parent, bool isLeft)
    {
        this.isLeft = isLeft;
        if (transform.parent != parent)
        {
            transform.parent = parent;
            transform.localScale = Vector3.one;
        }
        canvasGroup.alpha = 1;
        index = count;
        Vector2 v2 = rectTransform.anchoredPosition;
        // Rows stack upward from slot centers. With sizeDelta.y 40 the pitch is 45, so slot 2 sits
        // at 22.5 + 2 × 45 = 112.5.
        v2.y = height / 2 + count * (height);
        rectTransform.anchoredPosition = v2;
        if (bones != null)
        {
            type.text = Multilingual.GetLanguage("BonesType_" + bones.Type);
        }
        else
        {
            Debug.LogError("Bones参数是空的");
            // A null bones value returns the row to the manager at once, with no sound, coin
            // credit or effect.
            FightRemindManager.Instance.Remove(this, isLeft);
            return;
        }
        if (bones.bones >= 30)
        {
            SoundManager.instance.Play("coins_big");
        }
        else
        {
            SoundManager.instance.Play("coins_small");
        }
        CoinPanelController.Instance.AddCoin(isLeft, bones);
        Num.text = bones.bones.ToString();
        var eft = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "GoldCoin_eff", Num.transform.position, Quaternion.Euler(-90, 0, 0));
        eft.Play(transform, 1);
        eft.transform.localScale = Vector3.one;
        StartCoroutine(UpDate());
    }

    System.Collections.IEnumerator UpDate()
    {
        yield return new WaitForSeconds(0.7f);
        // The loop ends only when alpha reaches exactly 0; CanvasGroup clamps alpha to the 0..1
        // range, so the repeated subtraction lands on 0.
        while (canvasGroup.alpha != 0)
        {
            canvasGroup.alpha -= speed * Time.deltaTime;
            yield return null;
        }
        FightRemindManager.Instance.Remove(this, isLeft);
    }
}
