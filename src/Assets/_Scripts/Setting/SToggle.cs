/*
 * An on/off setting stored as a PlayerPrefs int, 1 for on and 0 for off. Init reads the stored
 * value into the Toggle and its label once, and can add an outer label beside the toggle. Click
 * writes the toggle state back and runs the commit callback. UpdateText re-localises the labels
 * and mirrors the layout for right-to-left languages.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Setting
{
    public class SToggle : SComponent
    {
        [HideInInspector]
        private bool Inited;
        [HideInInspector]
        private Toggle Toggle;
        [HideInInspector]
        private Text InLabel;
        [HideInInspector]
        private RectTransform ToggleRect;
        [HideInInspector]
        public string OutCode;
        [HideInInspector]
        public int Width;
        [HideInInspector]
        private Text OutLabel;
        [HideInInspector]
        private RectTransform OutRect;
        [HideInInspector]
        public string PlayerPref;
        [HideInInspector]
        public bool Default;
        [HideInInspector]
        public bool Current;
        [HideInInspector]
        public SPage Parent;

        // Use this for initialization
        void Start()
        {

        }

        public void Init(string label = null, int width = 0)
        {
            if (Inited == false)
            {
                // Without a pref key Init does nothing and stays uninitialised, so a later call
                // can still succeed.
                if (PlayerPref != null)
                {
                    Inited = true;
                    Toggle = GetComponent<Toggle>();
                    InLabel = GetComponentInChildren<Text>();
                    // Any stored value other than 1 reads as off.
                    Current = PlayerPrefs.GetInt(PlayerPref, Default ? 1 : 0) == 1;
                    Toggle.isOn = Current;

                    InLabel.text = Language.GetText(ItemName_Code);
                    if (label != null)
                    {
                        OutCode = label;
                        Width = width;
                        // Text is added to the OutLabel child at runtime and copies the inner
                        // label's font and size.
                        OutLabel = transform.Find("OutLabel").gameObject.AddComponent<Text>(); ;
                        OutLabel.fontSize = InLabel.fontSize;
                        ToggleRect = transform.Find("Background").GetComponent<RectTransform>();
                        OutRect = OutLabel.rectTransform;
                        OutRect.sizeDelta = new Vector2(Width - ToggleRect.rect.width, ToggleRect.rect.height);
                        OutLabel.font = InLabel.font;
                        OutLabel.color = Color.black;
                        OutLabel.alignment = Language.LefttoRight ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight;
                        // The toggle sits at the right edge, and the label's centre shifts left by
                        // half the toggle's width. For example, Width 400 and a 40-wide background
                        // give toggle x = 200-20 = 180 and label x = -20; right-to-left negates
                        // both. Width/2 is integer division.
                        ToggleRect.anchoredPosition = (Language.LefttoRight ? 1 : -1) * new Vector2(Width / 2 - ToggleRect.rect.width / 2f, 0);
                        OutRect.anchoredPosition = (Language.LefttoRight ? 1 : -1) * new Vector2(-ToggleRect.rect.width / 2f, 0);
                        OutLabel.text = Language.GetText(OutCode);
                    }
                }
            }
        }

        public void Click()
        {
            // The toggle's state is read rather than flipped, so the pref always matches what is
            // shown.
            Current = Toggle.isOn;
            PlayerPrefs.SetInt(PlayerPref, Current ? 1 : 0);
            AfterChange();
        }

        private void AfterChange()
        {
            if (Commit != null)
            {
                 Commit();
            }
        }

        public override void UpdateText()
        {
            InLabel.text = Language.GetText(ItemName_Code);
            // The layout part applies only when Init created the outer label.
            if (OutLabel != null)
            {
                OutLabel.alignment = Language.LefttoRight ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight;
                ToggleRect.anchoredPosition = (Language.LefttoRight ? 1 : -1) * new Vector2(Width / 2 - ToggleRect.rect.width / 2f, 0);
                OutRect.anchoredPosition = (Language.LefttoRight ? 1 : -1) * new Vector2(-ToggleRect.rect.width / 2f, 0);
                OutLabel.text = Language.GetText(OutCode);
            }
        }

    }
}
