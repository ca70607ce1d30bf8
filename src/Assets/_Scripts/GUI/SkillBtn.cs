/*
 * Drives one hero skill button. Awake finds the CD, on-icon, off-icon and disable-mask images
 * among the button's children and loads the hero skill sprites. SetSkillIcon then picks a hero's
 * sprite, and the CD, interactable and pointer handlers keep the button state consistent. While
 * the CD image is shown the button cannot be made interactable, and a press swaps the on icon for
 * the off icon until release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>英雄技能按钮组件</summary>
public class SkillBtn : UnityEngine.MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private UnityEngine.UI.Button skillBtn; //按钮组件
    private UnityEngine.UI.Image CD; //CD条

    private UnityEngine.UI.Image skillOnIcon; //启动时技能图标
    private UnityEngine.UI.Image skillOffIcon; //关闭时技能图标
    private UnityEngine.UI.Image disable;//禁用按钮遮罩

    private List<Sprite> sprites;

    public bool interactable
    {
        get { return skillBtn.interactable; }
        set { SetInteractable(value); }
    }

    /// <summary>
    /// The cooldown counts as running exactly while the CD image's object is active.
    /// </summary>
    public bool cDActive
    {
        get { return CD.gameObject.activeSelf; }
    }

    void Awake()
    {
        skillBtn = GetComponent<Button>(); 
        CD = transform.Find("CD").GetComponent<Image>(); 

        skillOnIcon = transform.Find("SkillOnIcon").GetComponent<Image>(); 
        skillOffIcon = transform.Find("SkillOffIcon").GetComponent<Image>(); 
        disable = transform.Find("Disable").GetComponent<Image>(); 


        //加载技能资源
        sprites = Resources.Load<ResourcesAssets>("Image/HeroSkill/HeroSkill").Sprites;
    }

    public void AddListener(UnityAction call)
    {
        skillBtn.onClick.AddListener(call);
    }

    public void SetSkillIcon(string hero)
    {
        // For example, hero "Archer" gives "Skill_Archer". If no sprite has that name, all three
        // images keep their current sprite.
        string skillName = "Skill_" + hero;//技能名称

        //替换按钮图标
        foreach (Sprite s in sprites)
        {
            if (s.name.Equals(skillName))
            {
                CD.sprite = s;
                skillOnIcon.sprite = s;
                skillOffIcon.sprite = s;
                break;
            }
        }
    }

    /// <summary>设置可点击状态</summary>
    private void SetInteractable(bool value)
    {
        // Enabling is refused while the CD image shows, so only SetCDActive(false), which hides it
        // first, can re-enable the button.
        if (value && cDActive) return;

        skillBtn.interactable = value;
    }

    /// <summary>
    /// 禁用按钮（技能不可用）
    /// </summary>
    public void SetDisableActive(bool value)
    {
        disable.gameObject.SetActive(value);
    }

    /// <summary>
    /// 设置技能CD启用状态
    /// </summary>
    public void SetCDActive(bool value)
    {
        CD.gameObject.SetActive(value);
        // The CD object is toggled before the property runs, so turning the CD off passes the
        // check in SetInteractable.
        interactable = !value;
    }

    /// <summary>设置CD值</summary>
    public void SetCDValue(float value)
    {
        CD.fillAmount = value;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Pressing a disabled or cooling-down button keeps the on icon.
        if (!interactable || cDActive) return;
        skillOnIcon.gameObject.SetActive(false);
        skillOffIcon.gameObject.SetActive(true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Runs on every release, even after an ignored press, so the on icon is always restored.
        skillOnIcon.gameObject.SetActive(true);
        skillOffIcon.gameObject.SetActive(false);
    }

}
