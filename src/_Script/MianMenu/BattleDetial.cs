/*
 * Drives the detail panel of one saved battle. Start registers the panel in the static BD and
 * builds five hidden fight rows. UpdateData fills the rows from the Save.Battle held by
 * BattleTag's MoveBattle. DeleteBattle unlinks that tag from its neighbours, drops it from
 * BattleMove's lists and from the save, and destroys it.
 */
using Define;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleDetial : MonoBehaviour
{
    public static BattleDetial BD;
    public Text Nametext;
    public GameObject SingleFight;
    public List<GameObject> SFList;
    public Save.Battle Battle;

    public GameObject BattleTag;

    public float Dis = 120;

    // Use this for initialization
    private void Start()
    {
        BD = this;
        CreateSF();
    }

    private void FixedUpdate()
    {
    }

    public void CreateSF()
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject go = Instantiate(SingleFight, transform.Find("Image"));
            SFList.Add(go);

            go.gameObject.SetActive(false);
            go.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
            go.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
            // Rows are anchored to the top centre and stacked downward: with Dis 120, row 0 sits
            // at -136, row 1 at -256 and row 4 at -616.
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -136 - i * Dis);
        }
    }

    public void UpdateData()
    {
        Battle = BattleTag.GetComponent<MoveBattle>().battle;
        Nametext.text = Battle.Rename;

        // Rows beyond the battle's fight count are hidden; a battle with more than five fights
        // would index past the five rows.
        for (int i = Battle.FightList.Count; i < 5; i++)
        {
            SFList[i].SetActive(false);
        }
        for (int i = 0; i < Battle.FightList.Count; i++)
        {
            SFList[i].GetComponent<SingleFight>().SF = Battle.FightList[i];
            SFList[i].GetComponent<SingleFight>().UpdateSF();
            SFList[i].SetActive(true);
        }
    }

    public void InterfaceMoveIn()
    {
    }

    public void InterfaceMoveOut()
    {
    }

    public void DeleteBattle()
    {
        InterfaceMoveOut();
        //断连
        if (BattleTag.GetComponent<MoveBattle>().UpTarget != null && BattleTag.GetComponent<MoveBattle>().DownTarget != null)
        {
            // Joins the neighbours above and below directly, both their links and their position
            // targets; this runs only when the tag has neighbours on both sides.
            BattleTag.GetComponent<MoveBattle>().UpTarget.GetComponent<MoveBattle>().DownTarget = BattleTag.GetComponent<MoveBattle>().DownTarget;
            BattleTag.GetComponent<MoveBattle>().UpTarget.GetComponent<MoveBattle>().Dpos = BattleTag.GetComponent<MoveBattle>().DownTarget.GetComponent<RectTransform>();
            BattleTag.GetComponent<MoveBattle>().DownTarget.GetComponent<MoveBattle>().UpTarget = BattleTag.GetComponent<MoveBattle>().UpTarget;
            BattleTag.GetComponent<MoveBattle>().DownTarget.GetComponent<MoveBattle>().Upos = BattleTag.GetComponent<MoveBattle>().UpTarget.GetComponent<RectTransform>();
        }
        //能向上移动
        for (int i = BattleMove.BM.BattleTagList.IndexOf(BattleTag) + 1; i < BattleMove.BM.BattleTagList.Count; i++)
        {
            BattleMove.BM.BattleTagList[i].GetComponent<MoveBattle>().CanMoveUp = true;
        }
        //删除连表
        BattleMove.BM.BattleTagList.Remove(BattleTag);
        BattleMove.BM.BattleList.Remove(Battle);

        //删除存档
        Save.DeleteBattle(Battle.BID);
        Destroy(BattleTag);
    }
}
