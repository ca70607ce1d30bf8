/*
 * Shows the win ranking as a scroll list that reuses a fixed pool of maxshow RankItem rows instead
 * of creating one row per entry. Init wires the scroll listener and starts a coroutine that waits
 * for ShowRank.win. The coroutine then sizes the grid to the full list height, creates the rows
 * and fills in the player's own rank on the ToggleManager. While scrolling, checkrankposition
 * moves whichever row left one edge to the other edge and relabels it, and positionmode counts how
 * many ranks are above the pool. Showself and movetoself scroll frame by frame to the player's
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using System.Linq;
using Define;
public class RankPanel : MonoBehaviour
{

    Text tips;
    ToggleManager togglemanager;
    Image RankLevel;
    ScrollRect rankscroll;
    List<RankItem> ranklist;
    RankItem rankitem;
    RankItem movedone;
    GridLayoutGroup grid;
    RectTransform gridrect;
    /// <summary>
    /// gridy is one row pitch: cell height plus vertical spacing.
    /// </summary>
    float gridy;
    float topy;
    /// <summary>
    /// positionmode is the number of ranks scrolled past the top, so the top pooled row shows rank
    /// positionmode + 1.
    /// </summary>
    public int positionmode;
    int maxnumber;
    int max;

    int maxshow= 8;
    bool ifshowself;
    Vector2 startpos;

    void Awake () {
      Init();
	}
public void Init()
    {
        togglemanager = transform.parent.GetComponent<ToggleManager>();
        RankLevel = transform.Find("RankLevel").GetComponent<Image>();
        rankscroll = transform.Find("RankScroll").GetComponent<ScrollRect>();
        rankscroll.onValueChanged.AddListener(checkrankposition);
        ranklist =new List<RankItem>();
        tips = transform.Find("Text").GetComponent<Text>();
        tips.text = Multilingual.GetLanguage("Toggle_Ainot");
        grid = transform.Find("RankScroll/Viewport/Grid").GetComponent<GridLayoutGroup>();
        gridrect = grid.transform.GetComponent<RectTransform>();
        gridy = grid.cellSize.y + grid.spacing.y;
        StartCoroutine(LoadFriendList());
    }
    IEnumerator LoadFriendList()
    {
        // Polls once per frame until some other code assigns ShowRank.win.
        while (ShowRank.win == null)
        {
            yield return null;
        }
        maxnumber=ShowRank.win.Count;
        max = Mathf.Min(maxnumber,maxshow);
        setgrid();
        Setconcent();
    }

    public void Setconcent()
    {

        togglemanager = transform.parent.GetComponent<ToggleManager>();
        // Always creates maxshow rows even for a shorter list; RankItem hides the rows whose
        // position is past the end.
        for (int i = 0; i < maxshow; i++)
        {
            rankitem = Instantiate(Resources.Load<RankItem>("UIPanel/UIItem/RankItem"));
            ranklist.Add(rankitem);
            ranklist[i].setconcent((i) + 1);
            rankitem.transform.SetParent(grid.transform, false);
        }
        setplayercontent();
    }
    public void setplayercontent()
    { 
        togglemanager.playerrenown.text = CrossScene.AllInfo.Statistic.GetValue("Summary.Max.MaxWin") + "";
        // The player's entry must match both the first two characters of OnlyCode (against
        // TableHead) and the ID.
        string tabate = CrossScene.AllInfo.OnlyCode.Substring(0, 2);
        int uid = CrossScene.AllInfo.ID;
        bool ifinlist =false;
        if (ShowRank.win != null)
        {
            for (int i = 0; i < ShowRank.win.Count; i++)
            {
                if (ShowRank.win[i].TableHead == tabate && ShowRank.win[i].ID == uid)
                {
                    ifinlist = true;
                    // The rank is stored 1-based as text; Showself and movetoself parse it back
                    // later.
                    togglemanager.playerrank.text = (i + 1).ToString();
                    break;
                }
            }
        }
        if (!ifinlist)
        {
            togglemanager.playerrank.text = string.Empty;
        }
        // After half a second the GridLayoutGroup is disabled, so the anchoredPosition changes
        // made by recycling are not overwritten by the layout.
        Invoke("closegrid", 0.5f);
    }
    void closegrid()
    {
        grid.enabled = false;
    }
    void Update()
    {
        if (ifshowself) movetoself();
    }
    void setgrid()
    {
        // The height covers every entry, not just the pooled rows, so the scroll range matches the
        // whole list; 20 entries with gridy 90 give 1800.
        float height = gridy * maxnumber;
        gridrect.sizeDelta = new Vector2(0, height);
        gridrect.offsetMax = new Vector2(0, 0);

    }
    
    void checkrankposition(Vector2 vec)
    {
        
        // With maxshow or fewer entries every row is already present and nothing needs recycling.
        if (maxnumber > maxshow)
        {
            float currenty = gridrect.offsetMax.y;
            // Example with gridy 90 and positionmode 0: once currenty reaches 90, row 0 (rank 1)
            // moves down below the pool and becomes rank 9, and positionmode becomes 1. No rows
            // move up from the bottom once the last page is reached.
            if (currenty >= gridy * (positionmode + 1) && currenty<(maxnumber-maxshow)*gridy)
            {
                movedone = ranklist[positionmode % maxshow];
                changeitemup(movedone);
            }
            // The reverse case: with positionmode 1 and currenty back to 90 or less, row 0 moves
            // up by the pool height and shows rank 1 again.
            if (currenty <= positionmode * gridy && currenty > 0)
            {
                movedone = ranklist[(positionmode - 1) % maxshow];
                changeitemdown(movedone);
            }
            //重置位置
            if (currenty < 0)
            {
                // Scrolling above the top puts the pool back at ranks 1 to maxshow in order.
                for (int i = 0; i <maxshow; i++)
                {
                    ranklist[i].rect.anchoredPosition = new Vector2(430, -(45 + i * gridy));
                    ranklist[i].setconcent((i) + 1);
                        positionmode = 0;
                }
            }
            // At or past the bottom the pool is laid out for the last page directly. With 20
            // entries: need 12, wholenum 1, remainnum 4, so rows 0–3 show ranks 17–20, rows 4–7
            // show ranks 13–16, and positionmode becomes 12.
            if (currenty >=(maxnumber-maxshow)*gridy)
            {
                int need = maxnumber-maxshow;
                int wholenum = need / maxshow;
                int remainnum = need % maxshow;
                for (int i = 0; i < remainnum; i++)
                {
                    ranklist[i].rect.anchoredPosition = new Vector2(430, -(45 + (wholenum + 1) * gridy * maxshow + i * gridy));
                    ranklist[i].setconcent((wholenum + 1) * maxshow + 1 + i);
                }
                for (int i = remainnum; i < maxshow; i++)
                {
                    ranklist[i].rect.anchoredPosition = new Vector2(430, -(45 + wholenum * maxshow * gridy + i * gridy));
                    ranklist[i].setconcent((wholenum) * maxshow + 1 + i);
                }
                positionmode = need ;
            }
        }
        else return;
    }
    void changeitemup(RankItem item)
    {
     
        // Moves the row down by one full pool height and gives it the rank just below the pool.
        item.rect.anchoredPosition -= new Vector2(0, gridy * maxshow);
        item.setconcent(positionmode+1+maxshow);
        positionmode++;

    }
    void changeitemdown(RankItem item)
    {

        Debug.Log("changeitemdown");
        item.rect.anchoredPosition += new Vector2(0, gridy * maxshow);
        item.setconcent(positionmode );
        positionmode--;

    }
    /// <summary>
    /// Only starts when the player was found in the list. The rank is capped at 93, and ranks 1 and
    /// 2 start no scroll.
    /// </summary>
    public void Showself()
    {
        if (togglemanager.playerrank.text != string.Empty)
        {
            int uid = int.Parse(togglemanager.playerrank.text);
            SoundManager.instance.Play("btn-sure");
            startpos = new Vector2(0, gridrect.offsetMax.y);
            if (uid > 93) uid = 93;
            if (uid>=3&&uid<=93)
        {
            ifshowself = true;
        }
        }
        else return;
        
    }
    void movetoself() 
    {
        int uid = int.Parse(togglemanager.playerrank.text);
        // Works out the target positionmode as rank minus 2, capped by the last-page value. For
        // rank 10 with 20 entries that is min(8, 12) = 8, so uid stays 10.
        uid = Mathf.Min(Mathf.Min(uid, 93) - 2, Mathf.Max(maxnumber - maxshow, 0)) + 2;
        if (uid-2 != positionmode)
        {
            
            // Each frame the grid moves by one seventh of the remaining distance plus 7 units.
            // checkrankposition then recycles rows to match; it does not read the vector it is
            // given.
            gridrect.transform.localPosition += new Vector3(0, (gridy * (uid - 2 ) - gridrect.offsetMax.y) / 7+7, 0) ;
            checkrankposition(new Vector2(0,1- uid/maxnumber));
            
        }
        else if (uid - 2 == positionmode)
        {
            
                // Once positionmode matches the target, the grid snaps to the exact offset and the
                // per-frame move stops.
                gridrect.transform.localPosition += new Vector3(0, gridy * (uid - 2) - gridrect.offsetMax.y, 0);
            ifshowself = false;
           
        }
    }
}
