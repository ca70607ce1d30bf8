// The battle chat in the battle scenes' canvas: the bullet screen that GameController.BS names (Bullet.BS_* feed
// it), and the quick chat (DialogSystem's buttons), the emoji shown over a hero (EmojiShow) and the floating buff
// texts (messagesystem). The taunt bubbles need nothing here: each hero adds its Dialog, and BubblePool loads
// UIPanel/UIItem/Bubble under the HP layer.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    /// <summary>The bullet screen on the canvas, with its Screenbullet prefab, as GameController.BS.</summary>
    static void BulletScreen(GameObject canvas, GameObject controller)
    {
        GameObject screen = Node("BulletScreen", canvas, "Bulletscreen");
        Set(screen, "Bulletscreen", "Bullet", PrefabLoader.Build(JObject.Parse(
            "{\"name\":\"Screenbullet\",\"rect\":true,\"components\":[{\"type\":\"Text\"},{\"type\":\"Screenbullet\",\"fields\":{\"text\":{\"ref\":\"\"}}}]}")));
        Set(screen, "Bulletscreen", "colorlist", new List<Color>());
        Set(controller, "GameController", "BS", screen);
    }

    /// <summary>The bullet screen, the quick chat button with its four lines on the UI, the emoji and the buff texts
    /// over the heroes.</summary>
    static void BattleChat(GameObject canvas, GameObject controller)
    {
        BulletScreen(canvas, controller);
        GameObject dialog = Node("DialogSystem", canvas.transform.Find("UI").gameObject);
        Button("btnDialog", dialog, "");
        for (int i = 0; i < 4; i++)
        {
            Button("Button" + i, dialog, "");
        }
        Add(dialog, "DialogSystem");

        GameObject vice = canvas.transform.Find("ViceCanvas").gameObject;
        GameObject emoji = Node("EmojiShow", vice);
        Node("Image", emoji).AddComponent<UnityEngine.UI.Image>();
        Label("Text", emoji, "");
        Add(emoji, "EmojiShow");
        Add(emoji, "animate");

        Node("MessageSystem", vice, "messagesystem");
    }
}
