/*
 * Adds extension methods to Unity components that cache lookups in static dictionaries keyed by
 * the component. The caches hold RectTransform and WeaponScrollListButton per button, Button per
 * Image, the EnemyBase tied to a collider, and an open/closed flag per collider. Most dictionaries
 * are created lazily on first write, and reads tolerate a null dictionary. Clear empties all of
 * them, but it keeps the dictionaries allocated.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 扩展接口
/// </summary>
public static class FunctionExtend
{
	/// <summary>
	/// Because these are static, entries outlive scenes until Clear is called.
	/// </summary>
	static Dictionary<Button, RectTransform> BtnRectTransformDict;
	static Dictionary<NoDrawingButton, WeaponScrollListButton> weaponScrollBtnDict = new Dictionary<NoDrawingButton, WeaponScrollListButton>();
	static Dictionary<Image, Button> buttonDict;
	static Dictionary<Collider, EnemyBase> enemyBaseColliderDict;

	/// <summary>
	/// Colliders with no entry count as open; see ColliderIsOpenSwitch.
	/// </summary>
	static Dictionary <Collider, bool> colliderSwitch;
	/// <summary>
	/// 拿到Button身上的RectTransform组件
	/// </summary>
	public static RectTransform rectTransform(this Button btn)
	{
		if (BtnRectTransformDict == null)
		{
			BtnRectTransformDict = new Dictionary<Button, RectTransform>();
		}
		if (!BtnRectTransformDict.ContainsKey(btn))
		{
			// GetComponent runs once per button, and later calls return the cached value even if
			// it is null.
			BtnRectTransformDict.Add(btn, btn.GetComponent<RectTransform>());
		}
		return BtnRectTransformDict[btn];
	}
    
    public static WeaponScrollListButton weaponScrollListButton(this NoDrawingButton btn)
    {
        if (weaponScrollBtnDict == null)
        {
            weaponScrollBtnDict = new Dictionary<NoDrawingButton, WeaponScrollListButton>();
        }
        if (!weaponScrollBtnDict.ContainsKey(btn))
        {
            var _scroboll = btn.GetComponent<WeaponScrollListButton>();
            // A missing component is logged and not cached, so the next call looks for it again.
            if (_scroboll == null)
            {
                Debug.LogError("WeaponScrollListButton组件没有找到");
                return null;
            }
            weaponScrollBtnDict.Add(btn, btn.GetComponent<WeaponScrollListButton>());
        }
        return weaponScrollBtnDict[btn];
    }

	/// <summary>
	/// 获得按钮组件，方便多线程中获得按钮
	/// </summary>
	/// <returns>The button.</returns>
	/// <param name="image">Image.</param>
	public static Button GetButton(this Image image)
	{
		if(buttonDict==null)
		{
			buttonDict=new Dictionary<Image,Button>();
		}
		if(buttonDict.ContainsKey(image))
		{
			return buttonDict[image];
		}
		Button btn = image.GetComponent<Button>();
		// Only a found Button is cached, so an Image without one is searched again on every call.
		if(btn!=null)
			buttonDict.Add(image,btn);
		return btn;
	}
	public static void AddEnemyInCollider(this Collider col, EnemyBase enemy)
	{
		if(enemyBaseColliderDict==null)
		{
			enemyBaseColliderDict=new Dictionary<Collider,EnemyBase>();
		}
		// The first enemy registered for a collider wins, and later calls are ignored; use
		// ReviseEnemyInCollider to replace it.
		if(enemyBaseColliderDict.ContainsKey(col))
		{
			return ;
		}
		enemyBaseColliderDict.Add(col,enemy);
	}
	/// <summary>
	/// 添加碰撞器开关监听
	/// </summary>
	/// <param name="col">Col.</param>
	/// <param name="isOpen">Is open.</param>
	public static void AddColliderSwitch(this Collider col,bool isOpen)
	{
        if (colliderSwitch == null)
        {
			colliderSwitch=new Dictionary<Collider, bool>() ;
		}
		// The indexer both adds and overwrites, so repeated calls keep the latest flag.
		colliderSwitch[col]=isOpen; 
	}
	/// <summary>
	/// 碰撞器是否开启
	/// </summary>
	/// <returns><c>true</c>, if open switch was colliderised, <c>false</c> otherwise.</returns>
	/// <param name="col">Col.</param>
	public static bool ColliderIsOpenSwitch(this Collider col)
	{
		if(colliderSwitch!=null && colliderSwitch.ContainsKey(col))
		{
			return colliderSwitch[col];
		} 
		// Defaults to open when a collider was never registered or the dictionary does not exist.
		return true;
	}

	public static void ReviseEnemyInCollider(this Collider col, EnemyBase enemy)
	{
		if(enemyBaseColliderDict==null)
		{
			enemyBaseColliderDict=new Dictionary<Collider, EnemyBase>();
		}
		if(enemyBaseColliderDict.ContainsKey(col)) 
		{//有就覆盖更改敌人状态字典
			enemyBaseColliderDict[col]=enemy;
		}
		else
		{//没有添加新的记录
			enemyBaseColliderDict.Add(col,enemy);
		}
	}

	public static EnemyBase GetEnemyByCollider(this Collider col)
	{
		EnemyBase enemy=null;
		if(enemyBaseColliderDict==null)
			return enemy;
		// TryGetValue leaves enemy null when the collider is unknown, so callers must check for
		// null.
		enemyBaseColliderDict.TryGetValue(col, out enemy);
		return enemy;
	}

	public static void Clear()
	{
		if (BtnRectTransformDict != null)
		{
			BtnRectTransformDict.Clear();
		}
        if (weaponScrollBtnDict != null)
        {
            weaponScrollBtnDict.Clear();
        }

		if(buttonDict!=null)
			buttonDict.Clear();
		if(enemyBaseColliderDict!=null)
			enemyBaseColliderDict.Clear();
		if(colliderSwitch!=null)
			colliderSwitch.Clear();
	}
}
