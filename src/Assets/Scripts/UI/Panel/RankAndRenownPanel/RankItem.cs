/*
 * One row of the win ranking. setconcent takes a 1-based position, writes it as the rank, and
 * fills the name and win count from ShowRank.win. A position past the end of that list hides the
 * row by scaling it to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Define;
public class RankItem : MonoBehaviour {

    Text 
        rank,
        playername,
        number,
        _Maxwin;
    /// <summary>
    /// rect is public so RankPanel can move this row when it recycles it during scrolling.
    /// </summary>
    public RectTransform rect;
    void Awake () {
        init();
     
	}
    void init()
    {
        rank = transform.Find("Rank").GetComponent<Text>();
        rect = transform.GetComponent<RectTransform>();
        playername = transform.Find("Name").GetComponent<Text>();
        number = transform.Find("Number").GetComponent<Text>();
        _Maxwin = transform.Find("MaxWin").GetComponent<Text>();
        // The "Toggle_Maxwin" caption is set once here and is not refreshed on a language change.
        _Maxwin.text=Multilingual.GetLanguage("Toggle_Maxwin");
    }
    public void setconcent(int uid)
    {
        rank.text = uid + "";
        // Suppose ShowRank.win holds 5 entries. setconcent(7) still writes "7" into the rank text,
        // but it clears the name and number and scales the row to zero, while setconcent(5) reads
        // index 4.
        if (uid > ShowRank.win.Count)
        {
            playername.text = string.Empty;
            number.text = string.Empty;
            transform.localScale = Vector3.zero;
        }
        else
        {
            transform.localScale = Vector3.one;
            playername.text = ShowRank.win[uid - 1].Name;
            Debug.LogError(ShowRank.win[uid - 1].Win);
            number.text = ShowRank.win[uid-1].Win+"";
        }
    }
   
   

}
