/*
 * Shows a speech-bubble emoji message over a target for 2.5 seconds. showemoji stores the target,
 * text and side, then raises the show flag. While the flag is up, Update positions the bubble
 * every frame, mirrored by side. FixedUpdate counts the stay time down and, when it runs out,
 * hides the bubble, clears the text and resets the timer.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 显示出emoji表情
/// </summary>
public class EmojiShow : MonoBehaviour {
    public static EmojiShow instance;
    Image emojibackground;
    Text emojitext;

    GameObject Followtar;
    bool ifshow;
    bool iflocal;
    float staytime;

    void Awake()
    {
        // The static field points at whichever instance woke last.
        instance = this;
        staytime = 2.5f;
    }

	void Start ()
    {
        emojibackground = transform.Find("Image").GetComponent<Image>();
        emojitext = transform.Find("Text").GetComponent<Text>();
    }
	
	void Update ()
    {
        if (ifshow)
        {
            emojibackground.transform.localScale = Vector3.one;
            emojitext.transform.localScale = Vector3.one;
            // On the local side the bubble sits at x +200 unrotated; otherwise it sits at x -200,
            // flipped 180 degrees around y.
            emojibackground.transform.localPosition = new Vector3((iflocal ? 1 : -1) * 200, 260, 0);
            emojibackground.transform.localEulerAngles = new Vector3(0, (iflocal ? 0 : 1) * 180, 0);
            emojitext.transform.localPosition = emojibackground.transform.localPosition + new Vector3(0, 9.5f, 0);
            // Tracks the target's world position every frame, so showemoji must have supplied a
            // target first.
            transform.position = Followtar.transform.position;
        }
        else
        {
            // While hidden, the whole root is scaled to zero on every frame.
            transform.localScale = Vector3.zero;
        }
    }

    void FixedUpdate()
    {
        if (staytime > 0 && ifshow)
        {
            // The countdown runs only while shown. showemoji resets it to 2.5, so calling it again
            // while the bubble is visible restarts the full duration.
            staytime -= Time.deltaTime;
        }
        else if(staytime <= 0)
        {
            if (ifshow)
            {
                emojibackground.transform.localScale = Vector3.zero;
                emojitext.text = string.Empty;
                ifshow = false;
                staytime = 2.5f;
            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// 显示emoji，本地输入true
    /// </summary>
    public void showemoji(bool left, GameObject go, string Msg)
    {
        Followtar = go;
        emojitext.text = Msg;
        iflocal = left;
        staytime = 2.5f;
        ifshow = true;
    }
    
}
