// Missing from the first commit: a coin counter of the battle (centre, left or right) that CoinPanelController
// feeds with the bones won; its text rolls up to the coins gained so far.
using UnityEngine;
using UnityEngine.UI;

public class FightCoinPanel : MonoBehaviour
{
    [HideInInspector]
    public Text CoinText;
    [HideInInspector]
    public int targetCoin;
    [HideInInspector]
    public float TempCoin;
    public float RollingTime = 0.7f;
    private float speed;

    void Awake()
    {
        if (CoinText == null)
        {
            CoinText = GetComponentInChildren<Text>();
        }
        CoinText.text = targetCoin.ToString();
    }

    void Update()
    {
        if (TempCoin < targetCoin)
        {
            TempCoin = Mathf.Min(TempCoin + speed * Time.deltaTime, targetCoin);
            CoinText.text = ((int)TempCoin).ToString();
        }
        else if (TempCoin > targetCoin)
        {
            TempCoin = Mathf.Max(TempCoin - speed * Time.deltaTime, targetCoin);
            CoinText.text = ((int)TempCoin).ToString();
        }
    }

    public void AddCoin(int coin)
    {
        targetCoin += coin;
        speed = Mathf.Abs(targetCoin - TempCoin) / RollingTime;
    }

    public void AddCoin(Define.Bones bones)
    {
        AddCoin(bones.bones);
    }
}
