// The typed commands of the start: show [path], click <path>, press (or hold) <path> [frames] [dx dy], touch <path> [frames] [dx dy],
// type <path> <text>, slide <path> <value>, key <KeyCode> [frames], wait <frames>, scene <name>, seed <n>, quit.
// A path is GameObject names joined by '/'.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Shell
{
    readonly TextWriter output;

    public Shell(TextWriter output) { this.output = output; }

    /// <summary>Runs one command line; false on quit.</summary>
    public bool Run(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
        try
        {
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "show":
                    Show(parts.Length > 1 ? line.Trim().Substring(5).Trim() : null);
                    break;
                case "click":
                    Click(Need(Rest(line)));
                    Engine.Step();
                    break;
                case "press":
                case "hold":
                    Press(line);
                    break;
                case "touch":
                    Touch(line);
                    break;
                case "type":
                    Type(parts);
                    Engine.Step();
                    break;
                case "slide":
                    Need(parts[1]).GetComponent<Slider>().value = float.Parse(parts[2]);
                    Engine.Step();
                    break;
                case "key":
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true);
                    int frames = parts.Length > 2 ? int.Parse(parts[2]) : 1;
                    Input.Press(key);
                    Engine.Run(frames);
                    Input.Release(key);
                    Engine.Step();
                    break;
                case "wait":
                    Engine.Run(parts.Length > 1 ? int.Parse(parts[1]) : 1);
                    break;
                case "seed":
                    // Seeds the engine's Random (Random.InitState), so that the duel's random heroes are known.
                    UnityEngine.Random.InitState(int.Parse(parts[1]));
                    break;
                case "scene":
                    // Opens a registered scene by name, as Unity's editor opens a scene to play it.
                    if (!Engine.HasScene(parts[1])) throw new ArgumentException("no scene " + parts[1]);
                    Engine.LoadSceneNow(parts[1]);
                    Engine.Step();
                    break;
                default:
                    output.WriteLine("unknown command: " + parts[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            output.WriteLine("error: " + e.Message);
        }
        return true;
    }

    static string Rest(string line)
    {
        string t = line.Trim();
        int i = t.IndexOf(' ');
        return i < 0 ? "" : t.Substring(i + 1).Trim();
    }

    /// <summary>A touch held on an object for some frames, dragged by (dx, dy) screen points after the first frame
    /// if given, then lifted (the finger leaves it: pointer up and exit).</summary>
    /// <summary>A finger on a 3D object as the camera sees it (Input's mouse, for scripts that raycast from it): put
    /// down on the object's collider, held for some frames while it moves by dx, dy (screen units), then lifted.</summary>
    void Touch(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        GameObject go = Need(parts[1]);
        int frames = parts.Length > 2 ? int.Parse(parts[2]) : 1;
        var culture = System.Globalization.CultureInfo.InvariantCulture;
        Vector3 move = parts.Length > 4 ? new Vector3(float.Parse(parts[3], culture), float.Parse(parts[4], culture), 0) : Vector3.zero;
        Collider collider = go.GetComponent<Collider>();
        Vector3 start = Camera.main.WorldToScreenPoint(collider != null ? collider.bounds.center : go.transform.position);
        Input.mousePosition = new Vector3(start.x, start.y, 0);
        Input.Press(KeyCode.Mouse0);
        Engine.Step();
        for (int i = 1; i < frames; i++)
        {
            Input.mousePosition = new Vector3(start.x, start.y, 0) + move * i / Math.Max(1, frames - 1);
            Engine.Step();
        }
        Input.Release(KeyCode.Mouse0);
        Engine.Step();
    }

    void Press(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        GameObject go = Need(parts[1]);
        int frames = parts.Length > 2 ? int.Parse(parts[2]) : 1;
        var data = new PointerEventData { pointerPress = go };
        if (!ExecuteEvents.Execute<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown((PointerEventData)d)))
            throw new InvalidOperationException(go.name + " takes no touch");
        Engine.Step();
        if (parts.Length > 4) data.position += new Vector2(float.Parse(parts[3], System.Globalization.CultureInfo.InvariantCulture), float.Parse(parts[4], System.Globalization.CultureInfo.InvariantCulture));
        Engine.Run(frames - 1);
        ExecuteEvents.Execute<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp((PointerEventData)d));
        ExecuteEvents.Execute<IPointerExitHandler>(go, data, (h, d) => h.OnPointerExit((PointerEventData)d));
        Engine.Step();
    }

    void Type(string[] parts)
    {
        GameObject go = Need(parts[1]);
        go.GetComponent<InputField>().Type(parts.Length > 2 ? parts[2] : "");
    }

    /// <summary>The active object at a path of names from a root object.</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Trim('/').Split('/');
        foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
        {
            if (root.name != names[0]) continue;
            Transform t = names.Length == 1 ? root.transform : root.transform.Find(string.Join("/", names.Skip(1)));
            if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
        }
        return null;
    }

    static GameObject Need(string path)
    {
        GameObject go = Find(path);
        if (go == null) throw new ArgumentException("no active object at " + path);
        return go;
    }

    /// <summary>The pointer pressed on an object and held for some frames, then lifted off it (a held button).</summary>
    /// <summary>A click as a player makes it: the button or toggle answers, and so do the pointer handlers.</summary>
    public static void Click(GameObject go)
    {
        var button = go.GetComponent<Button>();
        var toggle = go.GetComponent<Toggle>();
        bool any = button != null || toggle != null;
        // A scale of 0 on it or a parent leaves it no area on the screen: no touch reaches it.
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.localScale == Vector3.zero) throw new InvalidOperationException(go.name + " is hidden (scale 0)");
        if (button != null && !button.Click()) throw new InvalidOperationException(go.name + " is not interactable");
        if (toggle != null) toggle.Click();
        var data = new PointerEventData { pointerPress = go, pointerCurrentRaycast = new RaycastResult { gameObject = go } };
        any |= ExecuteEvents.Execute<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown((PointerEventData)d));
        any |= ExecuteEvents.Execute<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp((PointerEventData)d));
        any |= ExecuteEvents.Execute<IPointerClickHandler>(go, data, (h, d) => h.OnPointerClick((PointerEventData)d));
        if (!any) throw new InvalidOperationException(go.name + " takes no click");
    }

    void Show(string path)
    {
        if (path == null)
        {
            output.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
                if (root.activeSelf) Print(root, root.name, 0);
        }
        else Print(Need(path), path, 0);
    }

    void Print(GameObject go, string path, int depth)
    {
        string extra = "";
        var text = go.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text)) extra += " \"" + text.text.Replace("\n", "\\n") + "\"";
        var input = go.GetComponent<InputField>();
        if (input != null) extra += " [input: \"" + input.text + "\"]";
        if (go.GetComponent<Button>() != null) extra += " [button]";
        var toggle = go.GetComponent<Toggle>();
        if (toggle != null) extra += toggle.isOn ? " [toggle on]" : " [toggle off]";
        var slider = go.GetComponent<Slider>();
        if (slider != null) extra += " [slider " + slider.value + "]";
        if (!(go.transform is RectTransform) && go.transform.parent == null)
            extra += string.Format(System.Globalization.CultureInfo.InvariantCulture, " @({0:0.##}, {1:0.##})", go.transform.position.x, go.transform.position.y);
        if (go.transform.localScale == Vector3.zero) extra += " [scale 0]";
        output.WriteLine(new string(' ', depth * 2) + path + extra);
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf) Print(child.gameObject, path + "/" + child.name, depth + 1);
    }
}
