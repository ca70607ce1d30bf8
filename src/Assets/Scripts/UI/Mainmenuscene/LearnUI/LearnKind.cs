/*
 * Drives the kind column of the learn screen: a fixed set of child buttons, of which only the
 * first number are shown for the current title. One button is highlighted, and a shared marker
 * object is parented under it. The owning LearnPanel calls setcontent when a title is picked. A
 * click on a kind button asks the panel to show that kind's text, moves the marker and recolors
 * the labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class LearnKind : MonoBehaviour
{
    private LearnPanel learnpanel;
    UnityEngine.UI.Button[] kindlist;
    /// <summary>
    /// Selection marker, reparented under whichever kind button is current so that it takes that
    /// button's position.
    /// </summary>
    private GameObject choosen;

    public int choosenone;

    void Awake()
    {
        learnpanel = transform.parent.GetComponent<LearnPanel>();

        kindlist = transform.GetComponentsInChildren<UnityEngine.UI.Button>();
        if (choosen == null)
        {
            choosen = transform.Find("Scroll View/Choosen").gameObject;
        }
        for (int i = 0; i < kindlist.Length; i++)
        {
            // Copy of the loop index so each listener captures its own button number rather than
            // the final value of i.
            int j = i;
            kindlist[i].onClick.AddListener(() =>
            {
                clickkind(j);
            });
        }
    }

    void Update()
    {
        
    }

    public void setcontent(int number)
    {
        if (number < 0)
        {
            Debug.LogError("参数错误，请查看多语言表格，kinds数量是否太大，或者新建kind按钮");
        }
        else
        {
            // Content height grows by 160 per shown kind, e.g. 3 kinds give 480.
            transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, 160 * number);
            // These lazy lookups let setcontent work even when it is called before this
            // component's Awake has run.
            if (kindlist == null)
            {
                kindlist = transform.GetComponentsInChildren<UnityEngine.UI.Button>();
            }
            if (learnpanel == null)
            {
                learnpanel = transform.parent.GetComponent<LearnPanel>();
            }
            if (choosen == null)
            {
                choosen = transform.Find("Scroll View/Choosen").gameObject;
            }
            // number must not exceed kindlist.Length; labels come from keys of the form
            // Learn_<title>_<i>.
            for (int i = 0; i < number; i++)
            {
                kindlist[i].transform.localScale = Vector3.one;
                string a = Multilingual.GetLanguage("Learn_" + learnpanel.choosenone + "_" + i.ToString());            
                kindlist[i].transform.GetComponentInChildren<Text>().text = a;
                int j = i;
            }
            // Surplus buttons are hidden by zero scale rather than deactivated, so the array keeps
            // its full length.
            for (int i = number; i < kindlist.Length; i++)
            {
                kindlist[i].transform.localScale = Vector3.zero;
            }
        }
        for (int i = 0; i < kindlist.Length; i++)
        {
            kindlist[i].GetComponentInChildren<UnityEngine.UI.Text>().color = new Color32(200, 200, 200, 255);
        }
        // The first kind is always highlighted after new content, matching LearnPanel resetting
        // kindnumber to 0.
        kindlist[0].transform.GetComponentInChildren<UnityEngine.UI.Text>().color = new Color32(255, 255, 255, 255);
        choosen.transform.parent = kindlist[0].transform;
        choosen.transform.localScale = new Vector3(1, 1, 1);
        choosen.transform.localPosition = new Vector3(0, 0, 0);
   }

    void clickkind(int num)
    {
        SoundManager.instance.Play("learnUI_pickLeft");
        learnpanel.clickkind(num);
        choosen.transform.parent = kindlist[num].transform;
        choosen.transform.localScale = new Vector3(1, 1, 1);
        choosen.transform.localPosition = new Vector3(0, 0, 0);
        for (int i = 0; i < kindlist.Length; i++)
        {
            kindlist[i].transform.GetComponentInChildren<UnityEngine.UI.Text>().color = new Color32(200, 200, 200, 255);
        }
        kindlist[num].transform.GetComponentInChildren<UnityEngine.UI.Text>().color = new Color32(255, 255, 255, 255);
    }
}
