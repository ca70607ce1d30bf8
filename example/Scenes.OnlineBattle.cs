// The "networking" scene's online set-up: what GameController's networking case needs beyond the AI battle when the
// battle server's GameInfo has come (CrossScene.templeft set, both towers NetWorkingMove): the wrath button, and the
// aim slider's RT.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    /// <summary>Under the canvas's UI: LeftButtonGroup/Wrath (WrathBtn: its Text and wrathSlider), LeftAimSlider's RT;
    /// online only.</summary>
    static void OnlineBattle(GameObject ui)
    {
        if (CrossScene.templeft == null)
        {
            return;
        }
        GameObject wrath = Node("Wrath", ui.transform.Find("LeftButtonGroup").gameObject);
        wrath.AddComponent<Image>();
        wrath.AddComponent<Button>();
        Label("Text", wrath, "0");
        Node("wrathSlider", wrath).AddComponent<Image>();
        Add(wrath, "WrathBtn");
        // The aim slider's RepeatButton widens its RT while held (NetWorkingShoot listens with isFill).
        GameObject slider = ui.transform.Find("LeftAimSlider").gameObject;
        Set(slider, "RepeatButton", "RT", slider.GetComponent<RectTransform>());
    }
}
