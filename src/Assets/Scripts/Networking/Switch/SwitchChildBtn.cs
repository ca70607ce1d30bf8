/*
 * One hero button inside a switch panel, showing a radial cooldown fill and a death overlay.
 * AddButtonEvent must run before StartComputingCD or Die, since it stores the owner, the index and
 * the Button. SetSwitchCD gives the cooldown length. Update counts down and, at zero, reports
 * btnIndex back to the owner through ComputingCDFinish.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SwitchChildBtn : MonoBehaviour
{
    private NetWorkingSwitchBtn netWorkingSwitchBtn;

    private int btnIndex;

    private float switchCD;

    private Button button;

    private Image cd;
    private Image die;

    private bool isStart;

    private float timer;

    void Start ()
    {
        isStart = false;
        timer = 0;
        cd = transform.Find("CD").GetComponent<Image>();
        die = transform.Find("Die").GetComponent<Image>();
        // Overlays are hidden by zero scale rather than deactivation, and shown again by unit
        // scale.
        cd.transform.localScale = Vector3.zero;
        die.transform.localScale = Vector3.zero;
    }
	
	void Update ()
    {
        if (isStart == false)
            return;
        timer -= Time.deltaTime;
        // Fill runs from 1 down to 0 as the timer drains; e.g. 1.5 s left of 3 gives 0.5.
        cd.fillAmount = timer / switchCD;
        if (timer <= 0)
        {
            netWorkingSwitchBtn.ComputingCDFinish(btnIndex);
            cd.transform.localScale = Vector3.zero;
            isStart = false;
        }
    }

    public void SetSwitchCD(float cd)
    {
        switchCD = cd;
    }

    public void AddButtonEvent(NetWorkingSwitchBtn netWorkingSwitchBtn,UnityAction call, int index)
    {
        btnIndex = index;
        this.netWorkingSwitchBtn = netWorkingSwitchBtn;
        button = GetComponent<Button>();
        button.onClick.AddListener(call);
    }

    public void StartComputingCD()
    {
        cd.transform.localScale = Vector3.one;
        cd.fillAmount = 1;
        timer = switchCD;
        isStart = true;
    }

    public void Die()
    {
        // The grey disabled colour is written to a copy and assigned back, because ColorBlock is a
        // struct.
        button.interactable = false;
        var colors = button.colors;
        colors.disabledColor = Color.gray;
        button.colors = colors;

        die.transform.localScale = Vector3.one;
    }
}
