// The start's commands: the engine's input and screen (wait, tap, click, back, pause, resume,
// show, load, quit), run on the one frame loop. The tests drive the game through the same class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Commands
{
    // The object that a finger on the battle field touches.
    public const string TapTarget = "TapButton";

    // A new engine with the Main scene built, as when the app starts.
    public static void Start()
    {
        FrameLoop.Reset();
        MainScene.RegisterAssets();
        SceneManager.Register("Main", MainScene.Build);
        ToolScenes.Register();
        SceneManager.Load("Main");
        FrameLoop.Step();
    }

    // Runs one command line; false when the program should end.
    public static bool Run(string line, TextWriter output)
    {
        var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
        var argument = parts.Length > 1 ? parts[1].Trim() : null;
        switch (parts[0])
        {
            case "wait": FrameLoop.Run(float.Parse(argument ?? "1", CultureInfo.InvariantCulture)); break;
            case "tap": for (var i = 0; i < int.Parse(argument ?? "1"); i++) Tap(); break;
            case "click": Click(argument ?? "", output); break;
            case "back": Input.PressKey(KeyCode.Escape); FrameLoop.Step(); break;
            case "pause": FrameLoop.Pause(true); FrameLoop.Step(); break;
            case "resume": FrameLoop.Pause(false); FrameLoop.Step(); break;
            case "show": Show(argument, output); break;
            case "load": Application.LoadLevel(argument); FrameLoop.Step(); break;
            case "quit": FrameLoop.Quit(); return false;
            default: output.WriteLine("unknown command: " + parts[0]); break;
        }
        return !Application.isQuitting;
    }

    static void Tap()
    {
        var target = GameObject.Find(TapTarget);
        // A disabled Image takes no raycast: under the tutorial's blocker the finger hits nothing.
        if (target != null && !target.GetComponent<UnityEngine.UI.Image>().enabled) target = null;
        var position = new Vector2(Screen.width / 2f, Screen.height / 2f);
        // A story playing covers the field: the finger lands on its full-screen Click button.
        var story = GameObject.Find("StoryPlayer(Clone)");
        if (story != null) { ExecuteEvents.Press(story.transform.Find("Click").gameObject, position); FrameLoop.Step(); return; }
        var data = new PointerEventData(EventSystem.current) { position = position };
        if (target != null) ExecuteEvents.Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
        Input.Tap(position);
        if (target != null) ExecuteEvents.Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
        FrameLoop.Step();
        if (target != null) ExecuteEvents.Send<IPointerExitHandler>(target, h => h.OnPointerExit(data));
    }

    // Presses the k-th active clickable object of that name; without one, the debug overlay's
    // button of that label.
    static void Click(string argument, TextWriter output)
    {
        var name = argument;
        var k = 1;
        var hash = argument.LastIndexOf('#');
        if (hash > 0 && int.TryParse(argument.Substring(hash + 1), out k)) name = argument.Substring(0, hash); else k = 1;
        var target = Clickables(FrameLoop.RootGameObjects()).Where(g => g.name == name).Skip(k - 1).FirstOrDefault();
        if (target == null)
        {
            if (!GUI.Drawn.Any(d => d.EndsWith(": " + name))) { output.WriteLine("nothing to click: " + argument); return; }
            GUI.Press(name, k);
            FrameLoop.Step();
            return;
        }
        ExecuteEvents.Press(target, new Vector2(Screen.width / 2f, Screen.height / 2f));
        target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        // A UI Button's click already reaches a handler it is wired to; OnClick is NGUI's message.
        if (target.GetComponent<UnityEngine.UI.Button>() == null) target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        FrameLoop.Step();
    }

    static bool IsClickable(GameObject g)
    {
        return g.GetComponents<MonoBehaviour>().Any(c => c.enabled && (c is IEventSystemHandler
            || c.GetType().GetMethod("OnClick", Type.EmptyTypes) != null || HasOnPress(c.GetType())));
    }

    static bool HasOnPress(Type type)
    {
        for (; type.Assembly != typeof(MonoBehaviour).Assembly; type = type.BaseType)
            if (type.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic
                | System.Reflection.BindingFlags.DeclaredOnly).Any(m => m.Name == "OnPress" || m.Name == "OnClick")) return true;
        return false;
    }

    static IEnumerable<GameObject> Clickables(IEnumerable<GameObject> roots)
    {
        foreach (var root in roots)
            foreach (var g in Walk(root.transform))
                if (IsClickable(g)) yield return g;
    }

    static IEnumerable<GameObject> Walk(Transform t)
    {
        if (!t.gameObject.activeInHierarchy) yield break;
        yield return t.gameObject;
        foreach (Transform child in t)
            foreach (var g in Walk(child)) yield return g;
    }

    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    // What a screen would show: every active text and clickable object under the object of that
    // name (default the whole scene), then what the debug overlay drew.
    static void Show(string name, TextWriter output)
    {
        var roots = name == null ? FrameLoop.RootGameObjects()
            : FrameLoop.RootGameObjects().SelectMany(r => Walk(r.transform)).Where(g => g.name == name).Take(1);
        foreach (var g in roots.SelectMany(r => Walk(r.transform)))
        {
            foreach (var c in g.GetComponents<MonoBehaviour>().Where(c => c.enabled))
            {
                var text = c.GetType().GetProperty("text");
                if (text != null && text.PropertyType == typeof(string) && (c is UnityEngine.UI.Text || c.GetType().Namespace == "TMPro"))
                    output.WriteLine(PathOf(g.transform) + ": \"" + text.GetValue(c) + "\"");
            }
            if (IsClickable(g)) output.WriteLine(PathOf(g.transform) + " [click]" + (IsInteractable(g) ? "" : " (disabled)"));
        }
        if (name == null)
            foreach (var d in GUI.Drawn) output.WriteLine("gui " + d);
    }

    static bool IsInteractable(GameObject g)
    {
        var selectable = g.GetComponent<UnityEngine.UI.Selectable>();
        return selectable == null || selectable.IsInteractable();
    }
}
