/*
 * One row of the renown ranking. setconcent takes a 1-based position and shows it with the name
 * and honor from ShowRank.fs. It also shows the rank icon for the level that RankFameManager
 * derives from that honor.
 */
using UnityEngine;
using UnityEngine.UI;
using Define;
public class RenownItem : MonoBehaviour {
    Text
        renown,
        playername,
        number;
    Image level;
    public RectTransform rect;
    void Awake()
    {
        init();
       
    }
    void init()
    {
        renown = transform.Find("Renown").GetComponent<Text>();
       
       playername   = transform.Find("Name").GetComponent<Text>();
       number  = transform.Find("Number").GetComponent<Text>();
        level = transform.Find("Level").GetComponent<Image>();
        rect = transform.GetComponent<RectTransform>();
    }
    public void setconcent(int uid)
    {
        renown.text = uid+"";
        // There is no range check, so uid must be between 1 and ShowRank.fs.Count.
        playername.text = ShowRank.fs[uid - 1].Name;
        number.text = ShowRank.fs[uid - 1].Honor.ToString();
        int levelnum = RankFameManager.Instance.GetRankLevelByFame(ShowRank.fs[uid - 1].Honor);
      // The icon index is level minus one, so level 1 uses the first sprite.
      level.sprite=  RankFameManager.Instance.RankIconSprites[levelnum - 1];
        
       
    }

}
