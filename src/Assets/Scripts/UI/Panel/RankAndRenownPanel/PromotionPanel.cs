/*
 * Shows the rank-up popup. Awake caches the child images, texts and particle effect, then disables
 * the component so Update does not run. Play reparents the panel if needed, shows it, plays the
 * effect and the sound, and, for a promotion, shows the previous and the current rank icons.
 * Update then hides the popup again on the next left mouse button release.
 */
using UnityEngine;
using UnityEngine.UI;
public class PromotionPanel : MonoBehaviour {
    /// <summary>
    /// This flag is static, so it is shared by every instance: the first Play call in the process
    /// only sets it and returns without showing anything.
    /// </summary>
    static bool isFirst = false;
    Image left;
    Image right;
    Text rankUp_1;
    Text rankUp_2;
    ParticleSystem particle;
    CanvasGroup cg;


    public void Awake()
    {
        cg = GetComponent<CanvasGroup>();
        particle = transform.Find("Reminder_Promotion_eff_new").GetComponent<ParticleSystem>();
        left = transform.Find("Left").GetComponent<Image>();
        right = transform.Find("Right").GetComponent<Image>();
        rankUp_1 = transform.Find("Text").GetComponent<Text>();
        rankUp_2 = transform.Find("Text/Text").GetComponent<Text>();
        enabled = false;
        SetText();
    }
    void SetText() {
        rankUp_1.text = Multilingual.GetLanguage("Rank_Up_1");
        // Ranks below 7 use the Rank_Up_2 text; rank 7 and above use Rank_Up_3.
        rankUp_2.text = Multilingual.GetLanguage(RankFameManager.Instance.CurrentRank<7?"Rank_Up_2": "Rank_Up_3");
    }

    public void Play(Transform parent, bool isUp,CanvasGroup cg)
    {
        if (!isFirst)
        {
            isFirst = true;
            return;
        }

        // The cg argument is kept only when the object had no CanvasGroup of its own.
        if (this.cg == null)
        {
            this.cg = cg;
        }
        // The position reset to (0, 0, -100) happens only when the parent actually changes, so
        // replaying under the same parent keeps any current position.
        if (transform.parent != parent)
        {
            transform.SetParent(parent, false);
            transform.localPosition = new Vector3(0, 0, -100);
        }
        enabled = true;
        gameObject.SetActive(true);


        particle.Play();
        if (isUp)
        {
            // 修改图片
            left.sprite = RankFameManager.Instance.RankIconSprites[RankFameManager.Instance.LastRank - 1];
            right.sprite = RankFameManager.Instance.RankIconSprites[RankFameManager.Instance.CurrentRank - 1];
        }
        SoundManager.instance.Play("teamLvUP");
        // The captions are re-read here because CurrentRank may have crossed the rank 7 threshold
        // since Awake.
        SetText();
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            gameObject.SetActive(false);
            enabled = false;
        }
    }
}
