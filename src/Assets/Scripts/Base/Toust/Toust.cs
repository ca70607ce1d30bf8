// Missing from the first commit: the toast messages (a pool of SingleToust from the Resources prefab "Toust",
// shown on the scene's canvas), as JumpText does for floating texts.
using System.Collections.Generic;
using UnityEngine;

public static class Toust
{
    /// <summary>
    /// Free toasts waiting to be reused. GetFreeToust takes them from the front and drops entries
    /// whose objects have been destroyed.
    /// </summary>
    public static List<SingleToust> ToustList = new List<SingleToust>();

    private static GameObject ToustObj;

    private static Transform Canvas
    {
        // The canvas is found by name on each use, so the scene must have an object named Canvas
        // whenever a new toast is created.
        get { return GameObject.Find("Canvas").transform; }
    }

    private static SingleToust GetFreeToust()
    {
        while (ToustList.Count > 0)
        {
            SingleToust temp = ToustList[0];
            ToustList.RemoveAt(0);
            if (temp != null)
            {
                return temp;
            }
        }
        if (ToustObj == null)
        {
            // The prefab is loaded once and then kept.
            ToustObj = Resources.Load("Toust") as GameObject;
        }
        return GameObject.Instantiate(ToustObj, Canvas, false).GetComponent<SingleToust>();
    }

    public static void Pull(string Msg)
    {
        Pull(Msg, 0.5f, 1f);
    }

    public static void Pull(string Msg, float Stay)
    {
        Pull(Msg, Stay, 1f);
    }

    public static void Pull(string Msg, float Stay, float Roll)
    {
        Debug.Log("Toust: " + Msg);
        SingleToust instance = GetFreeToust();
        // Each limit and its counter are set to the same value, so a reused toast starts again
        // from full time.
        instance.Reset();
        instance.StayTimeLimit = Stay;
        instance.StayTimex = Stay;
        instance.TimeLimit = Roll;
        instance.Timex = Roll;
        instance.Text.text = Msg;
        // Places the toast above earlier toasts on the canvas.
        instance.transform.SetAsLastSibling();
        instance.gameObject.SetActive(true);
    }
}
