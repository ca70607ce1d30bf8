/*
 * Talent page for a hero. Three tier buttons (3, 9 and 15) each reveal an up choice and a down
 * choice, whose labels come from small TalentContent components. Each tier keeps a state: 0 means
 * the choices are hidden, 1 means both choices are shown around the tier button, and 2 means one
 * choice is picked and moved into the tier button's slot while the tier button hides. showtalent
 * switches between 0 and 1, changetalent switches between 1 and 2, and OnDisable resets tiers that
 * have no pick. Awake initialises the choices and records positions before Start hides them.
 */
using UnityEngine;
using UnityEngine.UI;
using Define;
/// <summary>
/// Label for the tier-3 up choice; unlike the others it fills its text during init, and its set
/// step leaves the text unchanged.
/// </summary>
public class TalentContent3up : TalentContentBase
{
    Text content;
    Text number;
    public override void talentcontentinit()
    {

        content = transform.Find("Text1").GetComponent<Text>();
        number = transform.Find("Text2").GetComponent<Text>();
        content.text = "弹夹下限";
        number.text = "+2";
    }
    public override void talentcontentset(){}

}

/// <summary>
/// This class and the ones after it share one shape: init finds the Text1 and Text2 children, and
/// set writes a fixed label and bonus when TalentInfo.changehero calls it.
/// </summary>
public class TalentContent3down : TalentContentBase
{
    Text content;
    Text number;
    public override void talentcontentinit()
    {

        content = transform.Find("Text1").GetComponent<Text>();
        number = transform.Find("Text2").GetComponent<Text>();

    }
    public override void talentcontentset()
    {

        content.text = "伤害";
        number.text = "+2";
    }

}

public class TalentContent9up : TalentContentBase
{
    Text content;
    Text number;
    public override void talentcontentinit()
    {

        content = transform.Find("Text1").GetComponent<Text>();
        number = transform.Find("Text2").GetComponent<Text>();


    }
    public override void talentcontentset()
    {
        content.text = "子弹速度";
        number.text = "+2";
    }

}
public class TalentContent9down : TalentContentBase
{
    Text content;
    Text number;
    public override void talentcontentinit()
    {

        content = transform.Find("Text1").GetComponent<Text>();
        number = transform.Find("Text2").GetComponent<Text>();


    }
    public override void talentcontentset()
    {
        content.text = "瞄准线";
        number.text = "+5";
    }

}

public class TalentContent15up : TalentContentBase
{
    Text content;
    Text number;
    public override void talentcontentinit()
    {

        content = transform.Find("Text1").GetComponent<Text>();
        number = transform.Find("Text2").GetComponent<Text>();
    }
    public override void talentcontentset()
    {
        content.text = "伤害";
        number.text = "+2";
    }

}

public class TalentContent15down : TalentContentBase
{
    Text content;
    Text number;
    public override void talentcontentinit()
    {

        content = transform.Find("Text1").GetComponent<Text>();
        number = transform.Find("Text2").GetComponent<Text>();
    }
    public override void talentcontentset()
    {
        content.text = "伤害";
        number.text = "+2";
    }

}
public class TalentInfo : HeroInfoPanelBase
{
    Button talent3;
    Button talent9;
    Button talent15;
    Button talentup3;
    Button talentdown3;
    Button talentup9;
    Button talentdown9;
    Button talentup15;
    Button talentdown15;
    /// <summary>
    /// The vertical gap from a tier button to each of its choices is y plus 17.5.
    /// </summary>
    float y;//记录按钮的高度
    /// <summary>
    /// State of each tier: 0 means hidden, 1 means both choices are shown, 2 means one choice is
    /// picked; every tier starts at 0.
    /// </summary>
    int set3;
    int set9;
    int set15;
    /// <summary>
    /// Positions of the tier buttons as set in Awake; a picked choice is moved onto its tier's
    /// position.
    /// </summary>
    Vector2 vec3;
    Vector2 vec9;
    Vector2 vec15;
    /// <summary>
    /// Replace and Show do nothing for this panel.
    /// </summary>
    public override void Replace(string args, bool isEnable) {
        
    }
    public override void Show() {
    }

