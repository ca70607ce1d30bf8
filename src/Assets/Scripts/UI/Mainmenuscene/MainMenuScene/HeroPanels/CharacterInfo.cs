/*
 * Shows one characteristic of a hero as three rich-text lines. The panel starts hidden at zero
 * scale and is toggled by showinfo and hideinfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterInfo : MonoBehaviour
{
    /// <summary>
    /// 这是英雄的名字
    /// </summary>
    private Text nametext;

    /// <summary>
    /// 这是英雄的某项赞赏的内容
    /// </summary>
    private Text contenttext;

    /// <summary>
    /// 这是英雄的某项赞赏的吐槽
    /// </summary>
    private Text Tucaotext;

    void Start()
    {
        nametext = transform.Find("Image/Name").GetComponent<Text>();
        contenttext = transform.Find("Image/Content").GetComponent<Text>();
        Tucaotext= transform.Find("Image/Tucao").GetComponent<Text>();
        transform.localScale = Vector3.zero;
        Debug.Log(transform.localScale.x);
    }

    public void setcontent(string hero,int NO)
    {
        // The RI_<hero>_Characteristic entry holds &-separated items; NO must be a valid item
        // index, and each item needs three |-separated fields.
        nametext.text = RichTextCharacter(Multilingual.GetLanguage("RI_"+hero+"_Characteristic").Split(new char[] { '&' })[NO])[0];
        contenttext.text = RichTextCharacter(Multilingual.GetLanguage("RI_" + hero + "_Characteristic").Split(new char[] { '&' })[NO])[1];
        Tucaotext.text = RichTextCharacter(Multilingual.GetLanguage("RI_" + hero + "_Characteristic").Split(new char[] { '&' })[NO])[2];
    }

    private string[] RichTextCharacter(string word )
    {
        string[] content = new string[3];
        string[] texts = word.Split(new char[] { '&' });
        // Input from setcontent is already a single &-item, so this loop runs once; with several
        // items the last one fills all three slots.
        for (int i=0;i< texts.Length; i++)
        {
            // The first field becomes the name line, at size 50 with a fixed color; the third
            // field is wrapped in double quotes, and each line ends with a newline.
            content[0] = "<size=50><color=#76F81CFF>"+texts[i].Split(new char[] { '|' })[0] + "</color></size>" + "\n";
            content[1] = texts[i].Split(new char[] { '|' })[1] + "\n";
            content[2] = "\"" + texts[i].Split(new char[] { '|' })[2]+"\"" + "\n";

        }

        return content;
    }

    public void showinfo()
    {
        transform.localScale = new Vector3(1, 1, 1);
    }

    public void hideinfo()
    {
        transform.localScale = new Vector3(0,0, 0);
    }
}
