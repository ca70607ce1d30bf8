// Missing from the first commit: the end-of-match panel of the battle scene (UiController.finishPanel): who won and the coins and fame gained.
using Define;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FinishPanel : MonoBehaviour
{
    private Text resultText;
    private Text coinText;
    private Text fameText;
    private Button backBtn;

    private void Awake()
    {
        resultText = transform.Find("Result").GetComponent<Text>();
        coinText = transform.Find("Coin").GetComponent<Text>();
        fameText = transform.Find("Fame").GetComponent<Text>();
        backBtn = transform.Find("Button").GetComponent<Button>();
        backBtn.onClick.AddListener(() => SceneManager.LoadScene("New Scene"));
    }

    /// <summary>
    /// 联网对战结算, Winner 0为左边
    /// </summary>
    public void Show(GGInfo info)
    {
        Show(info, info.Winner == (CrossScene.isLeft ? 0 : 1));
    }

    /// <summary>
    /// 结算, isWin为本方胜利
    /// </summary>
    public void Show(GGInfo info, bool isWin)
    {
        gameObject.SetActive(true);
        Wealth wealth = isWin ? info.Win : info.Lose;
        resultText.text = isWin ? "胜利" : "失败";
        coinText.text = wealth.Coin.ToString();
        fameText.text = wealth.Fame.ToString();
    }
}
