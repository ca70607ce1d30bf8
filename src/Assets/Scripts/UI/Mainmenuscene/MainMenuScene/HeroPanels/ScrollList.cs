/*
 * Abstract base for horizontally scrolling selection lists on the hero screen. OnStart caches the
 * ScrollRect and its grid content, parks the list off screen and hooks scroll changes. Derived
 * lists implement Show and Hide and can override OnSelectClick and the empty ScrollMoveLeft and
 * ScrollMoveRight hooks. Button clicks play a sound and then refresh the bottom bar's confirm
 * button. Helpers set a button's lock state, its new-item effect and a pooled selection highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class ScrollList : MonoBehaviour
{
    public RectTransform rectTransform;
    protected Transform content;
    protected GridLayoutGroup group;
    protected RectTransform groupRect;
    protected ScrollRect scrollRect;
    protected Effect selectEffect;
    protected Vector2 interval;
    protected int maxNum;
    protected int scrollMoveNum;
    protected int scrollIndex;
    protected int scrollCount;
    protected HeroTopLeftItem top;
    public abstract void Show();
    public abstract void Hide();

    public virtual void OnStart(HeroTopLeftItem top)
    {
        this.top = top;
        // Lists of up to 9 items are clamped by SetScrollRect; a scrollMoveNum of -1 blocks
        // ScrollMoveRight.
        maxNum = 9;
        scrollMoveNum = -1;
        scrollIndex = 1;
        content = transform.Find("Content").transform;
        rectTransform = GetComponent<RectTransform>();
        group = content.GetComponent<GridLayoutGroup>();
        groupRect = group.GetComponent<RectTransform>();
        scrollRect = GetComponent<ScrollRect>();
        rectTransform.anchoredPosition = new Vector3(0, 5000, 0);
        scrollRect.onValueChanged.AddListener(OnScrollValueChanged);
        HeroListInfo.Instance.OnWriteNewHeroInfo += new HeroListInfo.onWriteNewHeroInfo(SaveSelectInfo);
    }

    protected void OnScrollValueChanged(Vector2 vec)
    {
        // Does nothing once the content is scrolled past its full width while scrollIndex equals
        // scrollCount.
        if (groupRect.anchoredPosition.x <= -groupRect.sizeDelta.x && scrollIndex == scrollCount)
        {
            return;
        }
        if (groupRect.anchoredPosition.x >= interval.x)
        {
            return;
        }
        // Thresholds are multiples of interval.x, e.g. with interval.x 100 and scrollMoveNum -1, x
        // below -100 calls ScrollMoveLeft.
        if (groupRect.anchoredPosition.x < scrollMoveNum * interval.x)
        {
            ScrollMoveLeft();
        }
        else if (groupRect.anchoredPosition.x > (scrollMoveNum + 1) * interval.x && scrollMoveNum != -1)
        {
            ScrollMoveRight();
        }
    }

    protected virtual void ScrollMoveLeft()
    { }

    protected virtual void ScrollMoveRight()
    { }

    public void onSelectClick(ScrollButton button, string args)
    {
        SoundManager.instance.Play("btn-selectHero");
        OnSelectClick(button, args);
    }

    /// <summary>
    /// The base version refreshes the confirm button for the current hero; heroBottom must be a
    /// HeroBottomItem or the cast throws.
    /// </summary>
    public virtual void OnSelectClick(ScrollButton button, string args)
    {
        ((HeroBottomItem)top.mainMenuPanel.heroBottom).SetSuerBtnEnable(button.isEnable);
    }

    public void CheckLock(ScrollButton button, string args)
    {
        ((HeroBottomItem)top.mainMenuPanel.heroBottom).SetSuerBtnEnable(button.isEnable);
    }

    protected void CheckItemIsNewProp(ScrollButton button,PropType type,string args)
    {
        if (button.newPropEffect)
        {
            button.DeleteNewPropEffect(type,args);
        }
    }

    protected void SaveSelectInfo()
    { }

    protected virtual void SetSelectButtonEffect(Transform button)
    {
        if (selectEffect == null)
        {
            // The highlight is taken from the pool once and then reused, and it is reparented only
            // when the selected button changes.
            selectEffect = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Choose_01", Vector3.zero, Quaternion.identity);
        }
        if (selectEffect.transform.parent != button)
        {
            selectEffect.PlayAndDontDestroy(button.transform);
        }
        selectEffect.transform.localPosition = new Vector3(0, 0, 200);
    }

    protected void SetScrollRect(int length)
    {
        // Up to maxNum items fit without overscroll; longer lists get elastic movement with low
        // elasticity.
        if (length <= maxNum)
        {
            scrollRect.movementType = ScrollRect.MovementType.Clamped;
        }
        else
        {
            scrollRect.movementType = ScrollRect.MovementType.Elastic;
            scrollRect.elasticity = 0.05f;
        }
    }

    protected void CheckContainsProp(ScrollButton button,ScrollButton.LockType lockType,ScrollButton.NewEffectType effectType,PropType propType,bool isEnable,string newPropKey)
    {
        button.IsEnable(isEnable,lockType);
        // The lock state is applied first, then the new-item marker is added or removed to match
        // HeroListInfo's record.
        if(HeroListInfo.Instance.IsContainsProp(propType, newPropKey))
        {
            button.AddNewPropEffect(effectType);
        }
        else
        {
            button.DeleteNewPropEffect();
        }
    }

}
