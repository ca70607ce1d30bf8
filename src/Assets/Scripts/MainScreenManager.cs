/*
 * Runs the main selection screen: each frame it raycasts the pointer against two layers, dragging
 * the target tied to an "OperationArea" collider and classifying presses on "TapArea" colliders as
 * light, long or released taps. While a group is held its isMag flag is cleared, and it is set
 * again on release or when the pointer leaves the area. Start must run SetStart before Update so
 * the static MSM and both layer masks are set. Fight copies each side's chosen skin and weapon
 * into CrossScene's teams before loading the next scene through the "Loading" scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using System.IO;

public class MainScreenManager : MonoBehaviour {

    [HideInInspector]
    public static MainScreenManager MSM = null;
    public Dictionary<string, Define.Role> RoleList
    {
        get
        {
            // Reads straight through to CrossScene, so the list is the one CrossScene.init builds
            // and no copy is held here.
            return CrossScene.RoleList;
        }
    }

    /// <summary>
    /// Pointer world position at the last frame it moved; Touch moves the target by the difference
    /// from it.
    /// </summary>
    public Vector3 lastPos;
    public Dictionary<string, string> RoleIntro = new Dictionary<string, string>();
    public Dictionary<string, Sprite> ImgDic = new Dictionary<string, Sprite>();

    public RoleGroup LeftGroup, RightGroup;
    public Transform LastHitTR;
    public LayerMask OPMask, TapMask;
    /// <summary>
    /// TapTime counts seconds the button has been held over a tap area; DragTime is TapTime at the
    /// last pointer movement, so TapTime minus DragTime is how long the pointer has stood still.
    /// </summary>
    public float TapTime, DragTime;

    public static bool isMainScreen;
    public GameObject LMpvp;
    public GameObject RMpvp;
    public List<Sprite> ImgList;

	// Use this for initialization
	void Start () {
        // Data is loaded and CrossScene initialised before the groups are set up in SetStart.
        Singleton<JsonDateManager>.Instance.LoadInfo();
        CrossScene.init();
        foreach (var item in ImgList)
        {
            // Dictionary.Add throws if two sprites in ImgList share a name.
            ImgDic.Add(item.name, item);
        }


        isMainScreen = true;
        SetStart();

        if (CrossScene.isMPVP)
        {
            LMpvp.SetActive(true);
            RMpvp.SetActive(true);
        }
    }

    void Update()
    {
        Operation();
    }

    /// <summary>
    /// Moves only on Y, by 1.5 times the pointer's world-space movement: a pointer shift of 0.2
    /// moves the target 0.3.
    /// </summary>
    public void Touch(Transform X)
    {
        if (Input.GetMouseButtonDown(0))
        {
            lastPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane));
        }

        if (Input.GetMouseButton(0))
        {
            X.position += new Vector3(0, (Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane)) - lastPos).y, 0) * 1.5f;
            if (lastPos != Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane)))
            {
                // Marks movement so Tap's long-press timer restarts from this moment.
                DragTime = TapTime;
                lastPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane));
            }
        }
    }

    /// <summary>
    /// A release within 0.12s of pressing is a light tap; 0.14s held without movement fires
    /// LongTap; a release after 0.14s fires ReleaseTap. A release between 0.12s and 0.14s fires
    /// none of them.
    /// </summary>
    public void Tap(Transform TR)
    {
        if (Input.GetMouseButtonDown(0))
        {
            TapTime = 0;
        }
        if (Input.GetMouseButton(0))
        {
            TapTime += Time.deltaTime;
        }
        if (Input.GetMouseButtonUp(0) && TapTime <= 0.12)
        {
            LightTap(TR);
        }
        // Example: pressed at TapTime 0, last moved at 0.05, so LongTap first fires at TapTime
        // 0.19.
        if (Input.GetMouseButton(0) && TapTime - DragTime >= 0.14)
        {
            LongTap(TR);
        }
        if (Input.GetMouseButtonUp(0) && TapTime >= 0.14)
        {
            ReleaseTap(TR);
        }
    }

    /// <summary>
    /// Touch runs before Tap, so a movement this frame updates DragTime before the long-press
    /// check.
    /// </summary>
    public void Operation()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100, OPMask))
        {
            if (hit.transform.GetComponent<BoxToSelect>().Tar != null)
            {
                Touch(hit.transform.GetComponent<BoxToSelect>().Tar.transform);
                if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0))
                {
                    // Suspends the group's snapping while the button is held over it.
                    hit.transform.GetComponent<BoxToSelect>().Tar.GetComponent<GroupProp>().isMag = false;
                }
            }
            LastHitTR = hit.transform;
            if (Input.GetMouseButtonUp(0))
            {
                if (hit.transform.GetComponent<BoxToSelect>().Tar != null)
                {
                    hit.transform.GetComponent<BoxToSelect>().Tar.GetComponent<GroupProp>().isMag = true;
                }
 
                LastHitTR = null;
            }
        }
        else if(LastHitTR != null && LastHitTR.GetComponent<BoxToSelect>().Tar != null)
        {
            // The pointer left the area mid-drag, so snapping is restored on the group last
            // touched.
            LastHitTR.GetComponent<BoxToSelect>().Tar.GetComponent<GroupProp>().isMag = true;
            LastHitTR = null;
        }

        if (Physics.Raycast(ray, out hit, 100, TapMask))
        {
            Tap(hit.transform);
        }
        else
        {
            // Leaving every tap area hides both intro panels.
            if(LeftGroup.SkinIntro.activeInHierarchy)
                LeftGroup.SkinIntro.SetActive(false);
            if (RightGroup.SkinIntro.activeInHierarchy)
                RightGroup.SkinIntro.SetActive(false);
        }
    }

    public void Fight()
    {
        SoundManager.instance.Play("startBtn");
        if (CrossScene.isMPVP)
        {

            bool isAllSelected = true;
            // Every slot is checked even after a gap is found, so the filled slots still get their
            // skin and weapon.
            for (int i = 0; i < CrossScene.LeftTeam.Length; i++)
            {

                if (CrossScene.LeftTeam[i] == null)
                {
                    isAllSelected = false;
                    continue;
                }
                // The slot's Role is the key into the group's RoleInfo; skin and weapon are read
                // from it at the moment Fight is pressed.
                CrossScene.LeftTeam[i].Skin = LeftGroup.RoleInfo[CrossScene.LeftTeam[i].Role].Role.CurrentSkin;
                CrossScene.LeftTeam[i].Weapon = LeftGroup.RoleInfo[CrossScene.LeftTeam[i].Role].Role.CurrentWeapon;
            }

            for (int i = 0; i < CrossScene.RightTeam.Length; i++)
            {
                if (CrossScene.RightTeam[i] == null)
                {
                    isAllSelected = false;
                    continue;
                }
                CrossScene.RightTeam[i].Skin = RightGroup.RoleInfo[CrossScene.RightTeam[i].Role].Role.CurrentSkin;
                CrossScene.RightTeam[i].Weapon = RightGroup.RoleInfo[CrossScene.RightTeam[i].Role].Role.CurrentWeapon;
            }

            if (isAllSelected)
            {
                // The Loading scene reads this to know which scene to open next.
                Loading.scene = "daytime_nobody";
                SceneManager.LoadScene("Loading");
            }
            else
            {
                // Nothing loads; a message is shown and the player stays on this screen.
                Toust.Pull("人没选完");
            }
        }
        else
        {
            Loading.scene = "daytime_nobody";
            SceneManager.LoadScene("Loading");
        }
    }

    public void SetStart()
    {
        MSM = this;
        OPMask = LayerMask.GetMask("OperationArea");
        TapMask = LayerMask.GetMask("TapArea");
        
        LeftGroup.SetStart();
        RightGroup.SetStart();
    }

    public void LightTap(Transform TR)
    {
        SoundManager.instance.Play("commonBtn");
        // Resets both timers so the next press starts clean.
        TapTime = 0;
        DragTime = 0;
        if (TR.parent.GetComponent<GroupProp>() != null)
        {
            // Starts a slide from the parent group's current angle, with this item as its target
            // and its timer at zero.
            TR.parent.GetComponent<GroupProp>().SlideStart = TR.parent.GetComponent<GroupProp>().MagY;
            TR.parent.GetComponent<GroupProp>().SlideTR = TR;
            TR.parent.GetComponent<GroupProp>().SlideTime = 0;
        }
    }

    public void LongTap(Transform TR)
    {
        // Zeroing DragTime keeps TapTime minus DragTime at or above 0.14, so LongTap fires again
        // each held frame.
        DragTime = 0;
        if (TR.gameObject.GetComponent<SelectSkin>() != null)
        {
            // Puts the skin's intro text in its group's intro panel and shows it; the weapon block
            // below does the same for weapons.
            TR.gameObject.GetComponent<SelectSkin>().Group.Role.Group.SkinIntro.GetComponentInChildren<Text>().text = TR.gameObject.GetComponent<SelectSkin>().Intro;
            TR.gameObject.GetComponent<SelectSkin>().Group.Role.Group.SkinIntro.SetActive(true);
        }
        if (TR.gameObject.GetComponent<SelectWeapon>() != null)
        {
            TR.gameObject.GetComponent<SelectWeapon>().Group.Role.Group.SkinIntro.GetComponentInChildren<Text>().text = TR.gameObject.GetComponent<SelectWeapon>().Intro;
            TR.gameObject.GetComponent<SelectWeapon>().Group.Role.Group.SkinIntro.SetActive(true);
        }
    }

    public void ReleaseTap(Transform TR)
    {
        // Hides the panel LongTap opened.
        if (TR.gameObject.GetComponent<SelectSkin>() != null)
        {
            TR.gameObject.GetComponent<SelectSkin>().Group.Role.Group.SkinIntro.SetActive(false);
        }
        if (TR.gameObject.GetComponent<SelectWeapon>() != null)
        {
            TR.gameObject.GetComponent<SelectWeapon>().Group.Role.Group.SkinIntro.SetActive(false);
        }
    }

    /// <summary>
    /// Deserialises with Newtonsoft.Json; the as cast returns null when the result is not a T.
    /// </summary>
    public static T Get<T>(string json) where T : class
    {
        JsonSerializer serializer = new JsonSerializer();
        StringReader sr = new StringReader(json);
        object o = serializer.Deserialize(new JsonTextReader(sr), typeof(T));
        T t = o as T;
        return t;
    }
}
