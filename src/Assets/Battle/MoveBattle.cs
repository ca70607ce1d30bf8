/*
 * Positions one battle tag within the scrolling list and fills its labels from its saved battle.
 * Each fixed step it caches neighbour and container transforms, finishes any upward slide, then
 * either wraps to the other end in ring mode or, in open mode, asks BattleMove to append the next
 * tag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MoveBattle : MonoBehaviour
{
    public GameObject UpTarget;
    public GameObject DownTarget;
    public RectTransform Pos;
    public RectTransform Upos;
    public RectTransform Dpos;
    public RectTransform Gpos;
    public Save.Battle battle;
    public Text BattleName;
    public Text LeftName;
    public Text RightName;
    public Text Ctime;
    public bool CanMoveUp = false;
    public float Dis = 120;

    // Start is called before the first frame update
    void Start()
    {
        Ctime.text = "创建于 " + battle.CTime.ToString("yyyy/MM/dd HH:mm:ss");
        BattleName.text = battle.Rename;
        LeftName.text = battle.Left.Name;
        RightName.text = battle.Right.Name;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        SetPos();
        MoveUp();
        // The first tag having an UpTarget means the list was linked as a ring.
        if (BattleMove.BM.BattleTagList[0].GetComponent<MoveBattle>().UpTarget != null)
        {
            Loop();
        }
        else
        {
            NoLoop();
        }
    }
    public void Loop()
    {
        // Pos plus the container offset is the on-screen height; past 600 the tag moves Dis below
        // its UpTarget, which in a ring is the bottom tag.
        if (Pos.localPosition.y + Gpos.localPosition.y >= 600)
        {
            Pos.localPosition = new Vector3(0, Upos.localPosition.y - Dis, -4);
        }
        if (Pos.localPosition.y + Gpos.localPosition.y <= -620)
        {
            Pos.localPosition = new Vector3(0, Dpos.localPosition.y + Dis, -4);
        }
    }
    public void NoLoop()
    {
        // DownTarget == false uses Unity's object-to-bool test, so the last tag requests the next
        // once it rises to -860 on screen.
        if (Pos.localPosition.y + Gpos.localPosition.y >= -860 && DownTarget == false)
        {
            BattleMove.BM.AddBattleTag();
        }
    }
    public void SetPos()
    {
        if (UpTarget != null)
        {
            // Upos is cached once and the tag placed below it only then; a later UpTarget change
            // is not picked up.
            if (Upos == null)
            {
                Upos = UpTarget.GetComponent<RectTransform>();
                Pos.localPosition = new Vector3(0, Upos.localPosition.y - Dis, -4);
            }
        }
        else
        {
            Pos.localPosition = new Vector3(0, 480, -4);
        }
        if (DownTarget != null)
        {

            if (Dpos == null)
            {
                Dpos = DownTarget.GetComponent<RectTransform>();
            }
        }
        if (Gpos == null)
        {
            Gpos = BattleMove.BM.GetComponent<RectTransform>();
        }
    }
    public void BattleSelected()
    {
        BattleDetial.BD.BattleTag = transform.gameObject;
        BattleDetial.BD.InterfaceMoveIn();
    }

    public void MoveUp()
    {
        if (CanMoveUp)
        {
            Pos.anchoredPosition += new Vector2(0, 3);
        }
        // With Dis 120 and Upos at 200 the slot is 80, so a tag at 78 snaps to 80 and stops.
        if (Upos != null && System.Math.Abs(Pos.anchoredPosition.y + Dis - Upos.anchoredPosition.y) < 3)
        {
            Pos.anchoredPosition = new Vector2(0, Upos.anchoredPosition.y - Dis);
            CanMoveUp = false;
        }
    }
}
