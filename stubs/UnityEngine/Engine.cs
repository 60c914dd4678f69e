// Stand-in for the Unity engine's player loop (not Unity): the host builds scenes, advances game time
// frame by frame, presses keys and sends the engine's messages; the scripts run as Unity runs them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingLevel;
        static bool building;

        /// <summary>The host's part: builds the named scene's objects when a level loads.</summary>
        public static Action<string> SceneBuilder;

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        /// <summary>Destroys every object, drops pending calls and keys, and sets the clock back to 0.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            invokes.Clear();
            doomed.Clear();
            pendingLevel = null;
            Application.loadedLevelName = "";
            Time.time = 0f;
            Time.timeScale = 1f;
            Input.keysDown.Clear();
        }

        /// <summary>Unloads the scene, then has SceneBuilder build the named one; Awake runs once all of it stands.</summary>
        public static void LoadScene(string name)
        {
            pendingLevel = null;
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            Application.loadedLevelName = name;
            building = true;
            try { SceneBuilder(name); }
            finally { building = false; }
            foreach (GameObject root in roots.ToArray()) AwakeTree(root);
        }

        /// <summary>Takes a built object out of the scene, as a prefab that Instantiate copies.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            RemoveRoot(go);
            return go;
        }

        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

        /// <summary>One frame of dt seconds of real time: audio, Start, Update, LateUpdate, Invoke, Destroy, level load.</summary>
        public static void Frame(float dt)
        {
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Component[] live = Object.FindObjectsOfType<Component>();
            foreach (Component c in live)
                if (c is AudioSource source && !c.destroyed) source.Advance(dt);
            foreach (Component c in live)
                if (c is MonoBehaviour mb && !mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            foreach (string message in new[] { "Update", "LateUpdate" })
                foreach (Component c in live)
                    if (c is MonoBehaviour mb && mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, message);
            foreach (Invocation call in invokes.ToArray())
                if (call.due <= Time.time && invokes.Remove(call) && !call.target.destroyed) Call(call.target, call.method);
            Input.keysDown.Clear();
            foreach (KeyValuePair<Object, float> entry in doomed.ToArray())
                if (entry.Value <= Time.time && doomed.Remove(entry)) DestroyNow(entry.Key);
            if (pendingLevel != null) LoadScene(pendingLevel);
        }

        /// <summary>Frames of step seconds until the given game time has passed.</summary>
        public static void Run(float seconds, float step = 1f / 30f)
        {
            for (; seconds > 1e-5f; seconds -= step) Frame(Math.Min(step, seconds));
        }

        public static void Quit()
        {
            foreach (GameObject go in SceneObjects()) Send(go, "OnApplicationQuit");
        }

        public static void Pause(bool paused)
        {
            foreach (GameObject go in SceneObjects()) Send(go, "OnApplicationPause", paused);
        }

        /// <summary>The audio thread's call: the object's filters process the buffer in place.</summary>
        public static void AudioFilterRead(GameObject go, float[] data, int channels)
        {
            Send(go, "OnAudioFilterRead", data, channels);
        }

        /// <summary>Runs the named method on every script of the object that has it, as SendMessage does.</summary>
        public static void Send(GameObject go, string message, params object[] args)
        {
            // Inactive objects get the message too, whereas Unity's SendMessage sends nothing to
            // an inactive object.
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Call(mb, message, args);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go)) roots.Add(go);
            go.sceneRoot = true;
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
            go.sceneRoot = false;
        }

        internal static void RequestLoad(string name) { pendingLevel = name; }

        /// <summary>The active objects of the loaded scene, parents before their children.</summary>
        internal static IEnumerable<GameObject> SceneObjects()
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) Collect(root, found);
            return found;
        }

        static void Collect(GameObject go, List<GameObject> found)
        {
            if (!go.activeSelf) return;
            found.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, found);
        }

        internal static void Added(Component c)
        {
            if (!building && c.gameObject.activeInHierarchy) Awake(c);
        }

        internal static void AwakeTree(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) Awake(c);
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        static void Awake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                // Unity sends this to each script just after its Awake.
                Call(mb, "OnApplicationPause", false);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(call => call.target == target && call.method == method);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                RemoveRoot(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                c.gameObject.components.Remove(c);
                invokes.RemoveAll(call => call.target == c);
            }
            obj.destroyed = true;
        }

        internal static Object Instantiate(Object original)
        {
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try { copy = Copy(source, null); }
            finally { building = wasBuilding; }
            AwakeTree(copy);
            return original is Component ? copy.GetComponent(original.GetType()) : copy;
        }

        static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name + (parent == null ? "(Clone)" : ""), source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            // Only position, scale and angles are copied, so a RectTransform's anchoredPosition3D
            // starts at zero. Unity's copy keeps every transform value.
            copy.transform.position = source.transform.position;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                // MemberwiseClone shares every field with the original, so a clone's references to
                // objects and lists of the prefab still point at the prefab's own. Unity's
                // Instantiate points references within the copied hierarchy at the copies and
                // copies serialized lists.
                Component clone = (Component)c.Clone();
                clone.owner = copy;
                if (clone is MonoBehaviour mb) mb.awoken = mb.started = false;
                copy.components.Add(clone);
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Transform child in source.transform.children.ToArray()) Copy(child.gameObject, copy.transform);
            return copy;
        }

        static void Call(MonoBehaviour target, string method, params object[] args)
        {
            MethodInfo info = Find(target.GetType(), method, args.Length);
            if (info == null) return;
            try { info.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static MethodInfo Find(Type type, string method, int argCount)
        {
            string key = type.FullName + ":" + method + ":" + argCount;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == method && m.GetParameters().Length == argCount) { found = m; break; }
            methods[key] = found;
            return found;
        }
    }
}
