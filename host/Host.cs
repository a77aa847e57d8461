// The host's frame loop and typed commands (DESIGN section 6): wait, click, touch, press, move, release, key, text, look.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Drives the game without a real player, one fixed step of a thirtieth of a second at a time.
/// Start resets the game's statics and the engine, registers every scene and loads Boot. The input
/// methods either send NGUI-style OnPress and OnClick messages directly, or set the mouse and find
/// the target with a camera raycast. Press and Release share sPressed, so a Press is expected
/// before its Release. Command parses one text line into these calls.
/// </summary>
public static class Host
{
    public const float FrameStep = 1f / 30;
    /// <summary>
    /// The static fields' values as they were when Start first ran, keyed by field.
    /// </summary>
    static Dictionary<FieldInfo, object> sStatics;

    /// <summary>A fresh engine over dataFolder, the game's statics as at first start, every scene and asset registered, the boot scene built.</summary>
    public static void Start(string dataFolder)
    {
        // The statics are restored before the engine is reset, so the new run starts from the
        // first run's values.
        RestoreStatics();
        Engine.Reset(dataFolder);
        Engine.RegisterScene("Boot", BootScene.Build);
        MenuScenes.Register();
        BattleScenes.Register();
        ChooseScenes.Register();
        Engine.LoadFirstScene("Boot");
    }

    static void RestoreStatics()
    {
        // The snapshot is taken only once. Constants, readonly fields and fields of open generic
        // types are left out, since they cannot be set or read here.
        if (sStatics == null)
        {
            sStatics = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(GameManager).Assembly.GetTypes())
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly && !t.ContainsGenericParameters) sStatics[f] = f.GetValue(null);
        }
        foreach (KeyValuePair<FieldInfo, object> pair in sStatics) pair.Key.SetValue(null, pair.Value);
    }

    public static void Frames(int count)
    {
        // The loop stops early once the engine asks to quit.
        for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Step(FrameStep);
    }

    /// <summary>
    /// The time is rounded to whole frames with a minimum of one: 0.5 s gives 15 frames, and 0
    /// gives 1.
    /// </summary>
    public static void Wait(float seconds) { Frames(Math.Max(1, (int)Math.Round(seconds / FrameStep))); }

    /// <summary>A tap on the active object found by name or path: OnPress down and up, then OnClick, then a frame.</summary>
    public static bool Click(string name)
    {
        // GameObject.Find sees only active objects. A miss is printed and returns false without
        // using a frame.
        GameObject go = GameObject.Find(name);
        if (go == null) { Engine.Print("no active object " + name); return false; }
        Tap(go);
        return true;
    }

    static void Tap(GameObject go)
    {
        // Down, up and click arrive in the same frame, without the pointer's position or a
        // raycast.
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Frames(1);
    }

    static GameObject HitAt(float x, float y)
    {
        Camera cam = Camera.main;
        RaycastHit hit;
        // Only the main camera is used, with a ray of at most 10000; with no camera or no hit the
        // result is null.
        if (cam != null && Physics.Raycast(cam.ScreenPointToRay(new Vector3(x, y, 0)), out hit, 10000)) return hit.collider.gameObject;
        return null;
    }

    /// <summary>The mouse down at a screen pixel for a frame, then up, with OnClick to the collider that took the press if the release is over it.</summary>
    public static void Touch(float x, float y)
    {
        Press(x, y);
        GameObject pressed = sPressed;
        Release();
        // OnClick is sent only when the same collider is still under the point after the release,
        // so a press on nothing never clicks.
        if (pressed != null && pressed == HitAt(x, y)) { pressed.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); Frames(1); }
    }

    static GameObject sPressed;
    public static void Press(float x, float y)
    {
        // The mouse position and button are set before the raycast and the frame, so scripts that
        // read Input during the frame see the press.
        Input.mousePosition = new Vector3(x, y, 0);
        Input.SetMouseButton(0, true);
        sPressed = HitAt(x, y);
        if (sPressed != null) sPressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        Frames(1);
    }

    public static void Move(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Frames(1);
    }

    public static void Release()
    {
        Input.SetMouseButton(0, false);
        // The press target is released even if the pointer has moved off it, and it is cleared so
        // a second Release sends nothing.
        if (sPressed) sPressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        sPressed = null;
        Frames(1);
    }

    public static void Key(KeyCode key)
    {
        Input.PressKey(key);
        Frames(1);
    }

    public static string Text(string name)
    {
        GameObject go = GameObject.Find(name);
        // Returns null when the object is missing or has no UILabel.
        UILabel label = go == null ? null : go.GetComponent<UILabel>();
        return label == null ? null : label.text;
    }

    /// <summary>The scene's name and every visible label with its text.</summary>
    public static List<string> Look()
    {
        List<string> lines = new List<string> { "scene " + Engine.CurrentScene };
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
            if (label.enabled && label.alpha > 0 && !string.IsNullOrEmpty(label.text)) lines.Add(Path(label.transform) + ": " + label.text);
        return lines;
    }

    static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

    public static bool Command(string line)
    {
        // Words are split on spaces; an empty line does nothing and counts as handled.
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        // Numbers use the invariant culture, so "0.5" parses the same everywhere. A command
        // missing one of its words throws instead of returning false.
        Func<int, float> num = i => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "wait": Wait(num(1)); return true;
            case "click": Click(w[1]); return true;
            case "touch": Touch(num(1), num(2)); return true;
            case "press": Press(num(1), num(2)); return true;
            case "move": Move(num(1), num(2)); return true;
            case "release": Release(); return true;
            case "key":
                KeyCode key;
                // Key names match the enum without regard to case; an unknown name returns false.
                if (!Enum.TryParse(w[1], true, out key)) return false;
                Key(key);
                return true;
            case "text": Engine.Print(w[1] + ": " + Text(w[1])); return true;
            case "look": foreach (string s in Look()) Engine.Print(s); return true;
        }
        // Any unknown command returns false.
        return false;
    }
}
