/*
 * One scrollable settings page. Init finds the scroll view parts, and AddToggle and AddToggleGroup
 * stack items downward in Content while PosUsed tracks the used height. EndAdd then sizes Content
 * to that height, and UpdateText reapplies the tab text, its position and every item's texts. Init
 * must run before any Add call, and EndAdd after the last one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Setting
{
    public class SPage : MonoBehaviour
    {
        [HideInInspector]
        public MainSetting Parent;
        [HideInInspector]
        private int Column = 1;
        [HideInInspector]
        public string PageName_Code;
        [HideInInspector]
        public Text Tag;
        [HideInInspector]
        private int PosUsed;
        [HideInInspector]
        public ScrollRect ScrollRect;
        [HideInInspector]
        private RectTransform Viewport;
        [HideInInspector]
        private RectTransform Content;
        [HideInInspector]
        private List<SComponent> ItemList = new List<SComponent>();
        [HideInInspector]
        public int Pos;

        // Use this for initialization
        void Start()
        {

        }

        public void Init()
        {
            // Top margin of 50 before the first item.
            PosUsed = 50;
            ScrollRect = GetComponentInChildren<ScrollRect>();
            Viewport = ScrollRect.transform.FindChild("Viewport").GetComponent<RectTransform>();
            Content = Viewport.transform.FindChild("Content").GetComponent<RectTransform>();
        }

        public void EndAdd()
        {
            Content.sizeDelta = new Vector2(Content.sizeDelta.x, PosUsed);
            RectTransform scrollRect = transform.GetComponent<RectTransform>();
            // Scrolling is turned off when the content plus 20 fits the viewport. For example, one
            // item makes the content 200 tall, which fits a 600-tall viewport.
            if ((Content.rect.height + 20) <= Viewport.rect.height)
            {
                ScrollRect.vertical = false;
            }
        }

        public void AddToggle(string pref, string code, bool def, Commit commit = null, string infocode = null, int width = 0)
        {
            SToggle stoggle = Instantiate(Prefab.SToggle, Content.transform).GetComponent<SToggle>();
            stoggle.Height = 150;
            RectTransform rtfm = stoggle.GetComponent<RectTransform>();
            // Items are 150 tall and centred just below the used height. The first goes to y =
            // -75-50 = -125 and PosUsed becomes 200, so the next goes to -275.
            rtfm.anchoredPosition = new Vector2(0, -stoggle.Height / 2 - PosUsed);
            ItemList.Add(stoggle);
            stoggle.PlayerPref = pref;
            stoggle.Parent = this;
            stoggle.ItemName_Code = code;
            stoggle.Default = def;
            stoggle.Commit = commit;
            stoggle.Init(infocode, width);
            PosUsed += stoggle.Height;
            // The commit runs once right away, so the stored setting takes effect when the page is
            // built; AddToggleGroup does not do this.
            if (stoggle.Commit != null)
            {
                stoggle.Commit();
            }
        }

        public void AddToggleGroup(string pref, List<SingleToggle> togglelist, Commit commit, string code = null, int width = 0)
        {
            SToggleGroup tg = Instantiate(Prefab.SToggleGroup, Content.transform).GetComponent<SToggleGroup>();
            tg.Height = 150;
            RectTransform rtfm = tg.GetComponent<RectTransform>();
            rtfm.anchoredPosition = new Vector2(0, -tg.Height / 2 - PosUsed);
            ItemList.Add(tg);
            tg.PlayerPref = pref;
            tg.Parent = this;
            tg.ItemName_Code = code;
            tg.Commit = commit;
            tg.ToggleList = togglelist;
            tg.Init(width);
            PosUsed += tg.Height;
        }

        public void UpdateText()
        {
            // Tag is set only when tabs exist, which means more than one page.
            if (Tag != null)
            {
                Tag.text = Language.GetText(PageName_Code);
                RectTransform rect = Tag.transform.parent.GetComponent<RectTransform>();
                // Same tab placement formula as MainSetting.CreateTag, reapplied because the text
                // direction may have changed.
                rect.anchoredPosition = new Vector2((Language.LefttoRight ? 1 : -1) * (-Parent.TagGroup.rect.width / 2f + (int)((Pos + 0.5) * Parent.TagGroup.rect.width / Parent.PageList.Count)), rect.rect.height / 2f);
            }

            for (int i = 0; i < ItemList.Count; i++)
            {
                ItemList[i].UpdateText();
            }
        }
    }
}
