/*
 * Keeps the left and right win tallies for a match and turns round outcomes into score lights,
 * fireworks and end-of-match settlement. Network round results arrive through Net_in.OnRoundEnd,
 * which the private constructor subscribes when the singleton is first created. That handler only
 * stores the result and raises a flag, and the display happens when OnUpdate next runs.
 * Single-player and adventure paths call the public overloads directly. They settle by building a
 * GGInfo, uploading the outcome through a coroutine and showing the finish panel.
 */
using UnityEngine;
using Define;

/// <summary>
/// 对决模式
/// 结果管理器
/// </summary>
public class ResultManager
{
    private static ResultManager instance;
    private static readonly object obj = new object();

    private int leftWinCount;
    private int rightWinCount;
    /// <summary>
    /// Set by the network handler and cleared by OnUpdate after the stored result has been shown
    /// once.
    /// </summary>
    private bool isSettlement;
    private RoundResult roundResult;
    private ResultManager()
    {
        Init();
        Net_in.OnRoundEnd += ResultShow;
    }

    public static ResultManager Instance
    {
        get
        {
            if (instance == null)
            {
                lock (obj)
                {
                    if (instance == null)
                    {
                        instance = new ResultManager();
                    }
                }
            }

            return instance;
        }
    }

    public int LeftWinCount
    {
        get
        {
            return leftWinCount;
        }
    }

    public int RightWinCount
    {
        get
        {
            return rightWinCount;
        }
    }
    /// <summary>
    /// Only the tallies are reset; isSettlement and the stored round result keep their values.
    /// </summary>
    public void Init()
    {
        leftWinCount = 0;
        rightWinCount = 0;
    }
    public void OnUpdate()
    {
        if (isSettlement)
        {
            // Maps the server winner index to the bool overload, where false raises the left
            // tally. With CrossScene.isLeft true and Winner 0, the values match, false is passed
            // and the left tally goes up. With isLeft false and Winner 0, the winner is compared
            // against 1, so true is passed and the right tally goes up.
            ResultShow(roundResult.Winner == (CrossScene.isLeft ? 0 : 1) ? false : true);
            isSettlement = false;
        }
    }
    /// <summary>
    /// 网络
    /// 结果显示
    /// 先结算->winner=0左->此时isleft为第一结果->负方主视角显示
    /// </summary>
    public void ResultShow(RoundResult roundResult)
    {
        // In group fight mode the event is dropped and neither tally changes.
        if (GameController.Instance.fightMode == FightMode.Group)
            return;
        isSettlement = true;
        this.roundResult = roundResult;
    }
    /// <summary>
    /// 对决结果显示
    /// </summary>
    void ResultShow(bool isleft)
    {
        // A false argument credits the left side. WinOn receives the zero-based index of the new
        // win, so the first win lights index 0.
        if (!isleft)
        {
            leftWinCount++;
            UiController.Instance.LeftResult.WinOn(leftWinCount - 1);
            // On a final round the tally still updates but no fireworks play.
            if (roundResult != null && roundResult.isFinal)
                return;
            GameController.Instance.rightPlayer.PlayFireworks();
        }
        else
        {
            rightWinCount++;
            UiController.Instance.RightResult.WinOn(rightWinCount - 1);
            if (roundResult != null && roundResult.isFinal)
                return;
            GameController.Instance.leftPlayer.PlayFireworks();
        }
    }

