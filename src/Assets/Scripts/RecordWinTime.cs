/*
 * Static match state shared by other scripts: the winner, per-side win flags, the round count,
 * mark indices, final-winner and open/close flags, a timer, a draw flag and single-match settings.
 */
using UnityEngine;

public static class RecordWinTime {
    public static string winner;
    /// <summary>
    /// Each side has two win slots; the right side's array is used only in two-player mode.
    /// </summary>
    public static bool[] winTimeArrL = new bool[2];
    public static bool[] winTimeArrR = new bool[2];//仅在双人模式下使用

    //加棋子
    public static int numberOfRound = 0;//已经进行的回合数
    public static bool isOneRoundFinished = false;
    public static bool isCanMarked = false;
    /// <summary>
    /// Both mark indices start at -1.
    /// </summary>
    public static int markIndexL = -1;
    public static int markIndexR = -1;
    public static bool isBlackChange = false;
    //加棋子，最终胜者
    public static bool RecordOpen = false;
    public static bool finalWinner = false;
    public static int plusOne = 0;
    public static bool open = false;
    public static bool close = false;

    public static float time = 0;

    public static bool isDogfall = false;

    //自定义单局对局新增
    public static bool isSingle = false;
    public static int victoryCondition = 2; //auto = 0,1,2
}
