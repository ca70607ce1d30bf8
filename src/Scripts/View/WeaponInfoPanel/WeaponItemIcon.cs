// Missing from the first commit: the weapon's icon on the weapon page and the upgrade panel: its model, its level and the level a fodder preview would reach.
using UnityEngine;
using UnityEngine.UI;

public class WeaponItemIcon : MonoBehaviour
{
    public Image weapon;                    //武器模型的容器
    public Image level;                     //升级提示
    public Text levelText;                  //等级

    private GameObject weaponGo;            //当前加载的武器模型
    private int currentLevel;               //当前等级
    private int previewLevel;               //预览等级

    /// <summary>
    /// Fields are looked up by child path, overriding any Inspector assignment; the upgrade badge
    /// starts hidden by zero scale.
    /// </summary>
    void Awake()
    {
        weapon = transform.Find("Weapon").GetComponent<Image>();
        level = transform.Find("Weapon/Level").GetComponent<Image>();
        levelText = transform.Find("Level").GetComponent<Text>();
        level.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// 显示武器
    /// </summary>
    public void Replace(SelectWeaponList.WeaponModeSizelInfo sizeInfo, Define.Weapon info)
    {
        // The previous model goes back to the pool first, so repeated calls keep one model under
        // the icon.
        if (weaponGo != null)
        {
            Pool.SaveGameObject(weaponGo);
        }
        weaponGo = Pool.GetGameObject("Hero/" + info.Hero + "/Weapon", info.Name + string.Empty, Vector3.zero, Quaternion.identity);
        weaponGo.transform.SetParent(weapon.transform, false);
        Vector3 pos = sizeInfo.position;
        // Only x and y come from sizeInfo; z is fixed at -150, and the scale is 35% of the
        // weapon's size.
        pos.z = -150;
        weaponGo.transform.localPosition = pos;
        weaponGo.transform.localEulerAngles = sizeInfo.rotation;
        weaponGo.transform.localScale = sizeInfo.scale * 0.35f;
        foreach (Transform trans in weaponGo.GetComponentsInChildren<Transform>())
        {
            // Layer is set per object and not inherited, so every child of the model is moved to
            // the UI layer, not just the root.
            trans.gameObject.layer = LayerMask.NameToLayer("UI");
        }
        // Clears any preview before showing the level from the integer part of Level().x.
        CloseLevelUp();
        RefreshLevel((int)info.Level().x);
    }

    public void Close()
    {
        if (weaponGo != null)
        {
            Pool.SaveGameObject(weaponGo);
            // Nulled so a later Replace or Close does not return the same object to the pool
            // twice.
            weaponGo = null;
        }
        CloseLevelUp();
    }

    /// <summary>
    /// 显示预览升级后的等级
    /// </summary>
    public void LevelUpShow(int newLevel)
    {
        previewLevel = newLevel;
        level.transform.localScale = Vector3.one;
        SetText();
    }

    public void CloseLevelUp()
    {
        previewLevel = 0;
        level.transform.localScale = Vector3.zero;
        SetText();
    }

    public void RefreshLevel(int newLevel)
    {
        currentLevel = newLevel;
        SetText();
    }

    /// <summary>
    /// The preview shows only above the current level: current 3, preview 5 gives green "Lv.3→5";
    /// preview 0 after CloseLevelUp, or preview 3, gives white "Lv.3".
    /// </summary>
    public void SetText()
    {
        if (previewLevel > currentLevel)
        {
            levelText.text = "Lv." + currentLevel + "→" + previewLevel;
            levelText.color = Color.green;
        }
        else
        {
            levelText.text = "Lv." + currentLevel;
            levelText.color = Color.white;
        }
    }
}
