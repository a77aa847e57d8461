// The host's scene-building helpers: objects, scripted objects with their widget fields filled by children, buttons and labels.
using System;
using System.Reflection;
using UnityEngine;

public static class Make
{
    /// <summary>A new object under parent at local x, y.</summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
    {
        return Obj(name, parent, x, y).AddComponent<T>();
    }

    /// <summary>A scripted object whose empty public fields of a widget type (NGUI types, GameObject, Transform) each get a child named after the field.</summary>
    public static T Script<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
    {
        T script = Add<T>(name, parent, x, y);
        Fill(script);
        return script;
    }

    public static void Fill(Component script)
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(script) != null) continue;
            Type t = f.FieldType;
            if (t == typeof(GameObject)) f.SetValue(script, Obj(f.Name, script.transform));
            else if (t == typeof(Transform)) f.SetValue(script, Obj(f.Name, script.transform).transform);
            else if (typeof(Component).IsAssignableFrom(t) && t.Namespace == null && t.Name.StartsWith("UI"))
                f.SetValue(script, Obj(f.Name, script.transform).AddComponent(t));
        }
    }

    /// <summary>A tappable object of the given size that sends function to target on OnClick (UIButtonMessage).</summary>
    public static GameObject Button(string name, Transform parent, GameObject target, string function, float x = 0, float y = 0, float w = 100, float h = 60)
    {
        GameObject go = Obj(name, parent, x, y);
        Box(go, w, h);
        UIButtonMessage message = go.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = function;
        return go;
    }

    /// <summary>The same with a caption label.</summary>
    public static GameObject Button(string name, Transform parent, GameObject target, string function, float x, float y, string caption, float w = 100, float h = 60)
    {
        GameObject go = Button(name, parent, target, function, x, y, w, h);
        Label("Label", go.transform, caption);
        return go;
    }

    /// <summary>A screen's UIRoot, scaled by AutoScale.</summary>
    public static Transform Root()
    {
        UIRoot root = Add<UIRoot>("UIRoot");
        root.gameObject.AddComponent<AutoScale>();
        return root.transform;
    }

    public static void Put(Component c, Transform parent, float x, float y, float z = 0)
    {
        c.transform.parent = parent;
        c.transform.localPosition = new Vector3(x, y, z);
    }

    public static Collider Box(GameObject go, float w, float h)
    {
        Collider c = go.AddComponent<Collider>();
        c.size = new Vector3(w, h, 1);
        return c;
    }

    public static UILabel Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        UILabel label = Add<UILabel>(name, parent, x, y);
        label.text = text;
        return label;
    }

    public static T Asset<T>(string path, T asset) where T : UnityEngine.Object
    {
        Engine.RegisterAsset(path, asset);
        return asset;
    }
}
