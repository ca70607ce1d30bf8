/*
 * Holds the settings UI prefabs loaded from the Resources folder SettingPanel. Init loads them
 * once, and the panel builders instantiate from these fields.
 */
using System;
using UnityEngine;

namespace Setting
{
    public static class Prefab
    {
        private static bool Inited;

        public static GameObject MainSetting;
        public static GameObject Spage;
        public static GameObject Tag;
        public static GameObject SToggle;
        public static GameObject SToggleGroup;

        public static void Init()
        {
            if (!Inited)
            {
                // Set before loading, so a failed load is not retried.
                Inited = true;
                try
                {
                    // Resources.Load with "as GameObject" yields null for a missing asset instead
                    // of throwing.
                    MainSetting = Resources.Load("SettingPanel/MainSetting") as GameObject;
                    Spage = Resources.Load("SettingPanel/Spage") as GameObject;
                    Tag = Resources.Load("SettingPanel/Tag") as GameObject;
                    SToggle = Resources.Load("SettingPanel/SToggle") as GameObject;
                    SToggleGroup = Resources.Load("SettingPanel/SToggleGroup") as GameObject;
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
            }
        }
    }
}
