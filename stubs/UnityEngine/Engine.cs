// Stand-in for the Unity engine's player loop: the frame loop, messages, Invoke, coroutines, Instantiate, Destroy and scene loading that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Timed { public MonoBehaviour owner; public string method; public IEnumerator routine; public float due; public int frame; }
        class PendingDestroy { public Object obj; public float due; }
        class PendingLoad { public string scene; public bool additive; public AsyncOperation op; }

        internal static List<GameObject> sObjects = new List<GameObject>();
        static Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
        internal static Dictionary<string, Object> sAssets = new Dictionary<string, Object>();
        static List<Timed> sInvokes = new List<Timed>(), sCoroutines = new List<Timed>();
        static List<PendingDestroy> sDestroys = new List<PendingDestroy>();
        static List<PendingLoad> sLoads = new List<PendingLoad>();
        static Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
        static int sBuilding, sFrame;

        public static string DataFolder = "save";
        public static string CurrentScene = "";
        public static int ErrorCount;
        public static bool QuitRequested;
        public static List<string> Log = new List<string>();
        public static Action<string> Output = Console.WriteLine;

        /// <summary>A fresh engine over the given data folder: no objects, scenes or assets, time at 0.</summary>
        public static void Reset(string dataFolder)
        {
            sObjects.Clear(); sScenes.Clear(); sAssets.Clear(); sInvokes.Clear(); sCoroutines.Clear();
            sDestroys.Clear(); sLoads.Clear(); Log.Clear();
            sBuilding = 0; sFrame = 0; ErrorCount = 0; QuitRequested = false; CurrentScene = "";
            DataFolder = dataFolder;
            System.IO.Directory.CreateDirectory(dataFolder);
            Time.Reset(); Input.EndFrame(); Input.mousePosition = Vector3.zero; Input.sButtons.Clear();
            // Screen size is fixed here at 960 by 640, where Unity reports the real size of the
            // window.
            Screen.width = 960; Screen.height = 640;
            Application.systemLanguage = SystemLanguage.English; Application.sLogCallback = null;
            PlayerPrefs.Load(); Resources.sCache.Clear();
        }

        public static void RegisterScene(string name, Action build) { sScenes[name] = build; }
        internal static bool HasScene(string name) { return sScenes.ContainsKey(name); }

        /// <summary>Registers a prefab template or other asset for Resources.Load; a GameObject becomes no scene object.</summary>
        public static void RegisterAsset(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null)
            {
                go.transform.parent = null;
                go.mAsset = true;
                foreach (GameObject o in Subtree(go)) sObjects.Remove(o);
            }
            sAssets[path] = asset;
        }

        /// <summary>Runs build with waking held back, then wakes whatever it made (Awake and OnEnable).</summary>
        public static void Build(Action build)
        {
            sBuilding++;
            try { build(); }
            finally { sBuilding--; }
            foreach (GameObject go in Roots()) Sync(go);
        }

        public static void LoadFirstScene(string name)
        {
            CurrentScene = name;
            Build(sScenes[name]);
        }

        internal static AsyncOperation LoadScene(string name, bool additive)
        {
            PendingLoad load = new PendingLoad { scene = name, additive = additive, op = new AsyncOperation() };
            sLoads.Add(load);
            return load.op;
        }

        /// <summary>One frame of the given real step: Start, Update, Invoke, coroutines, LateUpdate, then destroys and scene loads.</summary>
        public static void Step(float dt)
        {
            sFrame++;
            Time.Advance(dt);
            List<Behaviour> list = Running();
            foreach (Behaviour b in list) if (Runs(b) && !b.mStarted) { b.mStarted = true; Call(b, "Start"); }
            foreach (Behaviour b in list) if (Runs(b) && b.mStarted) Call(b, "Update");
            foreach (Timed t in sInvokes.ToArray())
            {
                if (t.due > Time.time || !sInvokes.Contains(t)) continue;
                sInvokes.Remove(t);
                if (t.owner) Call(t.owner, t.method);
            }
            foreach (Timed t in sCoroutines.ToArray())
            {
                if (!t.owner || !t.owner.gameObject.activeInHierarchy) { sCoroutines.Remove(t); continue; }
                if (t.due <= Time.time && t.frame < sFrame && sCoroutines.Contains(t)) Resume(t);
            }
            foreach (Behaviour b in Running()) if (Runs(b) && b.mStarted) Call(b, "LateUpdate");
            foreach (PendingDestroy d in sDestroys.ToArray())
            {
                if (d.due > Time.time) continue;
                sDestroys.Remove(d);
                DestroyNow(d.obj);
            }
            foreach (PendingLoad load in sLoads.ToArray())
            {
                sLoads.Remove(load);
                if (!load.additive)
                    foreach (GameObject go in Roots()) if (!go.mKeep) DestroyNow(go);
                CurrentScene = load.scene;
                Build(sScenes[load.scene]);
                load.op.isDone = true;
            }
            Input.EndFrame();
        }

        static bool Runs(Behaviour b) { return !b.mDestroyed && b.mAwoken && b.enabled && b.gameObject.activeInHierarchy; }

        static List<Behaviour> Running()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in ActiveObjects())
                foreach (Component c in go.mComponents) if (c is MonoBehaviour) list.Add((Behaviour)c);
            return list;
        }

        internal static List<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in sObjects) if (go.transform.parent == null) roots.Add(go);
            return roots;
        }

        static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject> { go };
            foreach (Transform t in go.transform) list.AddRange(Subtree(t.gameObject));
            return list;
        }

        /// <summary>Active scene objects, depth first from the roots in the order they were made.</summary>
        internal static List<GameObject> ActiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in Roots()) AddActive(root, list);
            return list;
        }
        static void AddActive(GameObject go, List<GameObject> list)
        {
            if (!go.activeSelf) return;
            list.Add(go);
            foreach (Transform t in go.transform) AddActive(t.gameObject, list);
        }

        internal static GameObject Find(string path)
        {
            // The leading slash is trimmed away, so a path such as "/Name" matches an object with
            // that name at any depth in this stub. Unity matches only a root object for a path
            // that starts with a slash.
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in ActiveObjects())
            {
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 1; i >= 0 && match; i--, t = t == null ? null : t.parent)
                    match = t != null && t.name == parts[i];
                if (match) return go;
            }
            return null;
        }

        /// <summary>Brings each behaviour under go in line with its object's activity: Awake once, OnEnable and OnDisable on each change.</summary>
        internal static void Sync(GameObject go)
        {
            if (sBuilding > 0 || !go.IsLive) return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.mComponents.ToArray())
            {
                Behaviour b = c as MonoBehaviour;
                if (b == null || b.mDestroyed) continue;
                if (active && !b.mAwoken) { b.mAwoken = true; Call(b, "Awake"); }
                bool on = active && b.enabled && !b.mDestroyed;
                if (on && !b.mEnableCalled) { b.mEnableCalled = true; Call(b, "OnEnable"); }
                else if (!on && b.mEnableCalled) { b.mEnableCalled = false; Call(b, "OnDisable"); }
            }
            foreach (Transform t in go.transform) Sync(t.gameObject);
        }

        static MethodInfo FindMethod(Type type, string name, bool hasArg)
        {
            string key = type.FullName + "." + name + hasArg;
            MethodInfo found;
            if (sMethods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name != name || count > 1 || m.IsGenericMethod) continue;
                    if (found == null || count == (hasArg ? 1 : 0)) found = m;
                }
            sMethods[key] = found;
            return found;
        }

        /// <summary>Calls a script's method by name as Unity's messages do; an exception is printed and counted, and the loop goes on.</summary>
        internal static bool Call(Component target, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = FindMethod(target.GetType(), name, hasArg);
            if (m == null) return false;
            try
            {
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    Type p = m.GetParameters()[0].ParameterType;
                    if (arg == null) arg = p.IsValueType ? Activator.CreateInstance(p) : null;
                    else if (!p.IsInstanceOfType(arg)) arg = Convert.ChangeType(arg, p);
                    args = new object[] { arg };
                }
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e) { ReportException(e.InnerException); }
            catch (InvalidCastException e) { ReportException(e); }
            return true;
        }

        public static void ReportException(Exception e)
        {
            ErrorCount++;
            string stack = string.Join("\n", Array.FindAll((e.StackTrace ?? "").Split('\n'), l => !l.Contains("System.Reflection") && !l.Contains("InvokeStub_")));
            Print(e.GetType().Name + ": " + e.Message + "\n" + stack.TrimEnd());
            Application.Callback(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception);
        }

        public static void Print(string line)
        {
            Log.Add(line);
            if (Output != null) Output(line);
        }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (Component c in go.mComponents.ToArray())
                    if (c is MonoBehaviour && !c.mDestroyed) received |= Call(c, name, value, value != null);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver on " + go.name + "!");
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            sInvokes.Add(new Timed { owner = owner, method = method, due = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            sInvokes.RemoveAll(t => ReferenceEquals(t.owner, owner) && t.method == method);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Timed t = new Timed { owner = owner, routine = routine };
            sCoroutines.Add(t);
            Resume(t);
            return new Coroutine();
        }
        static void Resume(Timed t)
        {
            bool more;
            try { more = t.routine.MoveNext(); }
            catch (Exception e) { ReportException(e); more = false; }
            if (!more) { sCoroutines.Remove(t); return; }
            WaitForSeconds wait = t.routine.Current as WaitForSeconds;
            t.due = Time.time + (wait == null ? 0 : wait.mSeconds);
            t.frame = sFrame;
        }

        internal static void QueueDestroy(Object obj, float seconds)
        {
            sDestroys.Add(new PendingDestroy { obj = obj, due = Time.time + seconds });
        }

        static void DestroyNow(Object obj)
        {
            if (obj.mDestroyed) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                go.transform.parent = null;
                foreach (GameObject o in Subtree(go)) Destroyed(o);
            }
            else if (comp != null)
            {
                // Destroying a Transform takes its whole GameObject in this stub. Unity refuses to
                // destroy a Transform and logs an error instead.
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                Gone(comp);
                comp.gameObject.mComponents.Remove(comp);
            }
            else obj.mDestroyed = true;
        }
        static void Destroyed(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray()) Gone(c);
            go.mDestroyed = true;
            sObjects.Remove(go);
        }
        static void Gone(Component c)
        {
            Behaviour b = c as MonoBehaviour;
            if (b != null && b.mEnableCalled) { b.mEnableCalled = false; Call(b, "OnDisable"); }
            if (b != null && b.mAwoken) Call(b, "OnDestroy");
            c.mDestroyed = true;
            sInvokes.RemoveAll(t => ReferenceEquals(t.owner, c));
        }

        internal static Object Instantiate(Object original)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
            if (source == null)
            {
                Object asset = (Object)Activator.CreateInstance(original.GetType());
                CopyFields(original, asset, typeof(Object), new Dictionary<Object, Object>());
                return asset;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            sBuilding++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, typeof(Component), map);
                copy.name = source.name + "(Clone)";
            }
            finally { sBuilding--; }
            Sync(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.mActiveSelf = source.mActiveSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localScale = source.transform.localScale;
            t.localEulerAngles = source.transform.localEulerAngles;
            t.parent = parent;
            foreach (Component c in source.mComponents)
            {
                if (c is Transform) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform) CloneTree(child.gameObject, t, map);
            return copy;
        }

        static readonly object Skip = new object();

        static void CopyFields(object from, object to, Type stop, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != stop; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    object v = CopyValue(f.GetValue(from), map);
                    if (v != Skip) f.SetValue(to, v);
                }
        }

        /// <summary>A field's value as Unity's serialisation copies it: references into the copied tree point at the copies.</summary>
        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            Object o = v as Object;
            if (o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            Array array = v as Array;
            if (array != null)
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), map), i);
                return result;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v) list.Add(CopyValue(item, map));
                return list;
            }
            if (!type.IsSerializable || (type.Namespace ?? "").StartsWith("System") || typeof(Delegate).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null) return Skip;
            object copy = Activator.CreateInstance(type);
            CopyFields(v, copy, typeof(object), map);
            return copy;
        }
    }
}
