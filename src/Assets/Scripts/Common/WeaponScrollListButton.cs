/*
 * Drives one button in a scrolling weapon list. The button shows a hero's weapon model with its
 * star level, and steps through that hero's weapons by a fixed index stride. AddWeaponSkin loads
 * the first model. Each ChangeWeapon call then moves weaponSkinIndex by one and picks the key at
 * startIndex plus weaponSkinIndex times indexInterval from the list's WeaponKeysList. Two pooled
 * effects sit on the button: a selection effect shown only while the displayed weapon matches the
 * selected key, and a fuse effect used in upgrade mode. Close returns the model and resets state
 * so the next AddWeaponSkin loads again.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 武器滑动按钮
/// </summary>
public class WeaponScrollListButton : MonoBehaviour
{
    //---武器选择
    public SelectWeaponList selectWeaponList;
    //等级 和不同的武器选择按钮不一样
    private WeaponStars weaponStars;

    //---武器选择  武器升级
    private ScrollButton button;//按钮
    private GameObject currentGo;//对应在此button上武器的加载模型
    /// <summary>
    /// The button component is fetched lazily; AddWeaponSkin, ChangeWeapon and IsActive read the
    /// field directly, so it must be filled through this getter or AddButtonEvent first.
    /// </summary>
    public ScrollButton Button
    {
        get
        {
            if (!button)
            {
                button = GetComponent<ScrollButton>();
            }
            return button;
        }
    }

    public GameObject CurrentGo
    {
        get
        {
            return currentGo;
        }
    }

    private RectTransform rectTransform;
    public RectTransform RectTransform
    {
        get
        {
            return rectTransform;
        }
    }
    public Define.Weapon currentWeapon { get; private set; }

    //---武器选择  武器升级
    private Effect fuseEffect;//升级准备完成后的Effect

    private List<string> exisHeroList;//存在的英雄列表类型
    private string currentHero;//当前对应武器的英雄

    private int weaponSkinIndex;//武器的索引
    private string currentWeaponSkin;//当前显示的是哪个武器的皮肤,如果相同就不重新加载
    public int indexInterval;//索引间隙
    /// <summary>
    /// startIndex and indexInterval are set from outside and together decide which keys this button
    /// cycles through.
    /// </summary>
    public int startIndex;//根据索引间隙和武器滑动列表索引 得到当前显示武器的实际索引 武器滑动列表索引

    private bool isSelect;//武器选择是否是点击状态
    private Effect selectEffect;//选择使用的武器之后存在的Effect.(只有一个)
    private string selectIndex;

    /// <summary>
    /// Guards AddWeaponSkin so its load runs once until Close sets this back to true.
    /// </summary>
    private bool isFirst = true;//判断为第一次执行AddWeaponSkin

    void Awake()
    {
        exisHeroList = new List<string>();
        weaponSkinIndex = 0;
        rectTransform = GetComponent<RectTransform>();

        // The star display comes from a pool, is parented without keeping world position, shrunk
        // to 0.7, and placed one button-height below at z -50.
        weaponStars = GenericityPool<WeaponStars>.GetGameObject("UIPanel/UIItem", "WeaponStars", Vector3.zero, Quaternion.identity);
        weaponStars.SetChildAlignment(TextAnchor.MiddleCenter);//中间对齐
        weaponStars.transform.SetParent(transform, false);
        weaponStars.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        weaponStars.transform.localPosition = new Vector3(0, -rectTransform.sizeDelta.y, -50);
    }

    /// <summary> 在武器滑动列表选择中转换滑动列表状态为Select时调用 </summary>
    public void OnChangeListStateToSelect()
    {
        if (fuseEffect != null)
        {
            fuseEffect.Destroy();
            fuseEffect = null;
        }
    }

    public void AddButtonEvent(UnityAction Event)
    {
        if (button == null)
        {
            button = GetComponent<ScrollButton>();
        }
        button.buttonClick.AddListener(Event);
    }

    /// <summary> 判断当前升级武器索引是否大于等于参数(key为武器滑动按钮的名字对应武器Key)根据武器换装模型 </summary>
    public void AddWeaponSkin(string key, string hero, Transform parent)
    {
        // The first hero given is kept until Close clears it; ChangeWeapon uses it for every later
        // lookup.
        if (currentHero == null)
        {
            currentHero = hero;
        }

        if (isFirst)
        {
            // The weapon is read from the player's owned weapons for this hero, and the model
            // prefab path is built from the hero and the weapon name.
            currentWeapon = CrossScene.AllInfo.PlayerOwn.playerown[hero].WeaponInfo[key];
            currentWeaponSkin = currentWeapon.Name + string.Empty;
            currentGo = Pool.GetGameObject("Hero/" + hero + "/Weapon", currentWeaponSkin, transform.position, Quaternion.identity);
            if (currentGo.transform.parent != button.transform)
            {
                currentGo.transform.SetParent(button.transform, false);//使角色模型显示在当前按钮上
            }

            weaponStars.SetStarShow(currentWeapon, true);
            InitWeaponModel(currentGo, hero);
            // The GameObject is renamed to the weapon key, which is what SetCurrentSelect compares
            // against.
            gameObject.name = key;
            isFirst = false;
        }
    }

    /// <summary> 换装列表中只显示列表的武器 </summary>
    public void ChangeWeapon(bool isNext, SelectWeaponList.ListState listState)
    {
        if (isNext)
        {
            weaponSkinIndex++;
        }
        else
        {
            weaponSkinIndex--;
        }

        // For example, with startIndex 1 and indexInterval 3, two calls with isNext true give
        // index 1 + 2 × 3 = 7.
        int index = startIndex + weaponSkinIndex * indexInterval;
        string name = selectWeaponList.WeaponKeysList[index];
        currentWeapon = CrossScene.AllInfo.PlayerOwn.playerown[currentHero].WeaponInfo[name];

        weaponStars.SetStarShow(currentWeapon, true);
        //直接和加载过的武器比较 防止同一把武器也在切割
        if (currentWeapon.Name + string.Empty != currentWeaponSkin)
        {
            currentWeaponSkin = currentWeapon.Name + string.Empty;
            Pool.SaveGameObject(currentGo);
            currentGo = Pool.GetGameObject("Hero/" + currentHero + "/Weapon", currentWeaponSkin, Vector3.zero, Quaternion.Euler(-100, 90, 0));
            if (currentGo.transform.parent != button.transform)
            {
                currentGo.transform.SetParent(button.transform, false);
            }
            InitWeaponModel(currentGo, currentHero);
        }
        if (selectWeaponList.WeaponKeysList.Count <= index)
        {
            Debug.LogError(currentWeapon + "超出当前英雄" + currentHero + "武器库 (" + selectWeaponList.WeaponKeysList.Count + ")");
        }
        // Renaming the button also renames this GameObject, so later selection checks compare
        // against the new key.
        button.name = name;
        selectWeaponList.CheckContainsNewWeapon(button, name);
        OnChangeWeaponOfListState(name, listState);
    }

    private void InitWeaponModel(GameObject go, string hero)
    {
        SelectWeaponList.WeaponModeSizelInfo info = selectWeaponList.GetWeaponModeSizelInfo(hero);
        go.transform.localEulerAngles = info.rotation;
        // Rotation and scale come from per-hero size info, with the scale multiplied by 0.6 for
        // this list.
        go.transform.localScale = info.scale * 0.6f;//和武器升级的界面比显示相对大些。武器的界面不需要区分
        go.transform.localPosition = Vector3.zero;
    }

    /// <summary> 在选择使用武器中添加武器滑动按钮上武器的英雄类型.在武器滑动列表选择中给列表组件赋值使用. </summary>
    public void AddExisHeroList(string hero)
    {
        if (exisHeroList == null)
        {
            exisHeroList = new List<string>();
        }
        // Keeps each hero at most once.
        if (!exisHeroList.Contains(hero))
        {
            exisHeroList.Add(hero);
        }
    }

    /// <summary> 当前列表按钮上的选择使武器 长按或退出时调用 </summary>
    public void CurrentSelectCancel()
    {
        if (selectEffect != null)
        {
            selectEffect.Destroy();
            selectEffect = null;
        }
    }

    public void SetCurrentSelect(Effect effect, string index)
    {
        selectEffect = effect;
        selectIndex = index;
        // The effect is kept even when it belongs to another weapon; it is only hidden, so
        // CheckCurrentWeapon can show it when that weapon is scrolled to.
        if (index != gameObject.name)
        {
            selectEffect.gameObject.SetActive(false);
        }
        isSelect = true;
    }

    public void SetCurrentFuse(string currentFuseWeapon)
    {
        // Removes the fuse effect when IsContainsFromFuseWeapon is true for the given key, and
        // creates one when it is false.
        if (selectWeaponList.IsContainsFromFuseWeapon(currentFuseWeapon))
        {
            if (fuseEffect != null)
            {
                fuseEffect.Destroy();
            }
            fuseEffect = null;
        }
        else
        {
            CreateFuseEffect();
        }
    }

    private void OnChangeWeaponOfListState(string currentWeapon, SelectWeaponList.ListState listState)
    {
        // The selection check runs in every list state; the fuse check runs only in Upgrade state.
        OnChangeWeaponOfSelectListState(currentWeapon);
        if (listState == SelectWeaponList.ListState.Upgrade)
        {
            OnChangeWeaponOfUpgradeListState(currentWeapon);
        }
    }

    private void OnChangeWeaponOfSelectListState(string currentWeapon)
    {
        if (isSelect)
        {
            CheckCurrentWeapon(currentWeapon);
        }
    }

    private void OnChangeWeaponOfUpgradeListState(string currentWeapon)
    {
        if (selectWeaponList.IsContainsFromFuseWeapon(currentWeapon))
        {
            CreateFuseEffect();
        }
        else if (fuseEffect != null)
        {
            fuseEffect.Destroy();
            fuseEffect = null;
        }
    }

    private void CheckCurrentWeapon(string currentWeapon)
    {
        if (selectEffect != null)
        {
            if (currentWeapon == selectIndex)
            {
                selectEffect.gameObject.SetActive(true);
            }
            else
            {
                selectEffect.gameObject.SetActive(false);
            }
        }
    }

    public bool IsActive()
    {
        return button.IsActive();
    }

    private void CreateFuseEffect()
    {
        fuseEffect = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Choose_02", Vector3.zero, Quaternion.identity);
        // The effect is played under this button and kept until it is destroyed explicitly, then
        // moved 200 units forward in local z.
        fuseEffect.PlayAndDontDestroy(transform);//选择之后不摧毁

        fuseEffect.transform.localPosition = new Vector3(0, 0, 200);//粒子在物体所在坐标的基础上偏移相应值
    }

    public void Close()
    {
        // Only the reference is dropped here; the effect object itself is not destroyed by this
        // method.
        if (selectEffect != null)
        {
            selectEffect = null;
        }
        isSelect = false;
        selectIndex = null;
        weaponSkinIndex = 0;
        // Destroys any fuse effect and returns the model to the pool, so a reused button starts
        // from weaponSkinIndex 0 with no hero.
        OnChangeListStateToSelect();
        if (currentGo != null)
        {
            Pool.SaveGameObject(currentGo);
        }
        currentHero = null;
        isFirst = true;
    }
}
