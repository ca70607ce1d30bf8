/*
 * Shows the battle's wrath value on a button. Update polls move.operation.battleInfo.Wrath and
 * refreshes the UI only when the value changes: the slider shows the remainder of 100, and the
 * label shows whole hundreds. Init must run before the first Update.
 */
using UnityEngine;
using UnityEngine.UI;
public class WrathBtn : MonoBehaviour {
    Text wrathNum;
    Image wrathSlider;
    Button btn;
    NetWorkingMove move;
    private int lastValue;

    private void Awake()
    {
        wrathNum = transform.Find("Text").GetComponent<Text>();
        wrathSlider = transform.Find("wrathSlider").GetComponent<Image>();
        btn = GetComponent<Button>();
       

    }

    public void Init(NetWorkingMove move)
    {
        this.move = move;

    }

    public void AddBtnEvent(UnityEngine.Events.UnityAction ua)
    {
        btn.onClick.AddListener(ua);
    }

    void Update () {

        if (lastValue != move.operation.battleInfo.Wrath)
        {
            lastValue = move.operation.battleInfo.Wrath;
            // Example: Wrath 250 gives a fill of 0.5 and the text 2. Exactly 300 gives an empty
            // slider and the text 3.
            wrathSlider.fillAmount = (lastValue % 100f)/ 100f;
            wrathNum.text = (lastValue/100).ToString();
        }
		
	}
}
