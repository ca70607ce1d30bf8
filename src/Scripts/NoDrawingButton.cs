/*
 * Provides an invisible UI hit area that forwards pointer enter, down, exit and click to four
 * UnityEvents. It derives from Graphic, so UI raycasts can still hit it, but its mesh is always
 * emptied and material and vertex rebuild requests are ignored. The events are created in Awake,
 * and each handler checks for null so a pointer event arriving earlier is dropped rather than
 * throwing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class NoDrawingButton : Graphic, DefineButton, IPointerDownHandler, IPointerExitHandler, IPointerClickHandler, IPointerEnterHandler
{
    public UnityEvent buttonEnter { get; set; }

    public UnityEvent buttonDown { get; set; }

    public UnityEvent buttonExit { get; set; }

    public UnityEvent buttonClick { get; set; }

    /// <summary>
    /// Listeners can only be added after this runs, because each event is created here.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        buttonEnter = new UnityEvent();
        buttonDown = new UnityEvent();
        buttonExit = new UnityEvent();
        buttonClick = new UnityEvent();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("OnPointerClick");
        if (buttonClick != null)
        {
            buttonClick.Invoke();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    /// <summary>
    /// Left empty so that material changes never queue a redraw.
    /// </summary>
    public override void SetMaterialDirty()
    {
        //禁止修改材质
    }

    public override void SetVerticesDirty()
    {

    }

    /// <summary>
    /// Clearing the helper leaves zero vertices, so nothing is rendered while the rect keeps its
    /// size for hit testing.
    /// </summary>
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (buttonEnter != null)
        {
            buttonEnter.Invoke();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (buttonExit != null)
        {
            buttonExit.Invoke();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (buttonDown != null)
        {
            buttonDown.Invoke();
        }
    }


}
