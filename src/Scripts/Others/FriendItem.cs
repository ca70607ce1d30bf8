/*
 * Binds one friend row in the friends panel. Awake looks up child labels by fixed paths, wires the
 * row's button to report clicks to the owning panel, and fills the caption labels in the current
 * language. It also re-runs that fill whenever the language changes. Init must supply the panel
 * and player data before the row is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendItem : MonoBehaviour
{
    private Image rankIcon;

    private Text rankText;

    private Text playerName;

    private Text playerState;

    private Text prestigeText;

    private Text prestigeNum;

    private Text straight;

    private Text straightNum;

    private Button button;

    private FirendsPanel panel;

    public RectTransform rect;

    private PlayerInfo playerInfo;

    public GameObject buttonGroup;

    private void Awake()
    {
        rankIcon = transform.Find("RankIcon").GetComponent<Image>();
        // Every lookup expects the named child to exist; if one is missing, Find returns null and
        // Awake fails at that line.
        rankText = rankIcon.transform.Find("Text").GetComponent<Text>();

        playerName = transform.Find("PlayerName").GetComponent<Text>();
        playerState = playerName.transform.Find("PlayerState").GetComponent<Text>();

        prestigeText = transform.Find("Prestige").GetComponent<Text>();
        prestigeNum = prestigeText.transform.Find("Num").GetComponent<Text>();
        straight = transform.Find("Straight").GetComponent<Text>();
        straightNum = straight.transform.Find("Num").GetComponent<Text>();

        buttonGroup = transform.Find("Button").gameObject;
        rect = GetComponent<RectTransform>();
        button = GetComponent<Button>();
        button.onClick.AddListener(ButtonShow);
        SetText();
        // Keeps the Prestige and Straight captions in step with language changes.
        Multilingual.RegisterMultilingual(SetText);
    }

    private void ButtonShow()
    {
        // Passes the row itself to the panel, which must have been set by Init first.
        panel.OnFriendInfoClick(this);
    }

    public void Init(PlayerInfo info, FirendsPanel panel)
    {
        this.panel = panel;
        playerInfo = info;
    }

    private void SetPlayerInfo()
    {
        // Fills the counts and online state from the data stored by Init.
        prestigeNum.text = playerInfo.prestigeNum.ToString();
        straightNum.text = playerInfo.straightNum.ToString();
        if (playerInfo.isOnLine)
        {
            playerState.text = Multilingual.GetLanguage("Player_OnLine");
        }
        else
        {
            playerState.text = Multilingual.GetLanguage("Player_OffLine");
        }
    }


    private void SetText()
    {
        // Sets only the static captions; the numbers beside them come from SetPlayerInfo.
        prestigeText.text = Multilingual.GetLanguage("Player_Prestige");
        straight.text = Multilingual.GetLanguage("Player_Straight");
    }
}
