/*
 * Fetches two leaderboards each time the object is enabled, one for honor and one for wins. Each
 * is a coroutine that posts a serialized rank query and stores the returned list in a static
 * field. Because fs and win are static, the lists outlive this instance, and they stay unchanged
 * when a request returns another response code.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Define;

public class ShowRank : MonoBehaviour
{

    public Button Btn_sure;
    public static System.Collections.Generic.List<Define.Friend> fs;
    public static System.Collections.Generic.List<Define.Friend> win;
    #region Mono
    void OnEnable()
    {
        StartCoroutine(getHonorRank("CONTROL", "HONOR"));
        StartCoroutine(getWinsRank("CONTROL","WIN"));
    }
    void Awake()
	{

        Btn_sure.onClick.AddListener(hide);
	}
    #endregion

    #region Command

    private void hide()
    {
        // Closes this panel by popping the top of the panel stack, then plays the confirm sound.
        BoothManager.Instance.PanelPop();
        // 音效
           var SE_sure = "btn-sure";
           SoundManager.instance.Play(SE_sure);
    }

    #endregion

    #region Request
    
    IEnumerator getHonorRank(string control, string state)
    {
        WWWForm form = new WWWForm();
        // The query carries the RANK state, the player's code, the requested ranking name such as
        // HONOR, and the device identifier.
        Define.GameControl rank = new GameControl()
        {
            state = ControlState.RANK,
            winer = CrossScene.AllInfo.OnlyCode,
            value = state,
            DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier
        };

        Request request = new Define.Request()
        {
            bys = DataZip.Serialize<GameControl>(rank)
        };
        // The DataZip bytes are wrapped in a Request and sent as JSON under the form field named
        // by control.
        form.AddField(control, JsonUtility.ToJson(request));
      
        WWW w = new WWW(UploadData.Server, form);
        // Execution resumes after the request finishes, and the body is then deserialized into a
        // Response.
        yield return w;
        Response response = DataZip.DeSerialize<Response>(w.bytes);
        switch (response.Code)
        {
            case ResponseCode.GAMECONTROL_RESPONSE_RANK:
                Define.RankList list = DataZip.DeSerialize<RankList>(response.bys);

                fs = list.list;

                break;
        }
    }

    IEnumerator getWinsRank(string control, string state)
    {

        WWWForm form = new WWWForm();
        Define.GameControl rank = new GameControl()
        {
            state = ControlState.RANK,
            winer = CrossScene.AllInfo.OnlyCode,
            value = state,
            DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier
        };

        Request request = new Define.Request()
        {
            bys = DataZip.Serialize<GameControl>(rank)
        };
        form.AddField(control, JsonUtility.ToJson(request));

        WWW w = new WWW(UploadData.Server, form);
        yield return w;
        Response response = DataZip.DeSerialize<Response>(w.bytes);
        switch (response.Code)
        {
            case ResponseCode.GAMECONTROL_RESPONSE_RANK:
                Debug.LogError(" - - - - ");
                // An empty response body gives an empty wins list instead of being deserialized.
                if (response.bys != null)
                {
                    Define.RankList list = DataZip.DeSerialize<RankList>(response.bys);

                    win = list.list;
                }
                else
                {
                    win = new System.Collections.Generic.List<Friend>();
                }
              
                break;
        }
 
    }
    #endregion
}
