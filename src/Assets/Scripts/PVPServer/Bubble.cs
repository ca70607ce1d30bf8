/*
 * Shows a speech bubble that sticks beside a game object, types its message out one step at a
 * time, then fades and hands itself back to BubblePool. Set or Setbyplayer loads the message into
 * Str, makes sure Lines has a Text row for every entry, resets the X/Y cursor and activates the
 * object. Update then advances the cursor once every MSGDelay seconds and calls UpdateText, which
 * widens the body and the current row's rect. When the last row reaches Tail, the bubble waits
 * LifeTime, fades over DisapearLife and moves itself from BubblePool.InUse to BubblePool.Free. It
 * does the same at once if FollowTar is gone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Bubble : MonoBehaviour
{
    /// <summary>
    /// Object the bubble tracks; when it becomes null, Update returns the bubble to the pool.
    /// </summary>
    public GameObject FollowTar;
    [HideInInspector]
    public bool isleft;
    public Text Text;
    public Image Body;
    public RectTransform text;
    [HideInInspector]
    public string MSG;
    [HideInInspector]
    public string tempMsg;
    [HideInInspector]
    public float time;
    [HideInInspector]
    public int i;
    /// <summary>
    /// One entry per displayed row, as returned by Define.CutString.Cut; Update uses Y as the index
    /// into it.
    /// </summary>
    public string[] Str;
    public RectTransform Rect;
    /// <summary>
    /// Column cursor within row Y; both are reset by Set and Setbyplayer and advanced in Update.
    /// </summary>
    public int X;
    public int Y;
    /// <summary>
    /// Display length of the last row; rolling stops once X reaches it on that row.
    /// </summary>
    public int Tail;
    public bool RollIngEnd = false;
    public float Bound = 10f;
    public float size = 36;
    /// <summary>
    /// Pooled Text rows reused across messages; the list only grows, and rows beyond Str.Length are
    /// blanked rather than removed.
    /// </summary>
    public List<Text> Lines = new List<Text>();
    public int Width = 20;
    public float LifeTime = 1.5f;
    public float DisapearLife = 1.5f;
    public float MSGDelay = 0.12f;

    private void Start()
    {
        Rect = GetComponent<RectTransform>();
        Body = this.transform.Find("Body").GetComponent<Image>();
        text = Body.transform.Find("Text").GetComponent<RectTransform>();
        Text = text.GetComponent<Text>();
        // Start forces identity scale and rotation, but Update sets the scale to 1.5 every frame
        // while a target exists.
        this.GetComponent<RectTransform>().localScale = Vector3.one;
        this.GetComponent<RectTransform>().localRotation = Quaternion.identity;
    }

    public void Set(bool left, string msg, GameObject obj)
    {
        FollowTar = obj;
        time = 0f;
        X = 0;
        Y = 0;
        isleft = left;
        RollIngEnd = false;
        // Anchoring the body at the top-left corner for left and at the top-right otherwise lets
        // UpdateText grow it away from that corner.
        Body.rectTransform.anchorMax = new Vector2(left ? 0 : 1, 1);
        Body.rectTransform.anchorMin = new Vector2(left ? 0 : 1, 1);

        //文章总体分段
        Str = Define.CutString.Cut(msg, Width);
        // Str is indexed from its end here, so Cut must return at least one entry.
        Tail = Define.CutString.GetDisplayLenth(Str[Str.Length - 1]);
        Body.color = new Color(0, 0, 0, 0.7f);
        Text.color = new Color(255, 255, 255, 1);
        // A zero size hides the body until the first UpdateText call gives it a size.
        Body.rectTransform.sizeDelta = new Vector2(0, 0);
        // Only missing rows are cloned: with 1 existing row and 3 entries, num is 2 and the new
        // rows get y offsets of -1*size and -2*size, their index in Lines times size.
        if (Lines.Count < Str.Length)
        {
            int num = Str.Length - Lines.Count;
            for (int i = 0; i < num; i++)
            {
                Text mes = NewLine();
                RectTransform rect = mes.GetComponent<RectTransform>();
                rect.sizeDelta = new Vector2(0, size);
                rect.anchoredPosition = new Vector2(0, -(i + Str.Length - num) * size);
                Lines.Add(mes);
            }
        }

        // Blanking surplus rows keeps text from a longer earlier message out of a reused bubble.
        for (int i = 0; i < Lines.Count; i++)
        {
            if (Str.Length > i)
            {
                Lines[i].text = Str[i];
            }
            else
            {
                Lines[i].text = string.Empty;
            }
            Lines[i].color = Color.white;
            RectTransform rect = Lines[i].GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(0, size);
            rect.anchorMax = new Vector2(0, 1);
            rect.anchorMin = new Vector2(0, 1);
            Lines[i].alignment = TextAnchor.UpperLeft;
        }
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same setup as Set, but with an opaque white body, black text rows and debug logging.
    /// </summary>
    public void Setbyplayer(bool left, string msg, GameObject obj)
    {
        Debug.Log(left + msg + obj);
        FollowTar = obj;
        time = 0f;
        X = 0;
        Y = 0;
        isleft = left;
        RollIngEnd = false;
        Body.rectTransform.anchorMax = new Vector2(left ? 0 : 1, 1);
        Body.rectTransform.anchorMin = new Vector2(left ? 0 : 1, 1);

        Str = Define.CutString.Cut(msg, Width);
        Tail = Define.CutString.GetDisplayLenth(Str[Str.Length - 1]);
        Body.color = new Color32(255, 255, 255, 255);
        Text.color = Color.black;
        Debug.Log(Text.text);
        Body.rectTransform.sizeDelta = new Vector2(0, 0);
        if (Lines.Count < Str.Length)
        {
            int num = Str.Length - Lines.Count;
            for (int i = 0; i < num; i++)
            {
                Text mes = NewLine();
                RectTransform rect = mes.GetComponent<RectTransform>();
                rect.sizeDelta = new Vector2(0, size);
                rect.anchoredPosition = new Vector2(0, -(i + Str.Length - num) * size);
                Lines.Add(mes);
            }
        }

        for (int i = 0; i < Lines.Count; i++)
        {
            if (Str.Length > i)
            {
                Lines[i].text = Str[i];
            }
            else
            {
                Lines[i].text = string.Empty;
            }
            Lines[i].color = Color.black;
            RectTransform rect = Lines[i].GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(0, size);
            rect.anchorMax = new Vector2(0, 1);
            rect.anchorMin = new Vector2(0, 1);
            Lines[i].alignment = TextAnchor.UpperLeft;
        }
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clones the template Text under Body, so a new row starts with the template's current
    /// settings and text until Set overwrites it.
    /// </summary>
    public Text NewLine()
    {
        GameObject obj = GameObject.Instantiate(text.gameObject, Body.transform);

        return obj.GetComponent<Text>();
    }

    private void Update()
    {
        time += Time.deltaTime;
        if (FollowTar != null)
        {
            Rect.position = FollowTar.transform.position + new Vector3((isleft ? -1 : 1) * 1f, 1.2f, 0);
            Rect.localScale = Vector3.one * 1.5f;
        }
        else
        {
            BubblePool.Free.Add(this);
            BubblePool.InUse.Remove(this);
            this.gameObject.SetActive(false);
        }
        // One cursor step per MSGDelay seconds; time is reset after each step, so once RollIngEnd
        // is set it measures time since the last step.
        if (time > MSGDelay && !RollIngEnd)
        {
            if (Y < Str.Length - 1)
            {
                // On rows before the last, X runs 1 to Width-1 and then wraps to the next row,
                // where the first step makes X 1 again.
                if (X >= Width - 1)
                {
                    X = 0;
                    Y++;
                }
                X++;
                UpdateText(X, Y);
            }
            else if (X < (Tail))
            {
                // On the last row UpdateText runs before the increment, so X goes 0 to Tail-1
                // there.
                UpdateText(X, Y);
                X++;
            }
            else
            {
                RollIngEnd = true;
            }
            time = 0f;
        }
        // The fade factor is (DisapearLife - (time - LifeTime)) / DisapearLife, falling from 1 to
        // 0; with both at 1.5 and time 2.25 it is 0.5. Text rows take it directly, while the
        // body's alpha is multiplied by it again every frame.
        if (RollIngEnd && time > LifeTime)
        {
            Color tempColorBody = Body.color;
            Body.color = new Color(tempColorBody.r, tempColorBody.g, tempColorBody.b, Body.color.a * (DisapearLife - time + LifeTime) / DisapearLife);

            var color = new Color(Text.color.r, Text.color.g, Text.color.b, (DisapearLife - time + LifeTime) / DisapearLife);
            // Relies on Set having made Lines at least Str.Length long.
            for (int i = 0; i < Str.Length; i++)
            {
                Lines[i].color = color;
            }
        }
        // After LifeTime + DisapearLife seconds (3 with the defaults) the bubble goes back to the
        // pool.
        if (RollIngEnd && time > DisapearLife + LifeTime)
        {
            BubblePool.Free.Add(this);
            BubblePool.InUse.Remove(this);
            this.gameObject.SetActive(false);
        }
    }

    public void UpdateText(int X, int Y)
    {
        // Widths grow by size/2 per step plus 20 padding: with size 36 and X 3 the body is 92 by
        // 56. The body is shifted inward by half its unpadded width so it extends away from its
        // anchored corner.
        if (Y == 0)
        {
            Body.rectTransform.sizeDelta = new Vector2((X + 1) * size / 2, size) + new Vector2(20, 20);
            Body.rectTransform.anchoredPosition = new Vector2((isleft ? 1 : -1) * (X + 1) * size / 4, 0);
            text.sizeDelta = new Vector2((X + 1) * size / 2, size);
            // Row 0 resizes the template text rect, centred half its width in, with 10 units of
            // padding.
            text.anchoredPosition = new Vector2((X + 1) * size / 4, -size * Y - size / 2) + new Vector2(10, -10);
        }
        else
        {
            // X is 1 on the first step of a new row, so the body is set once per row to full width
            // Width*size/2 (360 with defaults) and a height of Y+1 rows.
            if (X == 1) Body.rectTransform.sizeDelta = new Vector2(Width * size / 2, (size) * (Y + 1)) + new Vector2(20, 20);
            RectTransform rect = Lines[Y].GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2((X + 1) * size / 2, size);
            rect.anchoredPosition = new Vector2((X + 1) * size / 4, -size * Y - size / 2) + new Vector2(10, -10);
        }
    }
}
