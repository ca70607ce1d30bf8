/*
 * Runs the pre-battle role selection screen. Every frame Update calls Operation, which casts a ray
 * from the mouse against three layer masks. While Inhand is inactive, operation-area hits drag a
 * selection box's target sideways or spin a base, and tap-area hits go to Tap. Tap times each
 * press to tell a light tap from a long press, and a long press picks a role up into Inhand. While
 * a role is held it follows the cursor, is previewed on a base when the ray enters that base's
 * suck area, and on release is either seated there or sent back to RoleGroup. Seating and clearing
 * write to CrossScene.AllInfo.PVESocket at the base's LookAtCam index, and Fight goes on only when
 * slots 0 to 2 are all filled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class PVEMainScreen : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start. RoleGroup_E reaches this screen through it, so it stays null until Start
    /// has run.
    /// </summary>
    [HideInInspector]public static PVEMainScreen EMSM = null;
    public BaseController BC;

    /// <summary>
    /// World point of the mouse at the near clip plane on the last frame it moved. Touch subtracts
    /// it from the current point to get the drag delta.
    /// </summary>
    [HideInInspector] public Vector3 lastPos;

    public GameObject OPA;
    /// <summary>
    /// Filled from layer names in Start. Operation uses OPMask for dragging, TapMask for taps, and
    /// SuckMask for base drop areas while a role is held.
    /// </summary>
    [HideInInspector] public LayerMask OPMask;
    [HideInInspector] public LayerMask TapMask;
    [HideInInspector] public LayerMask SuckMask;

    public Dictionary<string, string> RoleIntro = new Dictionary<string, string>();
    public Dictionary<string, SelectRole_E> RoleDic = new Dictionary<string, SelectRole_E>();

    /// <summary>
    /// Seconds the button has been held since the press, reset by Tap and LightTap.
    /// </summary>
    [HideInInspector] public float TapTime;
    /// <summary>
    /// Set to TapTime on every frame the pointer moves. Tap measures a long press as TapTime -
    /// DragTime, so any movement restarts the long-press countdown.
    /// </summary>
    public float DragTime;
    public Define.Role Current;
    /// <summary>
    /// Indexes BC.BaseList and is compared with LookAtCam.Index to decide whether a role seated on
    /// a base gets ActiveAll.
    /// </summary>
    public int CurrentRoleIndex;

    public RoleGroup_E RoleGroup;
    public Text Intro;
    public GameObject IntroObj;
    public GameObject SkinPos;
    public GameObject WeaponPos;

    public BoxToSelect Skinbox;
    public BoxToSelect WeaponBox;

    /// <summary>
    /// True while the previous frame's ray was inside a suck area, so InSuckArea fires only on
    /// entry and OutSuackArea only on exit.
    /// </summary>
    public bool LastHit;
    /// <summary>
    /// Holder that is active only while a role is carried. The carried role is its first child.
    /// </summary>
    public GameObject Inhand;
    public Transform LastHitTR;
    public Transform LastHitTR_Suck;

    public static bool isPveScreen;


    /// <summary>
    /// Reads through to CrossScene.RoleList on every access and holds no copy.
    /// </summary>
    public Dictionary<string, Define.Role> RoleList
    {
        get
        {
            return CrossScene.RoleList;
        }
    }

    /// <summary>
    /// True when the transform has any child, which here means a role is seated on that base.
    /// </summary>
    public bool isBaseFull(Transform TR)
    {
        return TR.childCount > 0 ? true : false;
    }

    public bool isHandFull
    {
        get
        {
            return Inhand.transform.childCount > 0 ? true : false;
        }
    }

    /// <summary>
    /// An index outside BaseList's range throws.
    /// </summary>
    public GameObject CurrentBase
    {
        get
        {
            return BC.BaseList[CurrentRoleIndex];
        }
    }

    private void Start()
    {
        // Slot 0 is seeded before SetStart builds the roles. A role of that name, if RoleList has
        // one, is therefore created directly on base 0 and activated. EMSM is assigned next and
        // must be set before SetStart, because RoleGroup_E.CreateSingleRole reads it.
        CrossScene.AllInfo.PVESocket[0] = "Revolver";
        EMSM = this;
        OPMask = LayerMask.GetMask("OperationArea");
        TapMask = LayerMask.GetMask("TapArea");
        SuckMask = LayerMask.GetMask("SuckArea");
        SetStart();
        isPveScreen = true;
    }



    // Update is called once per frame
    void Update()
    {
        Operation();
    }




    #region 操作
    public void Touch(Transform X, bool isPos)
    {
        if (Input.GetMouseButtonDown(0))
        {
            // On the press frame the start point is recorded, so the first drag delta is measured
            // from where the press began.
            lastPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane));
        }
        if (Input.GetMouseButton(0))
        {
            // With isPos, X moves along world x by 1.5 times the pointer's x delta, so a 0.2 unit
            // move shifts it 0.3. Otherwise X turns about y by -30 degrees per unit, so 0.1 units
            // to the right gives -3 degrees.
            if (isPos)
                X.position += new Vector3((Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane)) - lastPos).x, 0, 0) * 1.5f;
            else
                X.Rotate(new Vector3(0, -(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane)) - lastPos).x, 0) * 30);
            // Only when the pointer really moved does DragTime catch up to TapTime, which restarts
            // the long-press timer. lastPos also advances here, so the next frame's delta is
            // incremental.
            if (lastPos != Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane)))
            {
                DragTime = TapTime;
                lastPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane));
            }
        }
    }

    /// <summary>
    /// Classifies a press on a tap-area hit. A release after at most 0.12 s held is a light tap.
    /// Holding with at least 0.14 s since the last movement is a long press, dispatched by the
    /// component found. For example, held 0.3 s after moving at 0.25 s gives 0.05, so no long press
    /// yet. A release between 0.12 and 0.14 s triggers neither.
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

        if (Input.GetMouseButtonUp(0))
        {
            if (TapTime <= 0.12f)
            {
                LightTap(TR);
            }
        }


        // This check fires on every held frame that meets the condition. LongTapRole ignores
        // repeats while Inhand is active, and Operation stops calling Tap once it is.
        if (Input.GetMouseButton(0) && TapTime - DragTime >= 0.14f)
            if (TR.gameObject.GetComponent<SelectSkin_E>() != null)
            {
                LongTapSkin(TR);
            }


        if (Input.GetMouseButton(0) && TapTime - DragTime >= 0.14f)
            if (TR.gameObject.GetComponent<SelectWeapon_E>() != null)
            {
                LongTapWeapon(TR);

            }

        if (Input.GetMouseButton(0) && TapTime - DragTime >= 0.14f)
            if (TR.gameObject.GetComponent<SelectRole_E>() != null)
            {
                LongTapRole(TR);

            }




        // After a long hold, DragTime is cleared so the next press starts with no movement offset.
        if (Input.GetMouseButtonUp(0))
        {
            if (TapTime >= 0.14f)
            {
                DragTime = 0;
                if (TR.gameObject.GetComponent<SelectSkin_E>() != null)
                {
                    ReleaseTapSkin(TR);
                }

            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (TapTime >= 0.14f)
            {
                DragTime = 0;
                if (TR.gameObject.GetComponent<SelectWeapon_E>() != null)
                {
                    ReleaseTapWeapon(TR);
                }
            }
        }

    }


    /// <summary>
    /// Branches on Inhand: inactive means browsing and dragging, active means a role is being
    /// carried.
    /// </summary>
    public void Operation()
    {
        if (!Inhand.activeInHierarchy)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            // Ray length is 100 units. A BoxToSelect hit drags its Tar sideways with isMag off
            // while held and back on at release. Any other hit is treated as a base whose first
            // child, which must carry a BaseController, is spun by the drag.
            if (Physics.Raycast(ray, out hit, 100, OPMask))
            {
                if (hit.transform.GetComponent<BoxToSelect>() != null)
                {
                    if (hit.transform.GetComponent<BoxToSelect>().Tar != null)
                    {
                        Touch(hit.transform.GetComponent<BoxToSelect>().Tar.transform, true);

                        if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0))
                        {
                            hit.transform.GetComponent<BoxToSelect>().Tar.GetComponent<GroupProp_E>().isMag = false;
                        }
                    }

                    // Remembered so the else branch below can turn isMag back on if the pointer
                    // leaves the area mid-drag without a release over it.
                    LastHitTR = hit.transform;

                    if (Input.GetMouseButtonUp(0))
                    {
                        if (hit.transform.GetComponent<BoxToSelect>().Tar != null)
                        {
                            hit.transform.GetComponent<BoxToSelect>().Tar.GetComponent<GroupProp_E>().isMag = true;
                        }
                        LastHitTR = null;
                    }
                }
                else
                {
                    Touch(hit.transform.GetChild(0), false);

                    if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0))
                    {
                        hit.transform.GetChild(0).GetComponent<BaseController>().isMag = false;
                    }
                }
            }
            else
            {
                if (LastHitTR != null)
                {
                    if (LastHitTR.GetComponent<BoxToSelect>().Tar != null)
                    {
                        LastHitTR.GetComponent<BoxToSelect>().Tar.GetComponent<GroupProp_E>().isMag = true;
                    }
                    LastHitTR = null;
                }
            }
            // The tap ray is cast separately after the drag ray, so one press can both drag a
            // target and be timed as a tap.
            if (Physics.Raycast(ray, out hit, 100, TapMask))
            {
                Tap(hit.transform);
            }
        }
        else
        {
            // The held role tracks the cursor at depth 85; pickup places it at 90.
            Inhand.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 85f));
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100, SuckMask))
            {
                // Fires only on the first frame inside a suck area, not every frame.
                if (!LastHit)
                {
                    InSuckArea(hit.transform);
                }

                if (Input.GetMouseButtonUp(0))
                {
                    ReleaseTapRole_In(hit.transform);
                }

                LastHit = true;
                LastHitTR_Suck = hit.transform;
            }
            else
            {
                // On leaving, OutSuackArea undoes the preview only if the base's model still uses
                // the transparent shader, which SetAlpha sets below 1 alpha during InSuckArea. The
                // LastHit check short-circuits, so a null LastHitTR_Suck is not read.
                if (LastHit && LastHitTR_Suck.childCount > 0)
                    if (LastHitTR_Suck.GetComponentInChildren<SkinnedMeshRenderer>().material.shader == Shader.Find("Legacy Shaders/Transparent/Diffuse"))
                    {
                        OutSuackArea(LastHitTR_Suck);
                    }


                // A release outside every suck area hands the last visited area, possibly null, to
                // ReleaseTapRole_Out, then forgets it.
                if (Input.GetMouseButtonUp(0))
                {
                    if (Inhand.transform.childCount > 0)
                    {
                        ReleaseTapRole_Out(LastHitTR_Suck);
                        LastHitTR_Suck = null;
                    }
                }

                LastHit = false;
            }
        }
    }

    /// <summary>
    /// Finds the RoleGroup_E at Role/Pos/Role under OPA and has it build the role list.
    /// </summary>
    public void SetStart()
    {
        OPA.transform.Find("Role").Find("Pos").Find("Role").gameObject.GetComponent<RoleGroup_E>().SetStart();
    }
    #endregion


    #region 跳转
    /// <summary>
    /// Fight goes on only when all three sockets hold a name. It then plays a sound, stores
    /// "Reward" in Loading.scene and loads the Loading scene.
    /// </summary>
    public void Fight()
    {
        if (CrossScene.AllInfo.PVESocket[0] != null && CrossScene.AllInfo.PVESocket[1] != null && CrossScene.AllInfo.PVESocket[2] != null)
        {
            SoundManager.instance.Play("startBtn");
            Loading.scene = "Reward";
            SceneManager.LoadScene("Loading");
        }
        else
        {
            SoundManager.instance.Play("noBtn01");
            Toust.Pull("人没选完");           
        }


    }

    /// <summary>
    /// Starts both upload coroutines, then loads Login in the same frame.
    /// </summary>
    public void Back()
    {
        SoundManager.instance.Play("noBtn01");
        StartCoroutine(UploadData.UpLoadSocket());
        StartCoroutine(UploadData.SwitchPageAndSkinWeapon());
        SceneManager.LoadScene("Login");
    }
    #endregion


    #region 生成预制体
    /// <summary>
    /// Works only on an empty parent. For each role whose Name matches Info.Role, it instantiates
    /// the skin at Info.Skin and the weapon at Info.Weapon under the skin's WeaponPos. It then
    /// gives the skin's Animator to the LookAtCam on parent's parent and applies BasePose to
    /// parent.
    /// </summary>
    public void CreateRole(GameObject parent, Define.Info Info)
    {

        if (parent.transform.childCount == 0)
            foreach (var item in RoleList.Values)
            {
                if (item.Name == Info.Role)
                {
                    //生成角色、武器
                    GameObject CreatRole = Instantiate(item.SkinList[Info.Skin], parent.transform);
                    CreatRole.AddComponent<NullFunc>();
                    parent.transform.parent.GetComponent<LookAtCam>().anima = CreatRole.GetComponentInChildren<Animator>();       
                    GameObject CreatWeapon = Instantiate(item.WeaponList[Info.Weapon], CreatRole.GetComponentInChildren<WeaponPos>().transform);

                    BasePose(parent);
                }

            }
    }
    #endregion


    #region 重置
    /// <summary>
    /// Sets the local transform to identity: zero position, no rotation, unit scale.
    /// </summary>
    public void ResetTransForm(Transform tr)
    {
        tr.transform.localPosition = Vector3.zero;
        tr.transform.localRotation = Quaternion.identity;
        tr.transform.localScale = Vector3.one;
    }
    #endregion


    #region 拿到手里
    /// <summary>
    /// Picks a role up into Inhand. A role under a "Base" parent is seated, so its socket slot is
    /// cleared and its base's LookAtCam is stopped and loses its animator. ResetBaseRole must run
    /// before SetParent, because it finds the slot through the role's parents. Both paths mark the
    /// role hidden, so the group row skips it, and give it the hand pose at full opacity.
    /// </summary>
    public void LongTapRole(Transform TR)
    {
        if (!Inhand.activeInHierarchy)
        {
            if (TR.parent.name.Contains("Base"))
            {
                SoundManager.instance.Play("commonBtn");
                Inhand.SetActive(true);
                ResetBaseRole(TR);
                TR.gameObject.transform.GetComponent<SelectRole_E>().DisactiveAll();
                Inhand.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 90f));
                TR.gameObject.transform.parent.parent.GetComponent<LookAtCam>().Speed = 0;
                TR.gameObject.transform.parent.parent.GetComponent<LookAtCam>().anima = null;
                TR.gameObject.transform.SetParent(Inhand.transform);
                TR.gameObject.transform.GetComponent<SelectRole_E>().isHiden = true;
                HandPose(TR.gameObject);
                SetAlpha(TR.gameObject, 1f);
            }
            else
            {
                SoundManager.instance.Play("commonBtn");
                Inhand.SetActive(true);
                Inhand.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 90f));
                TR.gameObject.transform.SetParent(Inhand.transform);
                TR.gameObject.transform.GetComponent<SelectRole_E>().isHiden = true;
                HandPose(TR.gameObject);
                SetAlpha(TR.gameObject, 1f);
            }
        }

    }

    /// <summary>
    /// Preview on entering a base. If the base is occupied, the two roles swap: the held role sits
    /// on the base at 0.3 alpha, and the former occupant goes into the hand, opaque and
    /// deactivated. If the base is empty, the held role is seated at 0.3 alpha and the hand is left
    /// empty. PVESocket is not touched until release.
    /// </summary>
    public void InSuckArea(Transform TR)
    {
        if (isHandFull && isBaseFull(TR))
        {
            SoundManager.instance.Play("commonBtn");
            Transform Pre = TR.GetChild(0);
            Transform Next = Inhand.transform.GetChild(0);
            SelectRole_E nextRS = Next.GetComponent<SelectRole_E>();
            SelectRole_E preRS = Pre.GetComponent<SelectRole_E>();
            Next.SetParent(TR);
            BasePose(Next.gameObject);
            SetAlpha(TR.gameObject, 0.3f);
            Pre.SetParent(Inhand.transform);
            HandPose(Pre.gameObject);
            SetAlpha(Inhand, 1f);
            preRS.DisactiveAll();

        }
        else if (isHandFull && !isBaseFull(TR))
        {
            SoundManager.instance.Play("commonBtn");
            Transform Next = Inhand.transform.GetChild(0);
            SelectRole_E nextRS = Next.GetComponent<SelectRole_E>();
            Next.SetParent(TR);
            BasePose(Next.gameObject);
            SetAlpha(TR.gameObject, 0.3f);

        }
    }
    /// <summary>
    /// Reverses InSuckArea on leaving. With a full hand and full base the roles swap back, and the
    /// returning occupant is made opaque and reactivated if its base is the current one. With an
    /// empty hand the previewed role returns to the hand.
    /// </summary>
    public void OutSuackArea(Transform TR)
    {
        if (isHandFull && isBaseFull(TR))
        {
            SoundManager.instance.Play("noBtn01");
            Transform Pre = TR.GetChild(0);
            Transform Next = Inhand.transform.GetChild(0);
            SelectRole_E nextRS = Next.GetComponent<SelectRole_E>();
            SelectRole_E preRS = Pre.GetComponent<SelectRole_E>();
            Next.SetParent(TR);
            BasePose(Next.gameObject);
            SetAlpha(TR.gameObject, 1f);
            Pre.SetParent(Inhand.transform);
            HandPose(Pre.gameObject);
            SetAlpha(Inhand, 1f);
            if (TR.parent.GetComponent<LookAtCam>().Index == CurrentRoleIndex)
            {
                nextRS.ActiveAll();
            }
        }
        else if (!isHandFull && isBaseFull(TR))
        {
            SoundManager.instance.Play("noBtn01");
            Transform Pre = TR.GetChild(0);
            SelectRole_E preRS = Pre.GetComponent<SelectRole_E>();
            Pre.SetParent(Inhand.transform);
            HandPose(Pre.gameObject);
            SetAlpha(Inhand, 1f);

            
        }
    }
    #endregion


    #region 点一下
    /// <summary>
    /// The sound plays unless the tapped object's parent is a RoleGroup_E. If the parent has a
    /// GroupProp_E, a slide toward TR is started from its current MagX with SlideTime reset.
    /// </summary>
    public void LightTap(Transform TR)
    {
        if (TR.parent.GetComponent<RoleGroup_E>() == null)
        {
            SoundManager.instance.Play("commonBtn");
        }

        TapTime = 0;
        DragTime = 0;

        if (TR.parent.GetComponent<GroupProp_E>() != null)
        {
            TR.parent.GetComponent<GroupProp_E>().SlideStart = TR.parent.GetComponent<GroupProp_E>().MagX;
            TR.parent.GetComponent<GroupProp_E>().SlideTR = TR;
            TR.parent.GetComponent<GroupProp_E>().SlideTime = 0;
        }
    }
    #endregion


    #region 放
    /// <summary>
    /// Commits a drop over a base. If the hand still holds a role after a swap preview, that role
    /// returns visibly to RoleGroup. The seated role becomes the base's animated role, is made
    /// opaque, is activated if its base is current, and its name is written to the socket. An empty
    /// base falls through to ReleaseTapRole_Out. The row is then relaid.
    /// </summary>
    public void ReleaseTapRole_In(Transform TR)
    {
        if (TR.childCount > 0)
        {
            if (isHandFull && isBaseFull(TR))
            {
                SoundManager.instance.Play("noBtn01");
                Transform Pre = TR.GetChild(0);
                Transform Next = Inhand.transform.GetChild(0);
                SelectRole_E nextRS = Next.GetComponent<SelectRole_E>();
                SelectRole_E preRS = Pre.GetComponent<SelectRole_E>();

                TR.parent.GetComponent<LookAtCam>().anima = preRS.GetComponentInChildren<Animator>();
                SetAlpha(TR.gameObject, 1f);
                Next.SetParent(RoleGroup.transform);
                HandPose(Next.gameObject);
                nextRS.isHiden = false;
                if (TR.parent.GetComponent<LookAtCam>().Index == CurrentRoleIndex)
                {
                    preRS.ActiveAll();
                }
                SetBaseRole(preRS);
            }
            else if (!isHandFull && isBaseFull(TR))
            {
                SoundManager.instance.Play("commonBtn");
                Transform Pre = TR.GetChild(0);
                TR.parent.GetComponent<LookAtCam>().anima = Pre.GetComponentInChildren<Animator>();
                SelectRole_E preRS = Pre.GetComponent<SelectRole_E>();
                SetAlpha(TR.gameObject, 1f);
                if (TR.parent.GetComponent<LookAtCam>().Index == CurrentRoleIndex)
                {
                    preRS.ActiveAll();
                }
                SetBaseRole(preRS);

            }
            Inhand.SetActive(false);
        }
        else
        {
            ReleaseTapRole_Out(TR);
        }

        RoleGroup.ResetPos();
    }

    /// <summary>
    /// Returns any held role visibly to RoleGroup and relays the row. If a base is given, its
    /// socket is then matched to what sits on it: the occupant's name, or null when it is empty.
    /// </summary>
    public void ReleaseTapRole_Out(Transform TR)
    {
        Debug.Log(TR);
        if (isHandFull)
        {
            SoundManager.instance.Play("noBtn01");
            Transform Next = Inhand.transform.GetChild(0);
            SelectRole_E nextRS = Next.GetComponent<SelectRole_E>();
            Next.SetParent(RoleGroup.transform);
            HandPose(Next.gameObject);
            nextRS.isHiden = false;
            RoleGroup.ResetPos();

        }
        if (TR != null)
        {
            if (isBaseFull(TR))
            {
                SetBaseRole(TR.GetChild(0).GetComponent<SelectRole_E>());
            }
            else
            {
                ResetBaseRole(TR);
            }
        }
        Inhand.SetActive(false);
    }
    #endregion



    #region 无用
    public void LongTapSkin(Transform TR)
    {

    }
    public void ReleaseTapSkin(Transform TR)
    {

    }
    public void LongTapWeapon(Transform TR)
    {

    }
    public void ReleaseTapWeapon(Transform TR)
    {

    }
    #endregion

    #region MyRegion

    /// <summary>
    /// An alpha of 1 or more puts every skinned mesh under Obj back on the opaque shader and leaves
    /// its color alone. Any lower alpha switches to the transparent shader and sets the color to
    /// white with that alpha, so 0.3 gives (1, 1, 1, 0.3). The shader test in Operation relies on
    /// this. Renderer.material gives each renderer its own material instance.
    /// </summary>
    public void SetAlpha(GameObject Obj, float a)
    {
        SkinnedMeshRenderer[] ss = Obj.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (a >= 1)
        {
            for (int i = 0; i < ss.Length; i++)
            {
                ss[i].material.shader = Shader.Find("Mobile/Diffuse");

            }
            return;
        }
        for (int i = 0; i < ss.Length; i++)
        {
            ss[i].material.shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");

            ss[i].material.color = new Color(1, 1, 1, a);
        }
    }

    /// <summary>
    /// 基站姿态
    /// </summary>
    /// <param name="Obj"></param>
    public void BasePose(GameObject Obj)
    {
        // The first child, the skin model, is raised 0.35, moved back 0.5, scaled 3 times and
        // turned 90 degrees about y. The collider is grown to 3×5×3, centred 2 up, to match the
        // larger model.
        ResetTransForm(Obj.transform);
        Obj.transform.GetChild(0).localPosition = new Vector3(0, 0.35f, -0.5f);
        Obj.transform.GetChild(0).localScale = Vector3.one * 3f;
        Obj.transform.GetChild(0).localRotation = Quaternion.Euler(0, 90, 0);
        Obj.GetComponent<BoxCollider>().center = new Vector3(0f, 2f, 0);
        Obj.GetComponent<BoxCollider>().size = new Vector3(3f, 5f, 3f);
    }

    /// <summary>
    /// 手里的姿态
    /// </summary>
    /// <param name="Obj"></param>
    public void HandPose(GameObject Obj)
    {
        // These collider values match the ones CreateSingleRole gives new roles, so a role in the
        // hand or the row keeps its original hit box.
        ResetTransForm(Obj.transform);
        Obj.transform.GetChild(0).localPosition = Vector3.zero;
        Obj.transform.GetChild(0).localRotation = Quaternion.Euler(0, 90, 0);
        Obj.transform.GetChild(0).localScale = Vector3.one;
        Obj.GetComponent<BoxCollider>().center = new Vector3(0f, 0.8f, 0);
        Obj.GetComponent<BoxCollider>().size = new Vector3(1f, 1.5f, 1f);
    }

    public void SetBaseRole(SelectRole_E role)
    {
        // The slot index comes from the nearest LookAtCam among the role's parents, so the role
        // must already be parented under its base.
        CrossScene.AllInfo.PVESocket[role.transform.GetComponentInParent<LookAtCam>().Index] = role.Name;
    }

    public void ResetBaseRole(Transform TR)
    {
        // Clears the slot of the base above TR, so TR must still be under that base when this is
        // called.
        CrossScene.AllInfo.PVESocket[TR.transform.GetComponentInParent<LookAtCam>().Index] = null;
    }
    #endregion
}
