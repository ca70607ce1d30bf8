// Missing from the first commit: one fight of a saved battle in the battle details (BattleDetial): its start time
// and rounds, and a button that plays its replay through ReplayManager (what it played is logged when it stops).
using System.Collections;
using Define;
using PVPServer.share;
using UnityEngine;
using UnityEngine.UI;

public class SingleFight : MonoBehaviour
{
    public Replay SF;
    public Text Info;

    public void UpdateSF()
    {
        Info.text = SF.StartInfo.StartTime.GetTime().ToString("HH:mm:ss") + "  " + SF.StartInfo.roundlist.Count;
    }

    public void Play()
    {
        new ReplayManager().Init();
        ReplayManager.Play(SF);
        Debug.Log("Replay " + Info.text + ": " + SF.Line.Count + " points");
        StartCoroutine(Played());
    }

    IEnumerator Played()
    {
        yield return new WaitWhile(() => ReplayManager.Running);
        Debug.Log("Replay " + Info.text + ": played to point " + ReplayManager.Current + " of " + SF.Line.Count + " in "
            + (int)(XTime.Now - ReplayManager.PlayStart).TotalMilliseconds + " ms");
    }
}
