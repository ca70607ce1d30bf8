// Missing from the first commit: the matching panel that MatchManager.StartMatch shows. While it is open the player
// is matching: it sends the match request, counts the time waited, takes the AI match the server offers, and its
// cancel button leaves the match.
using UnityEngine;
using UnityEngine.UI;

public class MatchingPanelManager : MonoBehaviour
{
    public Text TimeText;
    public Button CancelBtn;
    float time;

    private void Start()
    {
        CancelBtn.onClick.AddListener(Cancel);
    }

    private void OnEnable()
    {
        time = 0;
        CrossScene.GameState = MatchState.Matching;
        MatchManager.Instance.Match();
    }

    private void Update()
    {
        time += Time.deltaTime;
        TimeText.text = ((int)time / 60).ToString("00") + ":" + ((int)time % 60).ToString("00");
        if (CrossScene.GameState == MatchState.AIConfirming)
        {
            Net_in.MatchAI();
        }
    }

    public void Cancel()
    {
        if (MatchManager.Instance.mainBottomItem != null)
        {
            MatchManager.Instance.mainBottomItem.StopMatchingAI();
        }
        MatchManager.Instance.CancelMatch();
    }
}
