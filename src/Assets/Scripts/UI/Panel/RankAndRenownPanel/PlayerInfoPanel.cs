/*
 * Fills a player summary panel with localized captions and with stats read from
 * CrossScene.AllInfo. Awake resolves every child Text and Image by hierarchy path, writes the stat
 * values, writes the captions and shows the current rank. It also registers SetText with
 * Multilingual so the captions can be rewritten later. Init must run before Setconcent, SetText or
 * SetRankInfo, because they write through the fields it fills. Setconcent is public so the owning
 * panel can refresh the values whenever it is entered or resumed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Define;
public class PlayerInfoPanel : MonoBehaviour {

    /// <summary>
    /// Fields come in pairs: the capitalized one is the value Text on a child ("content", "Name" or
    /// "Level") and the underscore one is the caption Text on that child's parent. _statistics is a
    /// caption with no paired value.
    /// </summary>
    Text
        TeamName,
        _teamname, 
        RenownLevel,
        _renownlevel, 
        RankLevel ,
        _ranklevel ,
        Winnings ,
        _winnings ,
        Maxwinnings ,
        _maxwinning ,
        HeroNumber ,
        _heronumber ,
        RecentHero ,
        _recenthero ,
        ThreeKill ,
        _threekill ,
        MaxCombo ,
        _maxcombo ,
        WeaponLevel ,
        _weaponlevel,
        _statistics;
    Image renownimage;
  
    void Awake () {
        Init();
        Setconcent();
        SetText();
        // The rank view starts at RankFameManager's current rank; RankAndRenownPanel.SetHonorInfo
        // can later push a new rank through SetRankInfo.
        SetRankInfo(RankFameManager.Instance.CurrentRank);
        Multilingual.RegisterMultilingual(SetText);
    }
    void Init()
    {
        TeamName = transform.Find("Team/Name").GetComponent<Text>();
        RenownLevel = transform.Find("Renown/Level").GetComponent<Text>();
        RankLevel = transform.Find("Rank/Level").GetComponent<Text>();
        Winnings = transform.Find("Winnings/content").GetComponent<Text>();
        Maxwinnings = transform.Find("MaxWinning/content").GetComponent<Text>();
        HeroNumber = transform.Find("HeroNum/content").GetComponent<Text>();
        RecentHero = transform.Find("RecentHero/content").GetComponent<Text>();
        ThreeKill = transform.Find("ThreeKill/content").GetComponent<Text>();
        MaxCombo = transform.Find("MaxCombo/content").GetComponent<Text>();
        WeaponLevel = transform.Find("WeaponLevel/content").GetComponent<Text>();
        _teamname = transform.Find("Team").GetComponent<Text>();
        _renownlevel  = transform.Find("Renown").GetComponent<Text>();
        _ranklevel  = transform.Find("Rank").GetComponent<Text>();
        _winnings  = transform.Find("Winnings").GetComponent<Text>();
        _maxwinning  = transform.Find("MaxWinning").GetComponent<Text>();
        _heronumber  = transform.Find("HeroNum").GetComponent<Text>();
        _recenthero  = transform.Find("RecentHero").GetComponent<Text>();
        _threekill  = transform.Find("ThreeKill").GetComponent<Text>();
        _maxcombo  = transform.Find("MaxCombo").GetComponent<Text>();
        _weaponlevel  = transform.Find("WeaponLevel").GetComponent<Text>();
        _statistics = transform.Find("Statistics").GetComponent<Text>();
        renownimage = transform.Find("Renown/Image").GetComponent<Image>();
    }
    public void Setconcent()
    {
       
        TeamName.text =CrossScene.AllInfo.Name ;
        // Concatenating with "" turns whatever GetValue returns into display text.
        Winnings.text =CrossScene.AllInfo.Statistic. GetValue("Summary.Add.Win") + "";
        Maxwinnings.text = CrossScene.AllInfo.Statistic.GetValue("Summary.Max.MaxWin")+ "";
        ThreeKill.text = CrossScene.AllInfo.Statistic.GetValue("Summary.Add.TripleKill") + "";
        MaxCombo.text = CrossScene.AllInfo.Statistic.GetValue("Summary.Max.MaxMuiltiHit")+"";
        // A null linked list is treated as empty, so the most-used-hero search below finds nothing
        // and the fallback name is used.
        List<string> list = CrossScene.AllInfo.Linked.linekd;
        Dictionary<string, int> item = new Dictionary<string,int>();
        if (list == null)
            list = new List<string>();
        // Counts how often each name occurs; for ["A","B","B"] the map becomes A:1, B:2.
        for (int i = 0; i < list.Count; i++)
        {
            string str = list[i];
            if (item.ContainsKey(str))
            {
                item[str]++;
            }
            else
            {
                item.Add(str, 1);
            }
        }
        string mostStr=null;
        // Keeps the key with the highest count. Only a strictly greater count replaces the current
        // pick, so a tie keeps whichever key the dictionary enumerates first; in the example above
        // B wins with 2.
        foreach(KeyValuePair<string,int> pair in item)
        {
        if (mostStr == null)
                mostStr = pair.Key;
        else
            {
                if (item[mostStr] < pair.Value)
                    mostStr = pair.Key;
                    else
                        continue;
            }
        }
        // An empty list leaves mostStr null, and the text falls back to the RI_Revolver_Name
        // entry.
        if (!string.IsNullOrEmpty(mostStr))
        {
            RecentHero.text = Multilingual.GetLanguage("RI_" + mostStr + "_Name");
        }
        else
            RecentHero.text = Multilingual.GetLanguage("RI_Revolver_Name");
        // A throwaway Weapon is built only to turn the maximum weapon exp into a level, with Star
        // fixed at 3; only the x part of Level() is displayed.
        Define.Weapon wh = new Define.Weapon();

        wh.Exp=(int)CrossScene.AllInfo.Statistic. GetValue("Summary.Max.WeaponExp") ;
        wh.Star =3;
        WeaponLevel.text = wh.Level().x + "";
        Dictionary<string, RoleInfo> roleinfo = CrossScene.AllInfo. PlayerOwn.playerown;
        int count = 0;
        // The hero count is the number of owned roles whose isLock is false.
        foreach (KeyValuePair<string, RoleInfo> role in roleinfo)
        {
            RoleInfo role_item = role.Value;
            if (!role_item.isLock) count++;
        }
        HeroNumber.text = count + "";
    }

    public  void SetRankInfo(int currentRank)
    {
        // Ranks 1 to 10 produce the Rank_Text caption, a space and the number, for example "… 3".
        // Any other value leaves RenownLevel's text as it was.
        switch (currentRank)
        {
            case 1:
                RenownLevel.text =Multilingual.GetLanguage("Rank_Text")+" 1";
                break;
            case 2:
                RenownLevel.text = Multilingual.GetLanguage("Rank_Text")+" 2";
                break;
            case 3:
                RenownLevel.text =Multilingual.GetLanguage("Rank_Text")+" 3";
                break;
            case 4:
                RenownLevel.text =Multilingual.GetLanguage("Rank_Text")+" 4";
                break;
            case 5:
                RenownLevel.text =Multilingual.GetLanguage("Rank_Text")+" 5";
                break;
            case 6:
                RenownLevel.text =Multilingual.GetLanguage("Rank_Text")+" 6";
                break;
            case 7:
                RenownLevel.text =Multilingual.GetLanguage("Rank_Text")+" 7";
                break;
            case 8:
                RenownLevel.text =Multilingual.GetLanguage("Rank_Text")+" 8";
                break;
            case 9:
                RenownLevel.text =Multilingual.GetLanguage("Rank_Text")+" 9";
                break;
            case 10:
                RenownLevel.text =Multilingual.GetLanguage("Rank_Text")+" 10";
                break;
        }
        // The sprite index is rank minus one, so rank 1 uses element 0; currentRank must be at
        // least 1 and within RankIconSprites.
        renownimage.sprite = RankFameManager.Instance.RankIconSprites[currentRank - 1];
    }
    /// <summary>
    /// Rewrites only the caption texts, never the values, which is why it is the method re-run on a
    /// language change.
    /// </summary>
    void SetText() {
        _teamname.text = Multilingual.GetLanguage("Player_Name");
        _renownlevel.text = Multilingual.GetLanguage("Player_Renown"); 
        _ranklevel.text =  Multilingual.GetLanguage("Player_Rank");
        _winnings.text = Multilingual.GetLanguage("Player_Winnings");
        _maxwinning.text =Multilingual.GetLanguage("Player_Maxwinning");
        _heronumber.text = Multilingual.GetLanguage("Player_Heronumber");
        _recenthero.text = Multilingual.GetLanguage("Player_Recenthero");
        _threekill.text = Multilingual.GetLanguage("Player_Threekill");
        _maxcombo.text = Multilingual.GetLanguage("Player_Maxcombo");
        _weaponlevel.text =Multilingual.GetLanguage("Player_Weaponlevel");
        _statistics.text = Multilingual.GetLanguage("Player_Statistics"); 
    }
}
