// The device stand-in: the tablet's touch screen, joysticks, keys and AR camera. Each command is
// one line; the frame it sets runs at once.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Vuforia;

public static class Device
{
    public static void Run(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(' ');
        string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length + 1) : "";
        switch (words[0])
        {
            case "click":
                GameObject clicked = Find(words[1], Number(words, 2), o => o.GetComponent<IPointerClickHandler>() != null);
                if (clicked != null) clicked.GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData(EventSystem.current));
                break;
            case "type":
                GameObject field = Find(words[1], 1, o => o.GetComponent<TMP_InputField>() != null);
                if (field != null) field.GetComponent<TMP_InputField>().text = rest.Substring(words[1].Length).Trim();
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                break;
            case "axis":
                Input.SetAxis(words[1], Float(words[2]));
                break;
            case "tap":
                float x;
                if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                {
                    Input.Touch(new Vector2(x, Float(words[2])));
                }
                else
                {
                    GameObject tapped = Find(words[1], Number(words, 2), o => true);
                    if (tapped != null) Input.Touch(ToScreen(tapped.transform.position));
                }
                break;
            case "drag":
                Drag(rest.Substring(0, rest.LastIndexOf(' ')), words[words.Length - 1]);
                break;
            case "move":
                GameObject moved = Find(words[1], 1, o => true);
                if (moved != null) moved.transform.position = new Vector3(Float(words[2]), Float(words[3]), Float(words[4]));
                break;
            case "track":
                GameObject target = Find(words[1], 1, o => o.GetComponent<TrackableBehaviour>() != null);
                if (target != null) target.GetComponent<TrackableBehaviour>().SetStatus(words[2] == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NO_POSE);
                break;
            case "wait":
                int frames = (int)Math.Round(Float(words[1]) / Time.fixedDeltaTime);
                for (int i = 1; i < frames && !Application.HasQuit; i++) Engine.Step();
                break;
            case "screen":
                foreach (GameObject go in Engine.Objects)
                {
                    TMP_Text text = go.GetComponent<TMP_Text>();
                    TMP_InputField input = go.GetComponent<TMP_InputField>();
                    string shown = text != null ? text.text : input != null ? input.text : "";
                    if (go.activeInHierarchy && shown.Length > 0) output.WriteLine(go.name + ": " + shown.Replace("\n", " | "));
                }
                return;
            case "where":
                GameObject found = Find(words[1], Number(words, 2), o => true, false);
                if (found != null) output.WriteLine(found.name + " " + found.transform.position + (found.activeInHierarchy ? " active" : " inactive"));
                return;
            default:
                if (line.Trim().Length > 0) output.WriteLine("unknown command: " + line);
                return;
        }
        Engine.Step();
    }

    private static int Number(string[] words, int index)
    {
        return words.Length > index ? int.Parse(words[index]) : 1;
    }

    private static float Float(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>The n-th object of that name (active ones only, unless said).</summary>
    public static GameObject Find(string name, int n, Func<GameObject, bool> match, bool activeOnly = true)
    {
        GameObject found = Engine.Objects.Where(o => o.name == name && (!activeOnly || o.activeInHierarchy) && match(o)).Skip(n - 1).FirstOrDefault();
        if (found == null) Console.WriteLine("no " + name);
        return found;
    }

    /// <summary>The screen point that the main camera shows a world point at.</summary>
    public static Vector2 ToScreen(Vector3 world)
    {
        Camera camera = Camera.main;
        float perPixel = 2 * camera.orthographicSize / Screen.height;
        Vector3 d = world - camera.transform.position;
        return new Vector2(Screen.width / 2f + Vector3.Dot(d, camera.transform.right) / perPixel, Screen.height / 2f + Vector3.Dot(d, camera.transform.up) / perPixel);
    }

    /// <summary>Drags the bubble showing the text onto the named object and lets go.</summary>
    private static void Drag(string text, string targetName)
    {
        TMP_Text label = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<TMP_Text>())
            .FirstOrDefault(t => t != null && t.text == text && t.GetComponentInParent<IDragHandler>() != null);
        GameObject target = Find(targetName, 1, o => true);
        if (label == null || target == null) return;
        GameObject bubble = ((Component)label.GetComponentInParent<IDragHandler>()).gameObject;
        PointerEventData data = new PointerEventData(EventSystem.current) { pointerDrag = bubble, position = target.transform.position };
        bubble.GetComponent<IBeginDragHandler>().OnBeginDrag(data);
        bubble.GetComponent<IDragHandler>().OnDrag(data);
        Engine.Step();
        bubble.GetComponent<IEndDragHandler>().OnEndDrag(data);
    }
}
