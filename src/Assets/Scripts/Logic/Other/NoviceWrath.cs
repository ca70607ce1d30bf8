/*
 * Runs a wrath button with up to 3 charges, starting full. Charges are spent by ConsumeEnergy and
 * refilled one at a time by Update while below 3, with the image fill showing progress toward the
 * next charge. IsExecute reports whether a charge remains.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class NoviceWrath : MonoBehaviour
{
    private animate animate;
    private Button btn;
    private Image image;
    private Text text;
    private float energy;
    private int currentEnergy = 3;
    void Start()
    {
        animate = GetComponent<animate>();
        btn = GetComponent<Button>();
        // Requires children named Image and Text.
        image = transform.Find("Image").GetComponent<Image>();
        text = transform.Find("Text").GetComponent<Text>();
        text.text = currentEnergy + string.Empty;
    }

    public void AddBtnEvent(UnityAction call)
    {
        btn.onClick.AddListener(call);
    }

    /// <summary>
    /// 消耗能量，用掉一次怒气
    /// </summary>
    public void ConsumeEnergy()
    {
        // There is no lower bound here, so callers check IsExecute first.
        currentEnergy--;
        text.text = currentEnergy + string.Empty;
    }

    /// <summary>
    /// 是否能发动
    /// </summary>
    public bool IsExecute()
    {
        return currentEnergy > 0;
    }

    public void Startanimate()
    {
        animate.startanimate(animatekind.scale, 1, 1.5f,new float[] { 0.4f,0.2f,0.2f});
    }

    void Update()
    {
        // Refilling pauses while full.
        if (currentEnergy >= 3)
        {
            return;
        }
        // At 3 per second toward 10, each charge takes about 3.33 seconds.
        energy += 3 * Time.deltaTime;
        image.fillAmount = energy / 10f;

        if (energy >= 10f)
        {
            // Resetting to 0 drops any overshoot past 10 from the last frame.
            energy = 0;
            currentEnergy++;
            text.text = currentEnergy + string.Empty;
        }
    }
}
