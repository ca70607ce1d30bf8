/*
 * Runs the root UI. On first entry it loads data, icons and the language, then pushes the MainMenu
 * panel; when login was already entered it only reloads hero info and pushes MainMenu. At start it
 * also pre-fills the WeaponStars pool with ten instances. Each frame, releasing the mouse outside
 * UI pops the top panel. On destroy it disposes panels and pools, then fires and clears the static
 * onDestroy callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

public class UIRoot : MonoBehaviour
{
    public static Action onDestroy;
	bool isDown = false;
	/// <summary>
	/// Sampled only while the button is held, so on release it still holds the value from the last
	/// held frame.
	/// </summary>
	bool isUi;
	List<Define.HeroInfo> heroList = new List<Define.HeroInfo>();

    void Awake()
    {
        // Done in Awake so the coroutine manager has this host before Start runs.
        Singleton<CoroutineManager>.Instance.Init(this);
    }

    void Start()
    {
        isDown = false;
        if (!LoginUI.isLoginEnter)
        {
            Data.InitData();
            Singleton<HeroManager>.Instance.LoadHeroIcons();
            Singleton<JsonDateManager>.Instance.LoadInfo();        
        	RankFameManager.Instance.SetRankIcon();
            TowerManager.Instance.SetTowerIcons();
            StartCoroutine(LoadScene());
        }
        else
        {
            HeroListInfo.Instance.LoadHeroInfo();
            BoothManager.Instance.PanelPush("MainMenu", transform);
        }
        UiChcae();        
    }

    private void UiChcae()
    {
        for (int i = 0; i < 10; i++)
        {
           GenericityPool<WeaponStars>.SaveGameObject(GenericityPool<WeaponStars>.Instantiate("UIPanel/UIItem", "WeaponStars", Vector3.zero, Quaternion.identity));
        }
    }

    void OnDestroy()
    {
        BoothManager.Instance.DisposeAllPanel();
        AvatarSystem.Instance.Dispose();
        Multilingual.DeleteMultilingual();
        FunctionExtend.Clear();
        GenericityPool<BoxresultItem>.Clear();
        GenericityPool<WeaponStars>.Clear();
        GenericityPool<Effect>.Clear();
        Pool.Clear();

        if (onDestroy != null)
        {
            onDestroy();
        }
        // Cleared because the field is static and would otherwise keep handlers across scene
        // reloads.
        onDestroy = null;
    }

    IEnumerator LoadScene()
    {
        yield return Multilingual.LoadLanguage();
        HeroListInfo.Instance.LoadHeroInfo();
        BoothManager.Instance.PanelPush("MainMenu", transform);
		// Set only after loading finishes, so a later Start takes the short branch.
		LoginUI.isLoginEnter = true;
    }
	
	void Update ()
	{
        #region 单击返回栈顶
        // This check runs before isDown is updated, so isUi here comes from earlier frames.
        if (Input.GetMouseButtonUp (0)) {
			isDown = false;
			if (!isUi) {
				BoothManager.Instance.PanelPop ();
			}
		}
		if (Input.GetMouseButtonDown (0)) {
			isDown = true;
		}

		if (Input.GetKeyDown (KeyCode.A)) {
			StartCoroutine (InstanceWeapon ());
		}
        
		if (isDown) {
			isUi = Input.touchCount > 0 ? UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject (Input.GetTouch (0).fingerId) : UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject ();
		}
        #endregion

        if (Input.GetKeyDown(KeyCode.B))
        {
            // Loading scene 0 destroys this object, which triggers the cleanup in OnDestroy.
            SceneManager.LoadScene(0);
        }

    }



	IEnumerator InstanceWeapon ()
	{
		WWWForm form = new WWWForm ();
		Define.WeaponControl control = new Define.WeaponControl ();
		control.OnlyCode = CrossScene.AllInfo.OnlyCode;
		control.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
		control.state = Define.WeaponState.SELL;
		// The control is sent as JSON in the WEAPON form field, and the server reply is only
		// logged.
		form.AddField ("WEAPON", Define.Json.GetJson (control));
		WWW w = new WWW (UploadData.Server, form);
		yield return w;
		Debug.Log (w.text);
	}
    
}
