/*
 * Static fields carry match and player state across scene loads; Quit returns only GameState,
 * isMaxslve and BacktoMatch to their starting values and leaves the players, the other flags and
 * TempGGinfo as they were.
 */
using UnityEngine;

public class CrossScene
{
    public static ServerPlayer templeft;
    public static ServerPlayer tempright;
    public static MatchState GameState = MatchState.FindPlayer;
    public static bool BacktoMatch = false;
    public static bool isMaxslve = false;
    public static bool isSignout = false;
    public static bool isCancelMatch = false;
    public static bool isMatching = false;
    public static bool isSuccess = false;
    public static bool blueSuccess = false;

    public static Define.GGInfo TempGGinfo;

    public static void Quit()
    {
        GameState = MatchState.FindPlayer;
        isMaxslve = false;
        BacktoMatch = false;
    }
}
