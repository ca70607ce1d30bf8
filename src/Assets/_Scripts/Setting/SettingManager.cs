/*
 * Persistent holder for the settings panel. Start registers the instance and keeps it across scene
 * loads, and OpenSetting creates the panel under it once and shows it.
 */
using UnityEngine;

namespace Setting
{
    public class SettingManager : MonoBehaviour
    {
        private static SettingManager Instance;
        private static MainSetting MainSetting;
        private bool Inited;

        private void Init()
        {
            if (Inited == false)
            {
                Inited = true;
                DontDestroyOnLoad(this);
                Instance = this;
            }
        }

        void Start()
        {
            Init();
        }

        public static void OpenSetting()
        {
            // Also true after the panel object is destroyed, so the panel is then rebuilt.
            // Instance must already be set by Start.
            if (MainSetting == null)
            {
                Prefab.Init();
                MainSetting = GameObject.Instantiate(Prefab.MainSetting, Instance.transform).GetComponent<MainSetting>();
                RectTransform rect = MainSetting.GetComponent<RectTransform>();
                rect.offsetMax = Vector2.zero;
                // Zero offsets stretch the panel over its parent.
                rect.offsetMin = Vector2.zero;
            }
            MainSetting.gameObject.SetActive(true);
        }
    }
}