    private void Awake()
    {
        //找到所有的Button
        talent3 = transform.Find("Tanlent3").GetComponent<Button>();
        talent9 = transform.Find("Tanlent9").GetComponent<Button>();
        talent15 = transform.Find("Tanlent15").GetComponent<Button>();
        talentup3 = transform.Find("Tanlent3_1").GetComponent<Button>();
        // Each choice object must carry the matching TalentContent component next to its Button.
        talentup3.GetComponent<TalentContent3up>().talentcontentinit();//初始化talent脚本
        talentdown3 = transform.Find("Tanlent3_2").GetComponent<Button>();
        talentdown3.GetComponent<TalentContent3down>().talentcontentinit();
        talentup9 = transform.Find("Tanlent9_1").GetComponent<Button>();
        talentup9.GetComponent<TalentContent9up>().talentcontentinit();
        talentdown9 = transform.Find("Tanlent9_2").GetComponent<Button>();
        talentdown9.GetComponent<TalentContent9down>().talentcontentinit();
        talentup15 = transform.Find("Tanlent15_1").GetComponent<Button>();
        talentup15.GetComponent<TalentContent15up>().talentcontentinit();
        talentdown15 = transform.Find("Tanlent15_2").GetComponent<Button>();
        talentdown15.GetComponent<TalentContent15down>().talentcontentinit();
        // Positions are read in Awake, before Start hides anything, so they reflect the layout as
        // built.
        vec3 = talent3.GetComponent<RectTransform>().anchoredPosition;
        vec9 = talent9.GetComponent<RectTransform>().anchoredPosition;
        vec15 = talent15.GetComponent<RectTransform>().anchoredPosition;
        // The height of the tier-3 button is used for the offsets of all three tiers.
        y = talent3.GetComponent<RectTransform>().sizeDelta.y;

    }
    void Start()
    {
        // Choices start hidden, which matches state 0.
        talentup3.gameObject.SetActive(false);
        talentdown3.gameObject.SetActive(false);
        talentup9.gameObject.SetActive(false);
        talentdown9.gameObject.SetActive(false);
        talentup15.gameObject.SetActive(false);
        talentdown15.gameObject.SetActive(false);
        // Each lambda passes its own button so the shared handlers can tell tiers and choices
        // apart by name.
        talent3.onClick.AddListener(() => { showtalent(talent3); });
        talent9.onClick.AddListener(() => { showtalent(talent9); });
        talent15.onClick.AddListener(() => { showtalent(talent15); });
        talentup3.onClick.AddListener(() => { changetalent(talentup3); });
        talentdown3.onClick.AddListener(() => { changetalent(talentdown3); });
        talentup9.onClick.AddListener(() => { changetalent(talentup9); });
        talentdown9.onClick.AddListener(() => { changetalent(talentdown9); });
        talentup15.onClick.AddListener(() => { changetalent(talentup15); });
        talentdown15.onClick.AddListener(() => { changetalent(talentdown15); });

    }
    //按照编号展示循环展示按钮
    void showtalent(Button btn)
    {
        // The tier is chosen by name: the tier buttons are Tanlent3, Tanlent9 and Tanlent15. A
        // click only switches between states 0 and 1, so in state 2 a click on the tier button
        // does nothing.
        if (btn.name.Contains("3"))
            if (set3 == 0)
            {
                talentup3.gameObject.SetActive(true);
                talentdown3.gameObject.SetActive(true);
                set3 = 1;
            }
            else if (set3 == 1)
            {
                talentup3.gameObject.SetActive(false);
                talentdown3.gameObject.SetActive(false);
                set3 = 0;
            }
        if (btn.name.Contains("9"))
            if (set9 == 0)
            {
                talentup9.gameObject.SetActive(true);
                talentdown9.gameObject.SetActive(true);
                set9 = 1;
            }
            else if (set9 == 1)
            {
                talentup9.gameObject.SetActive(false);
                talentdown9.gameObject.SetActive(false);
                set9 = 0;
            }
        if (btn.name.Contains("15"))
            if (set15 == 0)
            {
                talentup15.gameObject.SetActive(true);
                talentdown15.gameObject.SetActive(true);
                set15 = 1;
            }
            else if (set15 == 1)
            {
                talentdown15.gameObject.SetActive(false);
                talentup15.gameObject.SetActive(false);
                set15 = 0;
            }


    }
    //改变talent的内容
    void changetalent(Button btn)
    {
        // In state 1, clicking a choice picks it: the tier button hides, the choice moves to the
        // tier's position, the other choice hides and the state becomes 2. In state 2, clicking
        // the choice again brings back the tier button, returns the choice to its offset, shows
        // the other choice and sets the state to 1.
        if (btn.name.Contains("3"))
        {
            if (set3 == 1)
            {
                talent3.gameObject.SetActive(false);
                btn.GetComponent<RectTransform>().anchoredPosition = vec3;
                // The name suffix _1 marks the up choice and _2 marks the down choice.
                if (btn.name.Contains("1"))
                    talentdown3.gameObject.SetActive(false);
                else if (btn.name.Contains("2"))
                    talentup3.gameObject.SetActive(false);
                set3 = 2;
            }
            else if (set3 == 2)
            {
                talent3.gameObject.SetActive(true);
                set3 = 1;
                if (btn.name.Contains("1"))
                {

                    // For example, with the tier button at (0,100) and y at 40, the up choice
                    // returns to (0,157.5) and the down choice returns to (0,42.5).
                    btn.GetComponent<RectTransform>().anchoredPosition = vec3 + new Vector2(0, y + 17.5f);
                    talentdown3.gameObject.SetActive(true);
                }
                else if (btn.name.Contains("2"))
                {

                    btn.GetComponent<RectTransform>().anchoredPosition = vec3 - new Vector2(0, y + 17.5f);
                    talentup3.gameObject.SetActive(true);
                }

            }

        }
        if (btn.name.Contains("9"))
        {
            if (set9 == 1)
            {
                talent9.gameObject.SetActive(false);
                btn.GetComponent<RectTransform>().anchoredPosition = vec9;
                if (btn.name.Contains("1"))
                    talentdown9.gameObject.SetActive(false);
                else if (btn.name.Contains("2"))
                    talentup9.gameObject.SetActive(false);
                set9 = 2;
            }
            else if (set9 == 2)
            {
                talent9.gameObject.SetActive(true);
                set9 = 1;
                if (btn.name.Contains("1"))
                {

                    btn.GetComponent<RectTransform>().anchoredPosition = vec9 + new Vector2(0, y + 17.5f);
                    talentdown9.gameObject.SetActive(true);
                }
                else if (btn.name.Contains("2"))
                {

                    btn.GetComponent<RectTransform>().anchoredPosition = vec9 - new Vector2(0, y + 17.5f);
                    talentup9.gameObject.SetActive(true);
                }

            }

        }
        if (btn.name.Contains("15"))
        {
            if (set15 == 1)
            {
                talent15.gameObject.SetActive(false);
                btn.GetComponent<RectTransform>().anchoredPosition = vec15;
                // The checks match 15_1 and 15_2 here because Tanlent15_2 also contains a 1, which
                // a plain 1 test would misread.
                if (btn.name.Contains("15_1"))
                    talentdown15.gameObject.SetActive(false);
                else if (btn.name.Contains("15_2"))
                    talentup15.gameObject.SetActive(false);
                set15 = 2;
            }
            else if (set15 == 2)
            {
                talent15.gameObject.SetActive(true);
                set15 = 1;
                if (btn.name.Contains("15_1"))
                {

                    btn.GetComponent<RectTransform>().anchoredPosition = vec15 + new Vector2(0, y + 17.5f);
                    talentdown15.gameObject.SetActive(true);
                }
                else if (btn.name.Contains("15_2"))
                {

                    btn.GetComponent<RectTransform>().anchoredPosition = vec15 - new Vector2(0, y + 17.5f);
                    talentup15.gameObject.SetActive(true);
                }

            }

        }
    }

