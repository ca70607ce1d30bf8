/*
 * UI bridge for the fight coin display. On Awake it looks up a shared coin panel, one panel per
 * side and two reminder anchors under CoinPanel; AddCoin sends each coin gain to the given side's
 * panel and to the shared one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CoinPanelController : MonoBehaviour
{
    public static CoinPanelController Instance;

    public FightCoinPanel coinPanel { get; private set; }

    public FightCoinPanel leftCoinPanel { get; private set; }

    public FightCoinPanel rightCoinPanel { get; private set; }
    public RectTransform leftFightRemindPos { get; private set; }
    public RectTransform rightFightRemindPos { get; private set; }
    void Awake()
    {
        // Instance is overwritten by whichever copy wakes last.
        Instance = this;

        coinPanel = transform.Find("CoinPanel/CoinPanel").GetComponent<FightCoinPanel>();
        leftCoinPanel = transform.Find("CoinPanel/LeftCoin").GetComponent<FightCoinPanel>();
        rightCoinPanel = transform.Find("CoinPanel/RightCoin").GetComponent<FightCoinPanel>();
        leftFightRemindPos = transform.Find("CoinPanel/FightRemindPos/LeftPos").GetComponent<RectTransform>();
        rightFightRemindPos = transform.Find("CoinPanel/FightRemindPos/RightPos").GetComponent<RectTransform>();
    }

    public void AddCoin(bool isLeft, Define.Bones boens)
    {
        if (isLeft)
        {
            // Side panels take only the bones count, while the shared panel gets the whole Bones
            // value.
            leftCoinPanel.AddCoin(boens.bones);
        }
        else
        {
            rightCoinPanel.AddCoin(boens.bones);
        }
        coinPanel.AddCoin(boens);
    }
}
