/*
 * Finds the BtnWatchVideo child at Start and routes its click through EventTriggerListener to
 * ShowAd, which only writes a log message.
 */
using UnityEngine;

public class ReviveUI : MonoBehaviour
{
    GameObject btnWatchVideo;

    void Start()
    {
        btnWatchVideo = transform.Find("BtnWatchVideo").gameObject;
        EventTriggerListener.Get(btnWatchVideo).onClick = OnBtnWatchVideo;
    }

    void OnBtnWatchVideo(GameObject go)
    {
        ShowAd();
    }

	public void ShowAd() {
		Debug.Log ("Ad OK!");
    }
}
