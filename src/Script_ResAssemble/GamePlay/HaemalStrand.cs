/*
 * Health bar UI for one fighter. Awake looks up the child texts and images by name, and Init fills
 * them from the left or right player's data. ReduceHaemal sets the front fill to the new ratio and
 * starts UiGradual, which drains the background fill toward targetValue to show the lost hp.
 * isGradua marks that a drain is running, so a new one is not started on top. SetHeamal stops the
 * drain and sets both fills at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HaemalStrand : MonoBehaviour {

    private Image HpFill;       // 血量
    private Image HpBottom;     // 血槽  
    private Image Icon;         // 血条ICON
    private Image FameIcon;     // 声望排行图标
    private Text Name;          // 姓名
    private Text Title;         // 称号
    private Text Rank;          // 排行
    private float gradualValue = 0.008f;
    private float targetValue;
    public bool isGradua;       //是否在渐变状态

    private Text hpRatioText;

    void Awake()
    {
        // Each named child must exist with the right component, or Find or GetComponent returns
        // null and this line throws.
        Name = this.transform.Find("Name").GetComponent<Text>();
        Title = this.transform.Find("Title").GetComponent<Text>();
        HpFill = this.transform.Find("Fill").GetComponent<Image>();
        Icon = this.transform.Find("Icon").GetComponent<Image>();
        HpBottom = this.transform.Find("Bg").GetComponent<Image>();
        hpRatioText = this.transform.Find("HpRatio").GetComponent<Text>();
        Rank = this.transform.Find("RankLevel").GetComponent<Text>();
        FameIcon = this.transform.Find("FameIcon").GetComponent<Image>();
        isGradua = false;
    }

    /// <summary>
    /// Fills the labels and icons, then the hp text, with both hp values cut to int.
    /// </summary>
    public void Init(bool isLeft, HeroType herotype,float currentHp,float hp, bool setIcon = true)//初始化按照左右来
    {
        Init(isLeft, herotype, setIcon );
        SetHpRatio((int)currentHp, (int)hp);
    } 

    public void Init(bool isLeft, HeroType herotype, bool setIcon = true)//初始化按照左右来
    {
        // The left rank comes from templeft's fame when present, else from AllInfo's honor; the
        // right side works it out again below.
        int rank = RankFameManager.Instance.GetRankLevelByFame(CrossScene.templeft != null ? CrossScene.templeft.Fame : CrossScene.AllInfo.Honor);
        if (isLeft)
        {
            // Left labels are filled only when OnlyCode is not empty; otherwise they keep their
            // current text.
            if (!string.IsNullOrEmpty(CrossScene.AllInfo.OnlyCode))
            {
                Name.text = CrossScene.AllInfo.Name;
                string temp = null;
                if (CrossScene.templeft != null)
                {
                    if (CrossScene.templeft.IsTitleRandom)
                    {
                        Title.color = Color.yellow;
                    }
                    else
                    {
                        // Titles that are not random get this fixed blue; random titles are
                        // yellow.
                        Title.color = new Color32(54, 163, 255, 255);
                    }
                    temp = CrossScene.templeft.Title;
                }
                else
                {
                    if(CrossScene.AllInfo.title.isRandom == 0)
                    {
                        Title.color = new Color32(54, 163, 255, 255);
                    }
                    else
                    {
                        Title.color = Color.yellow;
                    }
                    // The title is stored as a character collection, so it is joined into one
                    // string.
                    temp = string.Concat(CrossScene.AllInfo.title.title.ToArray());
                }

                Title.text = temp;

                Rank.color = rank <= 6?Color.blue : Color.yellow;
                Rank.text = string.Empty;
            }
        }
        else
        {
            // The right rank comes from the opponent's fame when connected, from the AI rank in
            // the "networking" scene, and is 1 otherwise.
            rank = GameController.connected? RankFameManager.Instance.GetRankLevelByFame(CrossScene.tempright.Fame) : GameController.Instance.currentScene == "networking" ? AiMatching.Instance.rank : 1;
            if (GameController.connected)
            {
                Name.text = CrossScene.tempright.Name;
                if(CrossScene.tempright.IsTitleRandom)
                {
                    Title.color = Color.yellow;
                }
                else
                {
                    Title.color = new Color32(54, 163, 255, 255);
                }
                Title.text = CrossScene.tempright.Title;
            }
            else if (!string.IsNullOrEmpty(CrossScene.AllInfo.OnlyCode))
            {
                // With no AI name, the right player is shown as the player's own name plus "
                // clone".
                Name.text = !string.IsNullOrEmpty(AiMatching.Instance.aiName) ? AiMatching.Instance.aiName : CrossScene.AllInfo.Name+" clone";
                Title.text = CrossScene.templeft != null ? CrossScene.templeft.Title : string.Concat(CrossScene.AllInfo.title.title.ToArray());
            }
            Rank.text = string.Empty;
        }
        // Ranks start at 1, so rank 1 picks sprite 0, and the rank must lie between 1 and the
        // number of sprites.
        FameIcon.sprite = RankFameManager.Instance.RankIconSprites[rank - 1];

        if (setIcon)
        {
            Icon.sprite = Singleton<HeroManager>.Instance.GetHeroIcon(herotype);
        }
    }

    public void ChangeIcon(HeroType herotype)
    {
        Icon.sprite = Singleton<HeroManager>.Instance.GetHeroIcon(herotype);
    }

    void OnDestroy()
    {
        StopCoroutine("UiGradual");
    }
    /// <summary>
    /// 减少血condition
    /// </summary>
    /// <param name="hp"></param>
    public void ReduceHaemal(float currentHp, float hp)
    {
        SetHpRatio((int)currentHp, (int)hp);
        // Ratio of current to max hp, e.g. 300 of 1000 gives 0.3; a max hp of 0 gives infinity or
        // NaN.
        float value = currentHp / hp;
        HpFill.fillAmount = value;
        targetValue = value;
        // A coroutine can start only on an active object. If a drain is already running it picks
        // up the new targetValue, since it reads that field on every step.
        if (gameObject.activeSelf && !isGradua)
        {
            StartCoroutine("UiGradual");
        }
    }
    /// <summary>
    /// 直接设置血量
    /// </summary>
    /// <param name="value"></param>
    public void SetHeamal(float value)
    {
        // Clearing isGradua lets the next ReduceHaemal start a new drain.
        isGradua = false;
        HpFill.fillAmount = value;
        HpBottom.fillAmount = value;
    }
    /// <summary>
    /// 重载直接设置血量方法
    /// </summary>
    public void SetHeamal(float currentHp, float maxHp)
    {
        // Stopping by name works because UiGradual was started with the string overload.
        StopCoroutine("UiGradual");
        SetHeamal(currentHp / maxHp);
        SetHpRatio((int)currentHp, (int)maxHp);
    }

    public void SetHpRatio(int currentHp, int maxHp)
    {
        // Negative hp is shown as 0, e.g. -15 of 1000 shows "0/1000".
        hpRatioText.text = (currentHp < 0 ? 0 : currentHp) + "/" + maxHp;
    }

    public void SetName(string name)
    {
        Name.text = name;
    }
    /// <summary>
    /// 渐变消失条
    /// </summary>
    /// <returns></returns>
    IEnumerator UiGradual()
    {
        isGradua = true;
        // Short delay so the front fill drops first and the background follows after it.
        yield return new WaitForSeconds(0.2f);
        while (true)
        {
            // Drops 0.008 per step and waits 0.008 s between steps; e.g. going from 1.0 to 0.7
            // takes 38 steps, though each wait lasts at least one frame.
            HpBottom.fillAmount -= gradualValue;
            // If hp went up, the background already sits below the target, so the first step snaps
            // it to the target.
            if (HpBottom.fillAmount <= targetValue)
            {
                HpBottom.fillAmount = targetValue;
                break;
            }
            yield return new WaitForSeconds(gradualValue);
        }
        // Cleared only when the drain finishes normally; SetHeamal clears the flag itself when it
        // stops the coroutine.
        isGradua = false;
    }
}
