/*
 * Drives matchmaking from the menu. StartMatch shows a matching panel, Match and CancelMatch send
 * match requests to Client.Serverip, and Update moves to the Loading scene once
 * CrossScene.GameState becomes Loading.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using Define;

public class MatchManager : MonoBehaviour
{
    public static MatchManager Instance;
    public GameObject MP;
    public MatchingPanelManager MatchingPanel;
    private void Start()
    {

        Instance = this;
    }
    static AudioClip clip;

    void Update()
    {
        
        if (CrossScene.GameState == MatchState.Loading)
        {

           
            // The clip is loaded once into a static field and reused after that.
            if (clip == null)
            { 
                Debug.Log("加载匹配音频");
                 clip = Resources.Load("AudioClip/matchSuccess") as AudioClip;
            }
            AudioSource.PlayClipAtPoint(clip, Vector3.zero);
            // Before loading, ProcessSID is reset to -1 and Loading.scene is told which scene
            // follows.
            ProcessMine.ProcessSID = -1;
            Loading.scene = "networking".ToString();
            SceneManager.LoadScene("Loading");
        }
    }
    public void Match()
    {

        Debug.Log("Match");
        CMPlaySDKUtils.Instance.ReportFirstData(10, 0);

        Debug.Log(Client.Serverip);
        // IsSingleTest chooses between Match and GroupMatch, and the player's UID goes along
        // serialized.
        Client.SendCorder_B(Client.Serverip, CrossScene.IsSingleTest ? Corder.Match : Corder.GroupMatch, DataZip.Serialize(CrossScene.AllInfo.UID));

    }
    public MainBottomItem mainBottomItem;

    public void StartMatch()
    {

        CrossScene.OnlineCheckDelay = 99;
        // The panel is created once under this object, centered at 1920x1080 and z -150, and
        // simply shown again on later calls.
        if (MatchingPanel == null)
        {
            MatchingPanel = Instantiate(MP, transform).GetComponent<MatchingPanelManager>();
            RectTransform rect = MatchingPanel.GetComponent<RectTransform>();
           
            rect.pivot = new Vector2(0.5f, 0.5f);
           
            rect.anchorMin = new Vector2(0.5f, 0.5f);
   
            rect.anchorMax = new Vector2(0.5f, 0.5f);
        
            rect.localScale = Vector3.one;
          
            rect.localPosition = new Vector3(0, 0, -150);
          
            rect.sizeDelta = new Vector2(1920, 1080);
 
        }
      
            MatchingPanel.gameObject.SetActive(true);
        

       

    }
    public void CancelMatch()
    {
        // Resetting to Idle keeps Update from switching scenes. This method needs StartMatch to
        // have created MatchingPanel first.
        CrossScene.GameState = MatchState.Idle;

        MatchingPanel.gameObject.SetActive(false);
        Client.SendCorder_B(Client.Serverip, Corder.LeaveMatch, DataZip.Serialize(CrossScene.AllInfo.UID));
    }
    private void OnApplicationQuit()
    {
        CrossScene.Quit();
    }

}
