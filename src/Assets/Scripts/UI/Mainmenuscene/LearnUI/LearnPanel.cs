/*
 * Hosts the learn screen. LearnTitle and LearnKind report clicks here, and the panel keeps the
 * chosen title and kind index and shows the localized body text for that pair. The guide button
 * loads the tutorial scene and the back button pops this panel. Entering the panel moves it on
 * screen and exiting moves it far off screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LearnPanel : PanelBase
{
    private LearnTitle Title;
    private LearnKind Kind;
    private GameObject Content;
    private Text content;
    public string choosenone;
    public int kindnumber;
    private Button back;
    private Button guide;
    void Awake()
    {

        guide = transform.Find("Guide").GetComponent<Button>();
        guide.onClick.AddListener(Onguide);
        guide.transform.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Btn_Tutorials");

        back = transform.Find("Back").GetComponent<Button>();
        back.transform.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Btn_Back");
        back.onClick.AddListener(Onback);

        content = transform.Find("Content/Text").GetComponent<Text>();
        Title = transform.Find("Title").GetComponent<LearnTitle>();
        Kind = transform.Find("Kind").GetComponent<LearnKind>();
        choosenone = string.Empty;
        kindnumber = 0;

    }

    void Onguide()
    {
        SoundManager.instance.Play("btn-sure");
        SceneManager.LoadScene("NoviceGuide");
        
    }

    void Onback()
    {
        SoundManager.instance.Play("btn-change");
        BoothManager.Instance.PanelPop();
    }
    public void cllilcktitle(string title,int number)
    {
        choosenone = title;
        // Picking a title always resets to its first kind, in step with LearnKind.setcontent
        // highlighting kind 0.
        kindnumber = 0;

        Kind.setcontent(number);
        setcontent(choosenone, kindnumber.ToString());
    }

    public void clickkind(int number)
    {
        kindnumber = number;
        setcontent(choosenone, kindnumber.ToString());
    }

    private void setcontent(string title,string kind)
    {
         choosenone = title;
        // The key is built as Learn_<title>_<kind>_Content, e.g. title Rank and kind 2 give
        // Learn_Rank_2_Content.
        content.text = Multilingual.GetLanguage("Learn_" + title + "_" + kind + "_Content");
    }

    public override void OnStart()
    {
    }

    public override void OnPanelEnter()
    {
        // Re-selects the first title each time the panel opens.
        Title.setcontent();
        transform.localPosition = Vector3.zero;
    }

    public override void OnPanelPause()
    {
    }

    public override void OnPanelResume()
    {
    }

    public override void OnPanelExit()
    {
        // Hidden by moving it 4000 units up rather than deactivating it; OnPanelEnter moves it
        // back to the origin.
        transform.localPosition = new Vector3(0, 4000, 0);
    }
}
