/*
 * Shows the renown ranking as a scroll list built the same way as the win ranking. It waits for
 * ShowRank.fs, sizes the grid to every entry, and creates at most maxshow RenownItem rows. It
 * writes the player's honor and position into the ToggleManager, and recycles rows as the scroll
 * moves, with positionmode counting the ranks above the pool. Showself and movetoself animate the
 * scroll to the player's entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using System.Linq;
using Define;
public class RenownPanel : MonoBehaviour
{
    ToggleManager togglemanager;
    Image RenownLevel;
    ScrollRect renownscroll;
    List<RenownItem> renownlist;
    RenownItem renownitem;
    RenownItem movedone;
    GridLayoutGroup grid;
    RectTransform gridrect;
    float gridy;
    float topy;
    /// <summary>
    /// positionmode is the number of ranks scrolled past the top, so the top pooled row shows rank
    /// positionmode + 1.
    /// </summary>
    public int positionmode;
    int maxnumber;
    int max;
    int maxshow = 8;
    bool ifshowself;
    Vector2 startpos;

    void Awake()
    {
        Init();
    }
    void Update()
    {
        if (ifshowself)
        { movetoself(); }
        else return;
    }
    void Init()
    {
        RenownLevel = transform.Find("RenownLevel").GetComponent<Image>();
        renownscroll = transform.Find("RenownScroll").GetComponent<ScrollRect>();
        renownscroll.onValueChanged.AddListener(checkrenownposition);
        renownlist = new List<RenownItem>();
        grid = transform.Find("RenownScroll/Viewport/Grid").GetComponent<GridLayoutGroup>();
        gridrect = grid.transform.GetComponent<RectTransform>();
        gridy = grid.cellSize.y + grid.spacing.y;
        StartCoroutine(LoadFriendList());
    }
    IEnumerator LoadFriendList()
    {
        // Polls once per frame until ShowRank.fs is assigned.
        while (ShowRank.fs == null)
        {
            yield return null;
        }
        maxnumber = ShowRank.fs.Count;
        max = Mathf.Min(maxnumber, maxshow);
        setgrid();
        Setconcent();
    }

    void Setconcent()
    {
        togglemanager = transform.parent.GetComponent<ToggleManager>();
        
        // Creates only max = min(entry count, maxshow) rows, since RenownItem has no way to hide a
        // row beyond the list.
        for (int i = 0; i < max; i++)
        {
            renownitem = Instantiate(Resources.Load<RenownItem>("UIPanel/UIItem/RenownItem"));
            renownlist.Add(renownitem);
            renownlist[i].setconcent((i) + 1);
            renownitem.transform.SetParent(grid.transform, false);
        }
        setplayercontent();
    }
    public void setplayercontent()
    {
        // The player's entry matches only when both TableHead equals the first two characters of
        // OnlyCode and the ID is equal.
        string tabate = CrossScene.AllInfo.OnlyCode.Substring(0, 2);
        int uid = CrossScene.AllInfo.ID;
        bool ifinlist = false;
        togglemanager.playerrenown.text = CrossScene.AllInfo.Honor.ToString();
        for (int i = 0; i < ShowRank.fs.Count; i++)
        {
            if (ShowRank.fs[i].TableHead == tabate && ShowRank.fs[i].ID == uid)
            {
                ifinlist = true;
                togglemanager.playerrank.text = (i + 1).ToString();
                break;
            }
        }
        if (!ifinlist)
        {
            togglemanager.playerrank.text = string.Empty;
        }
       
        // Disabling the GridLayoutGroup half a second later keeps it from undoing the manual row
        // moves made while scrolling.
        Invoke("closegrid", 0.5f);
    }
    void closegrid()
    {
        grid.enabled = false;
    }
    void setgrid()
    {
        // Sizes the grid for all entries so the scroll range covers the whole list even though
        // only the pooled rows exist.
        float height = gridy * maxnumber;
        gridrect.sizeDelta = new Vector2(0, height);
        gridrect.offsetMax = new Vector2(0, 0);

    }
    /// <summary>
    /// 交换并移动rect
    /// </summary>
    void checkrenownposition(Vector2 vec)
    {
        // Recycling only applies when there are more entries than pooled rows; otherwise max
        // equals the entry count and every row is present.
        if (maxnumber > maxshow)
        {
            float currenty = gridrect.offsetMax.y;
            // Once the scroll passes the next row boundary, the pooled row now above the view
            // moves below it; the upper limit stops this on the last page.
            if (currenty >= gridy * (positionmode + 1) && currenty < (maxnumber - maxshow) * gridy)
            {
                movedone = renownlist[positionmode % maxshow];
                changeitemup(movedone);
            }
            // Scrolling back past the current boundary moves the row that went below the pool back
            // up to the top.
            if (currenty <= positionmode * gridy && currenty > 0)
            {
                movedone = renownlist[(positionmode - 1) % maxshow];
                changeitemdown(movedone);
            }
            //重置位置
            if (currenty < 0)
            {
                // Scrolling above the top restores the pool to ranks 1 to maxshow.
                for (int i = 0; i < maxshow; i++)
                {
                    renownlist[i].rect.anchoredPosition = new Vector2(430, -(45 + i * gridy));
                    renownlist[i].setconcent((i) + 1);
                    positionmode = 0;
                }
            }
            // With 13 entries, need is 5, wholenum 0 and remainnum 5, so rows 0–4 show ranks 9–13,
            // rows 5–7 show ranks 6–8, and positionmode becomes 5.
            if (currenty >= (maxnumber - maxshow) * gridy)
            {
                int need = maxnumber - maxshow;
                int wholenum = need / maxshow;
                int remainnum = need % maxshow;
                for (int i = 0; i < remainnum; i++)
                {
                    renownlist[i].rect.anchoredPosition = new Vector2(430, -(45 + (wholenum + 1) * gridy * maxshow + i * gridy));
                    renownlist[i].setconcent((wholenum + 1) * maxshow + 1 + i);
                }
                for (int i = remainnum; i < maxshow; i++)
                {
                    renownlist[i].rect.anchoredPosition = new Vector2(430, -(45 + wholenum * maxshow * gridy + i * gridy));
                    renownlist[i].setconcent((wholenum) * maxshow + 1 + i);
                }
                positionmode = need;
            }
        }
        else return;
    }
    void changeitemup(RenownItem item)
    {

        // The row moves down by a full pool height and takes the first rank below the pool,
        // positionmode + 1 + maxshow.
        item.rect.anchoredPosition -= new Vector2(0, gridy * maxshow);
        item.setconcent(positionmode + 1 + maxshow);
        positionmode++;

    }
    void changeitemdown(RenownItem item)
    {

        Debug.Log("changeitemdown");
        item.rect.anchoredPosition += new Vector2(0, gridy * maxshow);
        // The returning row takes rank positionmode, the rank just above the current top row.
        item.setconcent(positionmode);
        positionmode--;

    }
    public void Showself()
    {
        // Does nothing unless the player's position was found; the rank is capped at 93 and ranks
        // below 3 start no scroll.
        if (togglemanager.playerrank.text != string.Empty)
        {
            int uid = int.Parse(togglemanager.playerrank.text);
            SoundManager.instance.Play("btn-sure");
            startpos = new Vector2(0, gridrect.offsetMax.y);
            if (uid > 93) uid = 93;
            if (uid >= 3 && uid <= 93)
            {
                ifshowself = true;
            }
        }
        else return;

    }
    void movetoself()
    {
        int uid = int.Parse(togglemanager.playerrank.text);
        // Target positionmode is rank minus 2, limited to the last-page value; rank 40 with 30
        // entries gives min(38, 22) + 2 = 24.
        uid = Mathf.Min(Mathf.Min(uid, 93) - 2, Mathf.Max(maxnumber - maxshow, 0)) + 2;
        if (uid - 2 != positionmode)
        {

            // Eases the grid toward the target by one seventh of the gap plus 7 units per frame,
            // letting the recycling check relabel rows as it passes them.
            gridrect.transform.localPosition += new Vector3(0, (gridy * (uid - 2) - gridrect.offsetMax.y) / 7 + 7, 0);
            checkrenownposition(new Vector2(0, 1 - uid / maxnumber));
        }
        else if (uid - 2 == positionmode)
        {

            // On reaching the target the grid snaps exactly and the animation flag is cleared.
            gridrect.transform.localPosition += new Vector3(0, gridy * (uid - 2) - gridrect.offsetMax.y, 0);
            ifshowself = false;

        }

       
    }
}
