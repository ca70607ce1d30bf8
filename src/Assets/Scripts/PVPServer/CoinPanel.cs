/*
 * Animates a gold counter from its shown value to CrossScene.AllInfo.GoldCoin and links an
 * optional shop button. Awake registers the panel with CrossScene.CoinManager once, and ChangeNum
 * starts a roll that Update drives until RollingTimeLimit, then snaps to EndNum.
 */
using UnityEngine;
using UnityEngine.UI;
public class CoinPanel : MonoBehaviour
{
    [HideInInspector]
    public Text CoinText;
    [HideInInspector]
    public int TempCoin;
    [HideInInspector]
    public bool Rolling = false;
    [HideInInspector]
    public float RollingTime;
    [HideInInspector]
    public float RollingTimeLimit;
    [HideInInspector]
    public int StaNum; 
    [HideInInspector]
    public int EndNum;
    private Button shop;
    public float PanelBase = 1.2f;
    public float TimeBase = 2f;
    public float TimeParam = 1f;



    void Awake()
    {
        if (CoinText == null)
        {
            CoinText = transform.Find("Coin/Text").GetComponent<Text>();
        }
        SetInit();
        if (!CrossScene.CoinManager.Contains(this))
        {
            CrossScene.CoinManager.Add(this);
        }
        if (transform.Find("Btn-Shop") != null)
        {
            shop =transform.Find("Btn-Shop").GetComponent<Button>();
            shop.onClick.AddListener(showshop);
        }
    }

    void Update()
    {
        if (Rolling)
        {
            RollingTime += Time.deltaTime;
            // The offset equals TimeBase^(RollingTime/TimeParam), reaching |EndNum-StaNum| at the
            // limit; from 0 to 100 with base 2 and param 1 the limit is about 6.64 s, and at 3 s
            // the display shows 8.
            TempCoin = StaNum + ((StaNum < EndNum ? 1 : -1) * ((int)System.Math.Pow(PanelBase, RollingTime * System.Math.Log(TimeBase, PanelBase) / TimeParam)));
            CoinText.text = TempCoin.ToString();
            if (RollingTime >= RollingTimeLimit)
            {
                CoinText.text = EndNum.ToString();
                TempCoin = EndNum;
                Rolling = false;
            }
        }
    }

    public void ClickAdd()
    {
        // Adds 1 to 99998 coins, since the integer max is excluded.
        int temp = Random.Range(1, 99999);
        CrossScene.CoinChange(temp);
        SoundManager.instance.Play("goldAdd");
    }

    public float GetRollingTime()
    {
        // A difference of 0 or 1 gives a limit of minus infinity or 0, so the first Update snaps
        // straight to EndNum.
        return (float)System.Math.Log((System.Math.Abs(EndNum - StaNum)), TimeBase) * TimeParam;
    }
    public void ChangeNum()
    {
        // Starting from TempCoin lets a new change continue from whatever is currently displayed.
        StaNum = TempCoin;
        EndNum = CrossScene.AllInfo.GoldCoin;
        RollingTimeLimit = GetRollingTime();
        RollingTime = 0;
        Rolling = true;
    }

    public void SetInit()
    {
        ChangeNum();
    }

    private void showshop()
    {
        BoothManager.Instance.PanelPush("Shop", transform.root);
        Debug.Log("打开商店");
    }
}
