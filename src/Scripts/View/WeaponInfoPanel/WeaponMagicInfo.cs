/*
 * Shows a localized description of one weapon magic at a given level, hidden or revealed by
 * scaling between zero and one. setcontent joins the '|'-split description and replaces each
 * "param" piece with the next level value in colour. Start must run first so that the Text exists.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WeaponMagicInfo : MonoBehaviour {

    private Text infotext;
    private string[] wordlist;
    private string[] paramlist;

    void Start () {
        infotext = transform.Find("Text").GetComponent<Text>();
        transform.localScale = Vector3.zero;
    }
	
	void Update () {
	
	}

    public void setcontent(string name,int level)
    {
        wordlist = Multilingual.GetLanguage("Wp_Magic_detail_" + name).Split('|');             //文字
        paramlist = Multilingual.GetLanguage("Wp_Magic_number_" + name + "_lv" + level).Split('|');        //参数
        int a = 0;
        string str = string.Empty;
        List<int> cro = new List<int>();
        for(int i=0;i<wordlist.Length;i++)
        {
            // Parameters are used left to right, so the level string needs at least one piece for
            // each "param" piece.
            if(wordlist[i] == "param")
            {
                wordlist[i] = "<color=#66CCFF>" + paramlist[a] + "</color>";
                a++;
                cro.Add(i);
            }
            str += wordlist[i];
        }
        a = 0;
        Debug.Log(str);
        infotext.text = Multilingual.GetLanguage("Wp_Magic_" + name) +" "+ CrossScene.inttoroma(level) + ":\n" + str;
    }

    public void showinfo()
    {
        transform.localScale = Vector3.one;
    }
    public void hideinfo()
    {
        infotext.text = string.Empty;
        transform.localScale = Vector3.zero;
    }

}
