/*
 * Lays out and scrolls a vertical list of saved-battle tags inside this RectTransform.
 * CreateBattleTag instantiates the tags, ConnectBat_Loop or ConnectBat_NoLoop chains their
 * UpTarget and DownTarget, and each MoveBattle then positions itself from those neighbours. Update
 * drags the container with the mouse, FixedUpdate pulls it back within limits, and BM, set in
 * Start, is how tags and other scripts reach it.
 */
using System.Collections.Generic;
using UnityEngine.UI;

using UnityEngine;

public class BattleMove : MonoBehaviour
{
    public static BattleMove BM;
    public GameObject Battle;
    public float Speed;
    public List<Save.Battle> BattleList;
    public List<GameObject> BattleTagList;
    public float MoveDownLimit;
    public float MoveUpLimit;
    public float Dis = 120;
    public Vector3 lastPos;
    // Start is called before the first frame update
    void Start()
    {
        BM = this;
    }
    /// <summary>
    /// Links the tags into a ring: with three tags, tag 0 gets tag 2 above and tag 1 below, and tag
    /// 2 gets tag 0 below.
    /// </summary>
    public void ConnectBat_Loop()
    {
        for (int i=0;i<BattleTagList.Count;i++)
        {
            BattleTagList[i].GetComponent<MoveBattle>().UpTarget = BattleTagList[i == 0 ? BattleTagList.Count - 1 : i - 1];
            BattleTagList[i].GetComponent<MoveBattle>().DownTarget = BattleTagList[i == BattleTagList.Count - 1 ? 0 : i + 1];
        }
    }
    /// <summary>
    /// Links an open chain; the first tag's null UpTarget is what MoveBattle reads to choose
    /// non-looping mode.
    /// </summary>
    public void ConnectBat_NoLoop()
    {
        for (int i = 0; i < BattleTagList.Count; i++)
        {
            BattleTagList[i].GetComponent<MoveBattle>().UpTarget = i == 0 ? null : BattleTagList[i - 1];
            BattleTagList[i].GetComponent<MoveBattle>().DownTarget = i == BattleTagList.Count - 1 ? null : BattleTagList[i + 1];
        }
    }
    // Update is called once per frame
    void FixedUpdate()
    {
        ResetPos();
    }
    private void Update()
    {
        Touch();
    }
    /// <summary>
    /// Replaces any previous tags, each starting at the top slot. Up to ten battles get a tag each;
    /// a longer list gets only the first, and AddBattleTag supplies the rest. Neighbours are not
    /// linked here.
    /// </summary>
    public void CreateBattleTag(List<Save.Battle> List)
    {
        foreach (var Bt in BattleTagList)
        {
            Destroy(Bt);
        }
        BattleTagList.Clear();
        if (List.Count <= 10)
        {
            for (int i = 0; i < List.Count; i++)
            {
                var Bt = Instantiate(Battle, transform);
                BattleTagList.Add(Bt);
                Bt.GetComponent<RectTransform>().localPosition = new Vector3(0, 480, -4);
                Bt.GetComponent<MoveBattle>().battle = List[i];
                Bt.GetComponent<MoveBattle>().Dis = Dis;
            }
        }
        else
        {
            for (int i = 0; i < 1; i++)
            {
                var Bt = Instantiate(Battle, transform);
                BattleTagList.Add(Bt);
                Bt.GetComponent<RectTransform>().localPosition = new Vector3(0, 480, -4);
                Bt.GetComponent<MoveBattle>().battle = List[i];
                Bt.GetComponent<MoveBattle>().Dis = Dis;
            }
        }
    }

    /// <summary>
    /// Appends the next unshown battle below the current last tag, so at least one tag must already
    /// exist. With one tag, Count is 2 after Add, so the new tag shows BattleList[1].
    /// </summary>
    public void AddBattleTag()
    {
        if (BattleTagList.Count < BattleList.Count)
        {
            var Bt = Instantiate(Battle, transform);
            Bt.GetComponent<MoveBattle>().UpTarget = BattleTagList[BattleTagList.Count - 1];
            BattleTagList[BattleTagList.Count - 1].GetComponent<MoveBattle>().DownTarget = Bt;
            BattleTagList.Add(Bt);
            Bt.GetComponent<MoveBattle>().battle = BattleList[BattleTagList.Count - 1];
            Bt.GetComponent<MoveBattle>().Dis = Dis;
        }
    }
    public void Touch()
    {
        if (Input.GetMouseButtonDown(0))
        {
            lastPos = Input.mousePosition;
        }
        if (Input.GetMouseButton(0))
        {
            if (GetComponent<RectTransform>().localPosition.y < MoveDownLimit)
            {
                // Past the lower limit the drag is scaled by 1 - overshoot/100, floored at 0: 40
                // units past gives 0.6 of the mouse movement, 100 or more stops it.
                transform.position += new Vector3(0, (Input.mousePosition - lastPos).y * (1 - (MoveDownLimit - GetComponent<RectTransform>().localPosition.y) / 100 > 0 ? 1 - (MoveDownLimit - GetComponent<RectTransform>().localPosition.y) / 100 : 0), 0);
            }
            // The upper limit grows with the tag count and is damped the same way: with Dis 120
            // and ten tags it is 1200 - 1050 = 150.
            if (GetComponent<RectTransform>().localPosition.y > Dis * BattleTagList.Count - 1050)
            {
                transform.position += new Vector3(0, (Input.mousePosition - lastPos).y * (1 - (GetComponent<RectTransform>().localPosition.y - (Dis * BattleTagList.Count - 1050)) / 100 > 0 ? 1 - (GetComponent<RectTransform>().localPosition.y - (Dis * BattleTagList.Count - 1050)) / 100 : 0), 0);
            }
            if (GetComponent<RectTransform>().localPosition.y <= Dis * BattleTagList.Count - 1050)
            {
                if (GetComponent<RectTransform>().localPosition.y >= MoveDownLimit)
                {
                    transform.position += new Vector3(0, (Input.mousePosition - lastPos).y, 0);
                }

            }
            // Resetting here makes each step a per-frame delta, not a distance from the press.
            lastPos = Input.mousePosition;
        }
    }
    /// <summary>
    /// Moves the container 3 units per fixed step back toward whichever limit it has passed.
    /// </summary>
    public void ResetPos()
    {
        if (GetComponent<RectTransform>().localPosition.y < MoveDownLimit)
        {
            GetComponent<RectTransform>().localPosition += new Vector3(0, 3, 0);
        }
        if (GetComponent<RectTransform>().localPosition.y > Dis * BattleTagList.Count - 1050)
        {
            GetComponent<RectTransform>().localPosition -= new Vector3(0, 3, 0);
        }
    }
}
