/*
 * Extends NoDrawingButton with an image created on demand, a pooled new-item effect and a pooled
 * lock effect. The image property and SetImageSize build a non-raycasting child Image the first
 * time one is needed. AddNewPropEffect and IsEnable each keep at most one effect, placed at a
 * local offset chosen by type. Destroying an effect clears its field so it can be created again.
 * Close deactivates the button and removes only the lock effect.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class ScrollButton : NoDrawingButton
{
    private Image _image;

    public Image image
    {
        get
        {
            if (_image == null)
            {
                CreateImage(out _image);
            }
            return _image;
        }
    }

    public enum NewEffectType
    {
        Tower, Other
    }

    public enum LockType
    {
        lockUI_hero_eff, lockUI_tower_eff,
    }

    public bool isEnable { get; private set; }

    public Effect newPropEffect { get; private set; }

    private Effect disableEffect;

    protected override void Awake()
    {
        base.Awake();
        // Replaces the base click event with a fresh one that has no listeners.
        buttonClick = new UnityEvent();
        isEnable = true;
    }

    private void CreateImage(out Image image)
    {
        var rect = new GameObject().AddComponent<RectTransform>();
        rect.SetParent(transform);
        image = rect.gameObject.AddComponent<Image>();
        // Raycasts are off so the generated image never intercepts clicks meant for the button.
        image.raycastTarget = false;
    }

    public void SetImageSize(Vector2 size)
    {
        if (_image == null)
        {
            CreateImage(out _image);
        }
        _image.rectTransform.sizeDelta = size;
    }

    public void AddNewPropEffect(NewEffectType type)
    {
        // Only one new-item effect exists at a time; a second call keeps the existing effect and
        // its position.
        if (newPropEffect != null)
        {
            return;
        }
        newPropEffect = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "ui_new_eff", transform.position, Quaternion.Euler(-90, 0, -90));
        newPropEffect.PlayAndDontDestroy(transform);
        newPropEffect.transform.localScale = Vector3.one;
        Vector3 pos;
        switch (type)
        {
            case NewEffectType.Tower:
                pos = new Vector3(-50, 300, 0);
                break;
            case NewEffectType.Other:
                pos = new Vector3(-50, 100, 0);
                break;
            default:
                pos = Vector3.zero;
                break;
        }
        newPropEffect.transform.localPosition = pos;
    }

    public void DeleteNewPropEffect(PropType type, string args)
    {
        if (newPropEffect == null)
        {
            Debug.LogError("新物品特效不存在");
            return;
        }
        // Clears the new flag in the hero list data before removing the effect. If no effect
        // exists, the call logs an error and does neither.
        HeroListInfo.Instance.DeleteNewProp(type, args);
        newPropEffect.Destroy();
        newPropEffect = null;
    }

    /// <summary>
    /// Removes the effect without touching hero list data, and does nothing when there is no
    /// effect.
    /// </summary>
    public void DeleteNewPropEffect()
    {
        if (newPropEffect != null)
        {
            newPropEffect.Destroy();
            newPropEffect = null;
        }
    }


    public void IsEnable(bool isEnable, LockType effect)
    {
        this.isEnable = isEnable;
        if (!isEnable)
        {
            // Repeated disable calls keep the first lock effect, even when a different lock type
            // is passed.
            if (disableEffect == null)
            {
                // The lock type's enum name doubles as the effect asset name.
                disableEffect = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", effect.ToString(), transform.position, Quaternion.identity);
                disableEffect.PlayAndDontDestroy(transform);
                disableEffect.transform.localPosition = GetEffectPosition(effect);
                disableEffect.transform.localScale = Vector3.one;
            }
        }
        else
        {
            if (disableEffect != null)
            {
                disableEffect.Destroy();
                disableEffect = null;
            }
        }
    }

    private Vector3 GetEffectPosition(LockType type)
    {
        switch (type)
        {
            case LockType.lockUI_hero_eff:
                return new Vector3(0, 16.0f, -100);
            case LockType.lockUI_tower_eff:
                return new Vector3(43.0f, 140f, 0.0f);
        }
        // Types without a case fall back to the parent's origin.
        return Vector3.zero;
    }

    public void Close()
    {
        gameObject.SetActive(false);
        if (disableEffect)
        {
            disableEffect.Destroy();
            disableEffect = null;
        }
    }
}
