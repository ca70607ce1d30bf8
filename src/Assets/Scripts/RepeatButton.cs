/*
 * Turns pointer events into four UnityEvents, which callers fill through the Add*Listen methods. A
 * press fires buttonDown once, and Update keeps firing it every frame after 0.1 seconds while
 * isButtonDown stays true. Leaving the element clears the flag and fires buttonExit. When isFill
 * is set, a press stretches RT six times horizontally and leaving restores it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class RepeatButton : MonoBehaviour,DefineButton, IPointerDownHandler, IPointerExitHandler, IPointerClickHandler, IPointerEnterHandler, IEventSystemHandler {
	
	public RectTransform RT;//按钮120->600，按钮长宽设置一致
	private bool isFill;//按下时大小不变填入长度
	public UnityEngine.Events.UnityEvent buttonEnter { get; set; }
    public UnityEngine.Events.UnityEvent buttonDown { get; set; }
    public UnityEngine.Events.UnityEvent buttonExit { get; set; }
    public UnityEngine.Events.UnityEvent buttonClick { get; set; }

    private float width;
	public bool isButtonDown = false;

	float downTime;

	public Image image;

	void Start () {
		image = GetComponent<Image> ();
		if (RT != null) {
			width = RT.sizeDelta.x;
		}
		isButtonDown = false;
	}
	
	void Update () {
		if (isButtonDown) {
			// For example, holding the press for one second at 60 frames per second gives about 54
			// repeat calls after the first one.
			if (Time.time - downTime > 0.1f) {
				if (buttonDown != null)
					buttonDown.Invoke ();
			}
		
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
        // If no down listener was ever added, a press neither scales the button nor starts the
        // repeat.
        if (buttonDown == null)
            return;
        if (isFill == true)//按钮扩长到600
				RT.localScale = new Vector3 (6, 1, 1);
		isButtonDown = true;
		downTime = Time.time;
		buttonDown.Invoke ();
	}
	public void OnPointerExit(PointerEventData eventData)
    {
        // Without an exit listener this returns before isButtonDown is cleared, so the repeat
        // keeps firing and the scale is not restored.
        if (buttonExit == null)
            return;
		if (isFill == true)   //按钮缩小到120
			this.RT.localScale = new Vector3 (1, 1, 1);
		isButtonDown =  false;
		buttonExit.Invoke ();
	}


	//自定义控件添加方法
	public void AddEnterListen(UnityAction ua,bool isfill,bool isRemove = true)
	{
        if (buttonEnter == null)
            buttonEnter = new UnityEvent();
		// isFill is shared, so whichever of AddEnterListen or AddDownListen ran last decides it.
		isFill = isfill;
		if(isRemove)
			buttonEnter.RemoveAllListeners ();
		buttonEnter.AddListener (ua);
	}
    public void AddDownListen(UnityAction ua, bool isfill, bool isRemove = true)
    {
        if (buttonDown == null)
            buttonDown = new UnityEvent();
        isFill = isfill;
        if (isRemove)
            buttonDown.RemoveAllListeners();
        buttonDown.AddListener(ua);
    }
    public void AddExitListen(UnityAction ua, bool isRemove = true)
    {
        if (buttonExit == null)
            buttonExit = new UnityEvent();
        if (isRemove)
            buttonExit.RemoveAllListeners();
        buttonExit.AddListener(ua);
    }


    public void OnPointerClick(PointerEventData eventData)
    {
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (buttonEnter == null)
            return;
        buttonEnter.Invoke();
    }
}
