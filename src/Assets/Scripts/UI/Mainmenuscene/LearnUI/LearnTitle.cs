/*
 * Builds the title row of the learn screen from localized entries of the form label|kindCount, one
 * entry per child button, keyed by the button's name. A title click is forwarded to LearnPanel
 * with the parsed kind count. Only one title is selected at a time: it is made non-interactable
 * and drawn white, while the others stay clickable and gray.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LearnTitle : MonoBehaviour
{
    private LearnPanel learnpanel;
    private static UnityEngine.Events.UnityAction ji;
    UnityEngine.UI.Button[] titlelist;
    List<int> numberlist;
    GameObject choosen;
    void Awake()
    {
        learnpanel = transform.parent.GetComponent<LearnPanel>();
        titlelist = transform.GetComponentsInChildren<UnityEngine.UI.Button>();
        Debug.Log(titlelist.Length);
        choosen = transform.Find("Scroll View/Chosen").gameObject;
        List<int> a = new List<int>();
        setcontent();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setcontent()
    {
        for (int i = 0; i < titlelist.Length; i++)
        {
            string[] texts = Multilingual.GetLanguage("Learn_Title_" + titlelist[i].name).Split(new char[] { '|' });
            titlelist[i].transform.GetComponentInChildren<UnityEngine.UI.Text>().text = texts[0];
            int j = i;
            // Clearing first stops repeated calls, such as from OnPanelEnter, from stacking
            // duplicate click handlers.
            titlelist[i].onClick.RemoveAllListeners();
            titlelist[i].onClick.AddListener(() =>
            {
                clicktitle(j, titlelist[j].name);
            });
            titlelist[i].onClick.AddListener(() =>
            {
                SoundManager.instance.Play("learnUI_pickTop");
            });
        }
        // Selects the first button by index, while passing the literal title Rank as the content
        // key.
        clicktitle(0, "Rank");
    }

    public void clicktitle(int num, string title)
    {  //这个num是为了有更多的扩展
        // The second field of the entry is the kind count, e.g. Label|3 passes 3; a missing field
        // or non-numeric text throws.
        learnpanel.cllilcktitle(title, int.Parse(Multilingual.GetLanguage("Learn_Title_" + titlelist[num].name).Split(new char[] { '|' })[1]));
        choosen.transform.parent = titlelist[num].transform;
        choosen.transform.localScale = new Vector3(1, 1, 1);
        choosen.transform.localPosition = new Vector3(0, 0, 0);
        for (int i = 0; i < titlelist.Length; i++)
        {
            titlelist[i].interactable = true;
            titlelist[i].transform.GetComponentInChildren<UnityEngine.UI.Text>().color = new Color32(200, 200, 200, 255);
        }
        titlelist[num].interactable = false;
        titlelist[num].transform.GetComponentInChildren<UnityEngine.UI.Text>().color = new Color32(255, 255, 255, 255);
    }
}
