/*
 * Wraps the rank and renown screen in the PanelBase lifecycle. OnStart and OnPanelEnter both look
 * up the ToggleManager and PlayerInfoPanel children, so either can run first. Entering and
 * resuming refresh both children before or after showing the object, while pausing and exiting
 * only hide it. SetHonorInfo pushes RankFameManager's current rank to both children.
 */
using UnityEngine;
using UnityEngine.UI;
public class RankAndRenownPanel : PanelBase
{
    PlayerInfoPanel playerInfoPanel;
    ToggleManager toggle;

    public override void OnPanelEnter()
    {
        toggle = transform.Find("Toggle").GetComponent<ToggleManager>();
        playerInfoPanel = this.transform.Find("PlayerPanel").GetComponent<PlayerInfoPanel>();
        toggle.Setconcent();
        playerInfoPanel.Setconcent();
        gameObject.SetActive(true);
    }

    public override void OnPanelExit()
    {
        // Exiting clears the shared renown list ShowRank.fs, which RenownPanel and RenownItem
        // read.
        ShowRank.fs = null;
        gameObject.SetActive(false);
    }

    public override void OnPanelPause()
    {
        gameObject.SetActive(false);
    }

    public override void OnPanelResume()
    {
        gameObject.SetActive(true);
        toggle.Setconcent();
        playerInfoPanel.Setconcent();
    }

    public override void OnStart()
    {
        toggle = transform.Find("Toggle").GetComponent<ToggleManager>();
        playerInfoPanel = this.transform.Find("PlayerPanel").GetComponent<PlayerInfoPanel>();
    }
    public void SetHonorInfo() 
    {
        int level = RankFameManager.Instance.CurrentRank;
        playerInfoPanel.SetRankInfo(level);
        toggle.SetRankInfo(level);
    }
}
