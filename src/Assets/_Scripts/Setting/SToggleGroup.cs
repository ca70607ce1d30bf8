/*
 * Cycles through a list of options stored as one PlayerPrefs int. Each SingleToggle pairs a stored
 * value (Index) with a text code, and Init maps stored values to list positions and restores the
 * saved option. Previous and Next step through the list with wrap-around, saving the option's
 * value and calling the commit callback. An outer label appears when ItemName_Code is set.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Setting
{
    /// <summary>
    /// Index is the value written to PlayerPrefs, not the position in the list.
    /// </summary>
    public class SingleToggle
    {
        public string ItemName_Code;
        public int Index;
        public SingleToggle(int index, string code)
        {
            Index = index;
            ItemName_Code = code;
        }
    }

    public class SToggleGroup : SComponent
    {
        [HideInInspector]
        private Text InLabel;
        [HideInInspector]
        public string PlayerPref;
        [HideInInspector]
        private bool Inited;
        [HideInInspector]
        private int Current;
        /// <summary>
        /// Maps each option's stored value to its list position.
        /// </summary>
        [HideInInspector]
        public Dictionary<int, int> IndexDic;
        [HideInInspector]
        public List<SingleToggle> ToggleList;
        [HideInInspector]
        private RectTransform ToggleRect;
        [HideInInspector]
        public int Width;
        [HideInInspector]
        private Text OutLabel;
        [HideInInspector]
        private RectTransform OutRect;
        [HideInInspector]
        public SPage Parent;

        // Use this for initialization
        void Start()
        {

        }

        public void Previous()
        {
            Current--;
            // Adding Count before the modulo keeps the result non-negative. With 3 options,
            // Current 0 becomes -1, then (-1+3)%3 = 2.
            Current = (Current + ToggleList.Count) % ToggleList.Count;
            InLabel.text = Language.GetText(ToggleList[Current].ItemName_Code);
            AfterChange();
        }

        public void Next()
        {
            Current++;
            // With 3 options, 2 wraps to 0.
            Current = Current % ToggleList.Count;
            InLabel.text = Language.GetText(ToggleList[Current].ItemName_Code);
            AfterChange();
        }

        private void AfterChange()
        {
            // The pref is written before the commit runs, so the callback can read the new value.
            PlayerPrefs.SetInt(PlayerPref, ToggleList[Current].Index);
            Commit();
        }

        public void Init(int width = 0)
        {
            if (Inited == false)
            {
                // Init needs a non-null, non-empty list and a commit; otherwise it does nothing
                // and stays uninitialised.
                if (ToggleList != null)
                {
                    if (ToggleList.Count > 0)
                    {
                        if (Commit != null)
                        {
                            Inited = true;
                            InLabel = GetComponentInChildren<Text>();
                            IndexDic = new Dictionary<int, int>();
                            for (int i = 0; i < ToggleList.Count; i++)
                            {
                                // Dictionary.Add throws on a repeated Index, so option values must
                                // be unique.
                                IndexDic.Add(ToggleList[i].Index, i);
                            }
                            int k = PlayerPrefs.GetInt(PlayerPref, ToggleList[0].Index);
                            // A stored value that matches no option falls back to the first
                            // option, and the pref is rewritten. For example, stored 5 with option
                            // values 0 and 2 gives 0. With nothing stored, the default read is
                            // already the first option's value.
                            if (!IndexDic.ContainsKey(k))
                            {
                                PlayerPrefs.SetInt(PlayerPref, ToggleList[0].Index);
                                k = ToggleList[0].Index;
                            }
                            Current = IndexDic[k];
                            InLabel.text = Language.GetText(ToggleList[Current].ItemName_Code);
                            // Unlike SToggle, the outer label shows ItemName_Code itself. The
                            // layout uses the same formulas, so Width 400 and a 40-wide background
                            // put the toggle at x = 180 and the label at -20.
                            if (ItemName_Code != null)
                            {
                                Width = width;
                                OutLabel = transform.Find("OutLabel").gameObject.AddComponent<Text>(); ;
                                OutLabel.fontSize = InLabel.fontSize;
                                ToggleRect = transform.Find("Background").GetComponent<RectTransform>();
                                OutRect = OutLabel.rectTransform;
                                OutRect.sizeDelta = new Vector2(Width - ToggleRect.rect.width, ToggleRect.rect.height);
                                OutLabel.font = InLabel.font;
                                OutLabel.color = Color.black;
                                OutLabel.alignment = Language.LefttoRight ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight;
                                ToggleRect.anchoredPosition = (Language.LefttoRight ? 1 : -1) * new Vector2(Width / 2 - ToggleRect.rect.width / 2f, 0);
                                OutRect.anchoredPosition = (Language.LefttoRight ? 1 : -1) * new Vector2(-ToggleRect.rect.width / 2f, 0);
                                OutLabel.text = Language.GetText(ItemName_Code);
                            }
                        }
                    }
                }
            }
        }

        public override void UpdateText()
        {
            InLabel.text = Language.GetText(ToggleList[Current].ItemName_Code);
            // Same condition as in Init, so OutLabel exists whenever this branch runs.
            if (ItemName_Code != null)
            {
                OutLabel.alignment = Language.LefttoRight ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight;
                ToggleRect.anchoredPosition = (Language.LefttoRight ? 1 : -1) * new Vector2(Width / 2 - ToggleRect.rect.width / 2f, 0);
                OutRect.anchoredPosition = (Language.LefttoRight ? 1 : -1) * new Vector2(-ToggleRect.rect.width / 2f, 0);
                OutLabel.text = Language.GetText(ItemName_Code);
            }
        }

    }
}
