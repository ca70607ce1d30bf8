/*
 * Floating hp bar and bullet pip row for one shooter. Init makes one Image per bullet and lays
 * them right to left, mirroring the bar for the left side. InitHp sets up an hp-only bar, after
 * which every bullet method returns at once. ReduceHaemal sets the front bar and animates the back
 * bar down while fading it; OnDisable stops that and snaps the back bar to the front.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UiDisplay : MonoBehaviour
{
    string currentScene;

    /// <summary>
    /// Computed outside "daytime_nobody" but not read again here.
    /// </summary>
    Vector3 skillBtnPos;

    [SerializeField]
    float gradualValue = 0.05f;

    [SerializeField]
    Image blackBottom;

    [SerializeField]
    Image Hp;

    [SerializeField]
    Image HpBottom;

    bool isLeft;

    [SerializeField]
    Sprite bulletFull;

    [SerializeField]
    Sprite bulletEmpty;

    int bulletCapacity;

    int bulletNum;

    /// <summary>
    /// True only after Init; guards all bullet methods, so bars set up through InitHp never touch
    /// pips.
    /// </summary>
    bool isInitBullet;

    [SerializeField]
    List<Image> bulletSprites = new List<Image>();

	public void Init(ShootBehaviour sb)
    {
        isLeft = sb.operation.isLeft;
        isInitBullet = true;
        currentScene = GameController.Instance.currentScene;
        if (currentScene != "daytime_nobody")
        {
            skillBtnPos = UiController.Instance.leftMoveButton.transform.position - new Vector3(2f, 0, 0);
        }
        if (GameController.connected)
        {
            // Integer division of the network max bullets by shots per fire; e.g. 12 / 3 gives 4
            // pips, 10 / 3 gives 3.
            bulletCapacity = (int)(isLeft ? CrossScene.LeftInfo.Current.MaxBullet.Value : CrossScene.RightInfo.Current.MaxBullet.Value) / sb.hero.fireNum;
        }
        else
        {
            bulletCapacity = sb.bulletCapacity;
        }
        bulletNum = bulletCapacity;
        Vector3 firstPos = new Vector3(27.8f, -9.3f, 0);
        for (int i = 0; i < bulletNum; i++)
        {
            Image tempImage = new GameObject("bullet").AddComponent<Image>();
            tempImage.sprite = bulletFull;
            tempImage.transform.SetParent(transform);
            // Each pip sits 10.3 units left of the one before, so the third pip is at x = 7.2.
            tempImage.transform.localPosition = firstPos - new Vector3(10.3f * i, 0, 0);
            tempImage.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
            bulletSprites.Add(tempImage);
        }
        transform.localEulerAngles = Vector3.zero;
        HpBottom.fillAmount = 1;
        Hp.fillAmount = 1;

        if (isLeft)
        {
            // A negative x scale mirrors the left bar so its pips run the other way.
            transform.localScale = new Vector3(-2.5f, 2.5f, 1f);
        }
        else
        {
            transform.localScale = new Vector3(2.5f, 2.5f, 1);
        }
        SetBulletNum();
        gameObject.SetActive(true);
        blackBottom.gameObject.SetActive(false);
    }

    public void InitHp(bool isleft)
    {
        transform.localScale = new Vector3(isleft ? -1 : 1, 1, 1);
        isInitBullet = false;
        HpBottom.fillAmount = 1;
        Hp.fillAmount = 1;

    }
    
    /// <summary>
    /// 设置血条位置
    /// </summary>
    /// <param name="vec">将要显示的位置</param>
    public void SetHaemalPosition(Vector3 vec)
    {
        transform.position = vec;
    }
    /// <summary>
    /// 减少血
    /// </summary>
    /// <param name="value">0-1</param>
    public void ReduceHaemal(float value)
    {
        Hp.fillAmount = value;
        if (gameObject.activeSelf)
        {
            // Started by name so OnDisable can stop it by the same name; an inactive bar only sets
            // the front fill.
            StartCoroutine("UiGradual", value);
        }
    }
    /// <summary>
    /// 设置血的多少
    /// </summary>
    /// <param name="value">0-1</param>
    public void SetHeamal(float value)
    {
        Hp.fillAmount = value;
        HpBottom.fillAmount = value;
    }

    /// <summary>
    /// Ui渐变
    /// </summary>
    /// <param name="targetValue">目标值</param>
    IEnumerator UiGradual(float targetValue)
    {
        Color tempColor = HpBottom.color;

        // Alpha step per frame is gradualValue / (current fill - target); e.g. 1 to 0.5 in 0.05
        // steps is 10 steps, losing 0.1 alpha each.
        float sub = 1 / ((HpBottom.fillAmount - targetValue) / gradualValue);

        while (true)
        {
            //渐变的时间间隔
            HpBottom.fillAmount -= gradualValue;

            tempColor.a -= sub;

            HpBottom.color = tempColor;

            // The last step may overshoot, so the fill is clamped to the target before leaving.
            if (HpBottom.fillAmount <= targetValue)
            {
                HpBottom.fillAmount = targetValue;
                break;
            }

            // The same value sets both the fill step and the wait, so about 0.05 fill drops per
            // 0.05 s.
            yield return new WaitForSeconds(gradualValue);
        }

        // Alpha is restored for the next hit.
        HpBottom.color = Color.white;
    }

    /// <summary>
    /// 改变一张图片贴图
    /// </summary>
    /// <param name="image">图片组件</param>
    /// <param name="sprite">空或满的图片</param>
    void ChangeBulletImage(Image image, Sprite sprite)
    {
        image.sprite = sprite;
    }

    /// <summary>
    /// 设置子弹个数
    /// </summary>
    public void SetBulletNum()
    {
        if (!isInitBullet)
            return;

        // Refills every pip up to capacity and reactivates any that were hidden.
        bulletNum = bulletCapacity;
        for (int i = 0; i < bulletCapacity; i++)
        {
            bulletSprites[i].gameObject.SetActive(true);
            ChangeBulletImage(bulletSprites[i], bulletFull);
        }
    }

    /// <summary>
    /// 设置子弹个数
    /// </summary>
    public void SetBulletNum(int bulletCapacity)
    {
        if (!isInitBullet)
            return;

        Vector3 firstPos = new Vector3(27.8f, -9.3f, 0);
        // Only adds empty pips from the old capacity up to the new one; a smaller value adds none
        // but still lowers capacity.
        for (int i = this.bulletCapacity; i < bulletCapacity; i++)
        {
            Image tempImage = new GameObject("bullet").AddComponent<Image>();
            tempImage.sprite = bulletEmpty;
            tempImage.transform.SetParent(transform);
            tempImage.transform.localPosition = firstPos - new Vector3(10.3f * i, 0, 0);
            tempImage.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
            bulletSprites.Add(tempImage);
        }
        this.bulletCapacity = bulletCapacity;
    }

    /// <summary>
    /// 充满子弹
    /// </summary>
    void FillBullet(int currentBullet)
    {
        if (!isInitBullet)
            return;

        // Lights pips from the current count up to the new count; e.g. 2 to 4 fills indexes 2 and
        // 3.
        for (int i = bulletNum; i < currentBullet; i++)
        {
            ChangeBulletImage(bulletSprites[i], bulletFull);
        }
        bulletNum = currentBullet;
    }

    void DecreaseBullet(int currentBullet)
    {
        if (!isInitBullet)
            return;

        // Darkens from the last full pip down to the new count; e.g. 4 to 1 empties indexes 3, 2
        // and 1.
        for (int i = bulletNum - 1; i >= currentBullet; i--)
        {
            ChangeBulletImage(bulletSprites[i], bulletEmpty);
        }
        bulletNum = currentBullet;
    }

    public void SetBulletImage(int currentBullet)
    {
        if (!isInitBullet)
            return;

        // Equal counts go to DecreaseBullet, whose loop then runs zero times.
        if (bulletNum < currentBullet)
        {
            FillBullet(currentBullet);
        }
        else
        {
            DecreaseBullet(currentBullet);
        }
    }

    /// <summary>
    /// 摧毁UI血条和子弹
    /// </summary>
    public void Destroy()
    {
        // The one-argument call resolves to Object.Destroy, not this method, and removes the whole
        // bar with its pips.
        Destroy(gameObject);
    }

    private void OnDisable()
    {
        StopCoroutine("UiGradual");
        // The back bar is snapped to the front so a stopped fade leaves no stale damage shown.
        HpBottom.fillAmount = Hp.fillAmount;
    }
}
