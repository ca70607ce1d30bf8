/*
 * Builds the settings panel. Start creates the General page with a language selector, then
 * EndAddPage either stretches a single page to fill the panel or creates one tab per page. Tabs
 * switch the visible page through ActivePage, which tracks the shown page in Current. A language
 * change refreshes every page's texts and tab positions through UpdateText, and a press on the
 * panel's own backdrop hides the panel.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Setting
{
    public class MainSetting : MonoBehaviour, IPointerDownHandler
    {
        [HideInInspector]
        public List<SPage> PageList;
        [HideInInspector]
        private RectTransform MainPanel;
        [HideInInspector]
        public RectTransform TagGroup;
        [HideInInspector]
        private List<Button> Taglist;
        [HideInInspector]
        private int Current;

        private void Start()
        {
            PageList = new List<SPage>();
            MainPanel = transform.FindChild("MainPanel").GetComponent<RectTransform>();
            TagGroup = MainPanel.transform.FindChild("TagGroup").GetComponent<RectTransform>();
            GeneralSet();
            EndAddPage();
        }

        private void EndAddPage()
        {
            // Needs at least one page, since both paths and the activation below use PageList[0].
            // With one page no tab row is built, and the scroll view takes the page's full size at
            // the origin.
            if (PageList.Count == 1)
            {
                RectTransform scrollRect = PageList[0].ScrollRect.GetComponent<RectTransform>();
                scrollRect.sizeDelta = PageList[0].GetComponent<RectTransform>().sizeDelta;
                scrollRect.anchoredPosition = Vector2.zero;
            }
            else
            {
                Taglist = new List<Button>();
                for (int i = 0; i < PageList.Count; i++)
                {
                    CreateTag(PageList[i], i, PageList.Count);
                }
                Taglist[0].image.color = Color.white;
            }

            PageList[0].gameObject.SetActive(true);

            transform.SetAsFirstSibling();
        }

        private SPage CreatePage(string code)
        {
            // Each page fills MainPanel through zero offsets and starts hidden; EndAddPage shows
            // the first.
            SPage page = Instantiate(Prefab.Spage, Vector2.zero, Quaternion.identity, MainPanel.transform).GetComponent<SPage>();
            page.Parent = this;
            RectTransform pageRect = page.GetComponent<RectTransform>();
            pageRect.offsetMax = Vector2.zero;
            pageRect.offsetMin = Vector2.zero;
            PageList.Add(page);
            page.PageName_Code = code;
            page.Init();

            page.gameObject.SetActive(false);

            return page;
        }

        private void CreateTag(SPage page,int pos,int total)
        {
            Button b = Instantiate(Prefab.Tag, TagGroup.transform).GetComponent<Button>();
            page.Tag = b.GetComponentInChildren<Text>();
            page.Tag.text = Language.GetText(page.PageName_Code);
            page.Pos = pos;

            RectTransform rect = b.rectTransform();
            Taglist.Add(b);
            b.image.color = Color.gray;
            // index is a fresh local on each call, so each lambda opens its own page. It equals
            // pos when tags are created in page order.
            int index = Taglist.Count - 1;
            b.onClick.AddListener(() => ActivePage(index));
            // Tabs split the group width evenly. For example, width 600 with 3 pages gives tabs
            // 200 wide: pos 0 gives (int)(0.5*200)=100, so x = -300+100 = -200, and pos 1 gives x
            // = 0. Right-to-left flips the sign, putting pos 0 at +200.
            rect.sizeDelta = new Vector2(TagGroup.rect.width / total, rect.rect.height);
            rect.anchoredPosition = new Vector2((Language.LefttoRight ? 1 : -1) * (-TagGroup.rect.width / 2f + (int)((pos + 0.5) * TagGroup.rect.width / total)), rect.rect.height / 2f);
        }

        private void ActivePage(int index)
        {
            // Clicking the visible tab or an out-of-range index does nothing.
            if (Current != index && index < PageList.Count && index >= 0)
            {
                PageList[Current].gameObject.SetActive(false);
                Taglist[Current].image.color = Color.gray;
                PageList[index].gameObject.SetActive(true);
                Taglist[index].image.color = Color.white;
                Current = index;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Only a hit on this object itself, not on a child, closes the panel.
            if (eventData.pointerCurrentRaycast.gameObject == this.gameObject)
            {
                this.gameObject.SetActive(false);
            }
        }

        private void UpdateText()
        {
            for (int i = 0; i < PageList.Count; i++)
            {
                PageList[i].UpdateText();
            }
        }

        private void GeneralSet()
        {
            SPage page = CreatePage("General");
            List<SingleToggle> list = new List<SingleToggle>();
            for (int i = 0; i < Language.SupportLanguagelist.Count; i++)
            {
                // Each option stores the language enum's integer value and uses "Language_" plus
                // the enum name as its text key.
                list.Add(new SingleToggle((int)Language.SupportLanguagelist[i], "Language_" + Language.SupportLanguagelist[i].ToString()));
            }
            // The commit reads the "Language" pref, which SToggleGroup writes just before calling
            // it. No label code is passed, so this group has no outer label.
            page.AddToggleGroup("Language", list, () => { Language.Current = (ENUM_LANGUAGE)PlayerPrefs.GetInt("Language"); UpdateText(); });
            page.EndAdd();
        }

        private void Dispose()
        {
            // Passing true lets the loaded MainSetting prefab asset itself be destroyed.
            DestroyImmediate(Prefab.MainSetting, true);
            Debug.Log(Prefab.MainSetting);
        }
    }
}