    /// <summary>
    /// Rewrites the label of each choice through its set step, and tier 3 up keeps its init text.
    /// Awake must have run first, since it fills the Text fields.
    /// </summary>
    public void changehero()
    {
        talentup3.GetComponent<TalentContent3up>().talentcontentset();
        talentdown3.GetComponent<TalentContent3down>().talentcontentset();
        talentup9.GetComponent<TalentContent9up>().talentcontentset();
        talentdown9.GetComponent<TalentContent9down>().talentcontentset();
        talentup15.GetComponent<TalentContent15up>().talentcontentset();
        talentdown15.GetComponent<TalentContent15down>().talentcontentset();
    }

    void OnDisable()
    {
        Debug.Log("run ondisable");
        // Tiers in state 0 or 1 go back to showing only the tier button, but their state is left
        // unchanged. A tier left at 1 therefore takes two clicks to reopen after the panel is
        // enabled again, while picked tiers stay as they are.
        if (set3 != 2)
        {
            talent3.gameObject.SetActive(true);
            talentup3.gameObject.SetActive(false);
            talentdown3.gameObject.SetActive(false);
        }
        if (set9 != 2)
        {
            talent9.gameObject.SetActive(true);
            talentup9.gameObject.SetActive(false);
            talentdown9.gameObject.SetActive(false);
        }
        if (set15 != 2)
        {
            talent15.gameObject.SetActive(true);
            talentup15.gameObject.SetActive(false);
            talentdown15.gameObject.SetActive(false);
        }

    }
    
}
