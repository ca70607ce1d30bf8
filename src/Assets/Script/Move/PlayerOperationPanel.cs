/*
 * Turns a press on a side's panel into aiming. OnPointerDown stores the pointer data and sets
 * isClientDown. Update then checks each frame whether aiming may start: online through
 * NetWorkingShoot.IsAimEnter and Net_out.Aim, offline through CanNotAimEnter. It shows a red touch
 * effect while aiming is blocked and a normal one once it is allowed, and feeds the pointer
 * position to OnAim. OnPointerExit removes the effects and, if aiming had begun, puts the slider
 * into its fire state. Init must be called before any press is accepted.
 */
using Define;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 玩家操作面板，用于接受用户的操作
/// </summary>
public class PlayerOperationPanel : MonoBehaviour, IPointerDownHandler, IPointerExitHandler
{
    public bool isExit { get; private set; }
    public bool isSendServerAim { get; private set; }//是否发送服务器位移命令
    public int isClientDown { get; set; }
    /// <summary>
    /// 是否按下指针
    /// </summary>
    public bool isDown;
    public StorageShow storageShow { get; private set; }
    private bool isHaveDownValue;
    private Effect redTouchEffect;
    private Effect touchEffect;
    private Vector2 LastDownVec;
    private Vector2 DownVec;
    private PointerEventData eventData;
    private MoveBehaviour moveBehaviour;
    void Awake()
    {
        Break();
        isClientDown = 0;
        isSendServerAim = false;
        isExit = false;
    }
    /// <summary>
    /// 初始化控制器引用
    /// </summary>
    /// <param name="moveBehaviour"></param>
    public void Init(MoveBehaviour moveBehaviour)
    {
        this.moveBehaviour = moveBehaviour;
    }
    /// <summary>
    /// 打开集气UI
    /// </summary>
    /// <param name="isOpen">是否打开</param>
    public void OpenStorageShow(bool isOpen)
    {
        // Fetches the storage display from the pool on first use, parents it under the secondary
        // UI, and mirrors it horizontally on the left side. It then opens it only when asked to
        // and not already open.
        if (!storageShow)
        {
            storageShow = GenericityPool<StorageShow>.GetGameObject("Effect", "StorageShow", transform.position, Quaternion.identity);
            storageShow.transform.SetParent(UiController.Instance.viceUiTransform);
            storageShow.transform.localScale = new Vector3(moveBehaviour.operation.isLeft ? -1 : 1, 1, 1);
            if (!isOpen) GenericityPool<StorageShow>.SaveGameObject(storageShow);
        }
        if (storageShow.isOpen || !isOpen) return;
        storageShow.Open();
    }
    /// <summary>
    /// 设置集气状态显示
    /// </summary>
    /// <param name="index">集气槽序号</param>
    /// <param name="isOpen">是否开启</param>
    public void SetStorageShow(int index, bool isOpen)
    {
        // A false isOpen does nothing here; hiding is left to CloseStorageShow.
        if (isOpen) storageShow.Show(index);
    }
    /// <summary>
    /// 设置Aim集气状态显示
    /// </summary>
    /// <param name="index">集气槽序号</param>
    /// <param name="rate">集气进度</param>
    /// <param name="isOpen">是否开启</param>
    public void SetStorageShow(int index, float rate, bool isOpen)
    {
        if (isOpen) storageShow.Show(index, rate);
    }
    /// <summary>
    ///  关闭集气UI
    /// </summary>
    public void CloseStorageShow()
    {
        if (storageShow) storageShow.Close();
    }
    public void ResetEventData()
    {
        eventData = null;
    }
    /// <summary>
    /// Ignored until Init has supplied a MoveBehaviour, and while an aim is already in progress.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (moveBehaviour == null || isDown) return;
        isClientDown = 1;
        this.eventData = eventData;
    }

    /// <summary>
    /// Leaving the panel always clears the touch effects and re-allows aiming. With no stored press
    /// it only resets isDown. If the aim command was sent it sets isExit, and if an aim was active
    /// it requests the shot.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        isClientDown = 0;
        if (touchEffect) { touchEffect.Destroy(); touchEffect = null; }
        if (redTouchEffect) { redTouchEffect.Destroy(); redTouchEffect = null; }
        if (storageShow) storageShow.Close();
        if (moveBehaviour != null && !moveBehaviour.shootBehaviour.isAim) moveBehaviour.shootBehaviour.isAim = true;
        if (this.eventData == null)
        {
            isDown = false;
            return;
        }
        if (isSendServerAim)
        {
            isSendServerAim = false;
            isExit = true;
        }
        if (!isDown) return;
        OnOpinterExit();
    }
    /// <summary>
    /// 打断
    /// </summary>
    public void Break()
    {
        isSendServerAim = false;
        isHaveDownValue = false;
        isDown = false;
        eventData = null;
        isExit = false;
    }
    /// <summary>
    /// Slider value 2 is the state that PlayerShoot.FixedUpdate treats as fire-and-reset.
    /// </summary>
    public void OnOpinterExit()
    {
        moveBehaviour.shootBehaviour.SetSliderValue(2);
        moveBehaviour.shootBehaviour.ResetSliderData();
    }

    /// <summary>
    /// Runs only while a press is held and its pointer data is stored.
    /// </summary>
    void Update()
    {
        if (isClientDown == 0 || eventData == null) return;
        if (GameController.connected)
        {
            // isSendServerAim makes Net_out.Aim go out once per press; this path expects both the
            // move and shoot behaviours to be the networked types.
            if (!isSendServerAim)
            {
                NetWorkingMove sc = moveBehaviour as NetWorkingMove;
                if (sc == null)
                {
                    Debug.LogError("没有获得对象NetWorkingMove");
                    return;
                }
                if (((NetWorkingShoot)moveBehaviour.shootBehaviour).IsAimEnter())
                {
                    isSendServerAim = true;
                    Net_out.Aim();
                }
                else
                {
                    if (!redTouchEffect) redTouchEffect = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Guide_Touch_Red", Vector3.zero, Quaternion.identity);
                }
            }
        }
        else
        {
            // Offline, isDown latches true the first frame CanNotAimEnter returns true and stays
            // set until Break or exit.
            if (!isDown)
            {
                if (moveBehaviour.shootBehaviour.CanNotAimEnter()) isDown = true;
                else
                {
                    if (!redTouchEffect) redTouchEffect = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Guide_Touch_Red", Vector3.zero, Quaternion.identity);
                }
            }
        }
        // Once aiming is allowed, the red effect is swapped for the normal touch effect, and OnAim
        // runs every frame.
        if (moveBehaviour.shootBehaviour.CanNotAimEnter() && isDown)
        {
            if (!touchEffect)
            {
                if (redTouchEffect)
                {
                    redTouchEffect.Destroy();
                    redTouchEffect = null;
                }
                touchEffect = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Guide_Touch", Vector3.zero, Quaternion.identity);
            }
            OnAim(true);
        }
        DrawAimLine(eventData.position, 1);
    }

    public void OnAim(bool isAim)
    {
        if (eventData == null) return;
        Vector2 mousePos = eventData.position;

        // The first call of a press fixes the reference point 450 px beside the touch, on the side
        // given by playerNormal, and starts the aim. It either raises the slider to 1 or sends the
        // network aim command.
        if (!isHaveDownValue)
        {
            DownVec = mousePos - new Vector2(moveBehaviour.shootBehaviour.playerNormal * 450, 0);
            LastDownVec = mousePos;
            if (isAim)
            {
                moveBehaviour.shootBehaviour.SetSliderValue(1);
            }
            else
            {
                var nwshootBehaviour = moveBehaviour.shootBehaviour as NetWorkingShoot;
                if (nwshootBehaviour != null)
                {
                    Debug.LogError("OnAim");
                    nwshootBehaviour.SendAimCommand();
                }
            }
            moveBehaviour.shootBehaviour.Aim();
            isHaveDownValue = true;
        }

        // Moves under 5 px since the last processed position are ignored.
        if (Vector2.Distance(LastDownVec, mousePos) < 5f) return;
        LastDownVec = mousePos;
        float lineLength = Vector2.Distance(DownVec, mousePos);
        float xLength = Mathf.Abs(mousePos.x - DownVec.x);
        // The angle comes from the reference point to the pointer, converted from radians to
        // degrees. Example: playerNormal 1 and a touch at (1000,300) give a reference point of
        // (550,300). Dragging to (1000,750) gives a length of about 636.4 and an xLength of 450,
        // so acos(0.7071) = 45°, with up true.
        moveBehaviour.shootBehaviour.Aim(Mathf.Acos(xLength / lineLength) * 57.29578f, (mousePos.y - DownVec.y) >= 0);
    }

    /// <summary>
    /// Casts a ray from the main camera through the screen point and moves the touch effects to the
    /// hit point, with the storage display 2 units to the right.
    /// </summary>
    private void DrawAimLine(Vector3 mousePos, int drawIndex)
    {
        Ray ray = Camera.main.ScreenPointToRay(mousePos);
        RaycastHit hiptinfo;
        if (Physics.Raycast(ray, out hiptinfo))
        {
            if (touchEffect != null)
            {
                touchEffect.transform.position = hiptinfo.point;
                if (storageShow)
                    storageShow.transform.position = touchEffect.transform.position + new Vector3(2, 0, 0);
            }
            if (redTouchEffect)
            {
                redTouchEffect.transform.position = hiptinfo.point;
            }
        }
    }
}