    public void GroupResultShow(bool isleft)
    {
        // Inverts the flag, so passing false settles as a left win and passing true settles as a
        // right loss.
        Settlement(!isleft);
    }
    /// <summary>
    /// 单机结果显示
    /// 使用场景
    /// 1，副本回合结果显示
    /// 2，无尽闯关
    /// 3，任务死战
    /// </summary>
    public void ResultShow(bool isleft, string sceneName, bool isSettlement)
    {
        #region 之前
        if (!isleft)
        {
            leftWinCount++;
            UiController.Instance.LeftResult.WinOn(leftWinCount - 1);
            // With isSettlement true the match ends on the second win. Settlement returns false
            // for a count below 2, and fireworks play only then, so the first win shows fireworks
            // and the second opens the finish panel.
            if (isSettlement)
            {
                if (!Settlement(leftWinCount, true))
                {
                    GameController.Instance.rightPlayer.PlayFireworks();
                }
            }
            else
            {
                GameController.Instance.rightPlayer.PlayFireworks();
            }

        }
        else
        {
            rightWinCount++;
            UiController.Instance.RightResult.WinOn(rightWinCount - 1);
            
            // When the right player is an AI fighter, its state manager is reset after every
            // right-side win, before settlement or fireworks.
            FightAiMove f = GameController.Instance.rightPlayer as FightAiMove;
            if (f != null)
            {
                f.aiStateManager.Reset();
            }
            if (isSettlement)
            {
                if (!Settlement(rightWinCount, false))
                {
                    GameController.Instance.leftPlayer.PlayFireworks();
                }
            }
            else
            {
                GameController.Instance.leftPlayer.PlayFireworks();
            }
        }
        #endregion
    }
    /// <summary>
    /// 单人模式结算
    /// </summary>
    bool Settlement(int count,bool isLeft)
    {
        if (count < 2)
            return false;
        UnityEngine.Debug.LogError(CrossScene.AllInfo.Honor);
        // The same Honor value is passed for both arguments; index 0 is used for a win and index 1
        // for a loss.
        int[] honor = GGInfo.Fames(CrossScene.AllInfo.Honor, CrossScene.AllInfo.Honor);
        Debug.Log(honor[0] + "----------" + honor[1]);
        // This path uploads 0 as the honor figure, while the adventure Settlement uploads honor[0]
        // or honor[1].
        Singleton<CoroutineManager>.Instance.StartCoroutine(UploadData.AIGameover(isLeft, StatisticaManager.Instance.Gold, 0));
        // A fresh GGInfo replaces the previous one, and only Win or Lose is filled, depending on
        // the side being settled.
        GameController.Instance.gginfo = new GGInfo();
        if (isLeft)
        {
            // Gold collected this match is added to the saved coin total only on a left-side
            // settlement.
            CrossScene.AllInfo.GoldCoin += StatisticaManager.Instance.Gold;
            GameController.Instance.gginfo.Win = new Wealth(StatisticaManager.Instance.Gold, honor[0], 0);
        }
        else
        {
            GameController.Instance.gginfo.Lose = new Wealth(StatisticaManager.Instance.Gold, honor[1], 0);
        }
        UiController.Instance.finishPanel.Show(GameController.Instance.gginfo, isLeft);
        UnityEngine.Debug.Log("结算");
        return true;
    }
    /// <summary>
    /// 冒险模式结算
    /// </summary>
    /// <param name="isLeft"></param>
    void Settlement(bool isLeft)
    {

        // Unlike the count-based overload there is no threshold, so every call settles at once and
        // reports nothing back.
        int[] honor = GGInfo.Fames(CrossScene.AllInfo.Honor, CrossScene.AllInfo.Honor);
        Debug.Log(honor);
        Singleton<CoroutineManager>.Instance.StartCoroutine(UploadData.AIGameover(isLeft, StatisticaManager.Instance.Gold, isLeft?honor[0]:honor[1]));
        GameController.Instance.gginfo = new GGInfo();
        if (isLeft)
        {
            CrossScene.AllInfo.GoldCoin += StatisticaManager.Instance.Gold;
            GameController.Instance.gginfo.Win = new Wealth(StatisticaManager.Instance.Gold, honor[0], 0);
        }
        else
        {
            GameController.Instance.gginfo.Lose = new Wealth(StatisticaManager.Instance.Gold, honor[1], 0);
        }
        UiController.Instance.finishPanel.Show(GameController.Instance.gginfo, isLeft);

    }
}
