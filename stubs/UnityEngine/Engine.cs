// Stand-in for the Unity engine's player loop (UnityEngine): the live objects, Awake and Start,
// the update messages, coroutines, Invoke timers, Destroy, Instantiate and scene loading. The
// start program registers the scene builders and runs Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    public static class Engine
    {
        private class Timer
        {
            public MonoBehaviour owner;
            public string name;
            public float at, rate;
            public bool cancelled;
        }

        internal static readonly List<GameObject> Live = new List<GameObject>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Timer> timers = new List<Timer>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static readonly Dictionary<Type, List<FieldInfo>> serialized = new Dictionary<Type, List<FieldInfo>>();
        private static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>();
        private static int? pendingScene;
        private static bool building;
        internal static int frame;

        /// <summary>The live objects of the loaded scenes, in creation order.</summary>
        public static IEnumerable<GameObject> Objects
        {
            get { return Live.ToArray(); }
        }

        public static void RegisterScene(int buildIndex, Action builder)
        {
            builders[buildIndex] = builder;
        }

        /// <summary>Takes an object and its children out of the live scene, as a prefab asset.</summary>
        public static void MakePrefab(GameObject root)
        {
            root.prefab = true;
            Live.Remove(root);
            foreach (Transform child in root.transform.children) MakePrefab(child.gameObject);
        }

        /// <summary>Destroys every object, persistent ones too, and sets the clock to zero.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Live.ToArray()) DestroyNow(go);
            toDestroy.Clear();
            coroutines.Clear();
            timers.Clear();
            touching.Clear();
            pendingScene = null;
            frame = 0;
            Time.time = 0;
            Input.EndFrame();
            PlayerPrefs.DeleteAll();
            Application.HasQuit = false;
        }

        internal static void Register(GameObject go)
        {
            Live.Add(go);
        }

        internal static void RequestScene(int buildIndex)
        {
            pendingScene = buildIndex;
        }

        /// <summary>Unloads the scene and builds the one with that build index; Awake runs once the
        /// builder has set every field.</summary>
        public static void LoadScene(int buildIndex)
        {
            pendingScene = null;
            foreach (GameObject go in Live.ToArray())
            {
                if (go.transform.parent == null && !go.dontDestroyOnLoad && (go.hideFlags & HideFlags.DontSave) == 0) DestroyNow(go);
            }
            building = true;
            try
            {
                builders[buildIndex]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in Live.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.awoken) Awake(c);
                }
            }
            ProcessDestroys();
        }

        /// <summary>One frame: Start, FixedUpdate, triggers, Update, coroutines and timers, then
        /// Destroy and a pending scene load.</summary>
        public static void Step()
        {
            frame++;
            // Time advances by a fixed step each frame instead of by real time, and FixedUpdate
            // runs exactly once per frame, where Unity can run it zero or several times. With a
            // fixedDeltaTime of 0.02, frame 50 reads Time.time 1.
            Time.time = frame * Time.fixedDeltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            SendAll("FixedUpdate");
            RunCoroutines(2);
            Physics.Triggers(ref touching);
            // No LateUpdate is sent after Update, unlike in Unity.
            SendAll("Update");
            RunCoroutines(0);
            foreach (Timer t in timers.ToArray())
            {
                if (t.cancelled || Object.IsNull(t.owner))
                {
                    timers.Remove(t);
                }
                else if (Time.time >= t.at - 0.0001f)
                {
                    if (t.rate > 0) t.at += t.rate;
                    else timers.Remove(t);
                    Send(t.owner, t.name);
                }
            }
            RunCoroutines(1);
            Input.EndFrame();
            ProcessDestroys();
            if (pendingScene.HasValue) LoadScene(pendingScene.Value);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in Live.ToArray())
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb) list.Add(mb);
                }
            }
            return list;
        }

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, message);
            }
        }

        // Messages are found by name at any visibility, the most derived class first.
        private static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == args)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        internal static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), message, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Awake(Component c)
        {
            c.awoken = true;
            // Unity sends OnEnable to an active, enabled behaviour right after Awake; this stub
            // sends only Awake.
            if (c is MonoBehaviour mb) Send(mb, "Awake");
        }

        private static void AwakeTree(GameObject go)
        {
            if (building || go.prefab || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!c.awoken) Awake(c);
            }
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            bool wasActive = go.activeInHierarchy;
            go.active = value;
            ActiveChanged(go, wasActive);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!wasActive && go.activeInHierarchy) AwakeTree(go);
            if (wasActive && !go.activeInHierarchy)
            {
                // Deactivating an object stops the coroutines of its behaviours.
                foreach (Coroutine co in coroutines)
                {
                    if (!co.owner.gameObject.activeInHierarchy) co.done = true;
                }
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            // The serializer leaves strings empty, arrays empty and lists made.
            foreach (FieldInfo f in Serialized(type))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            if (!building && !go.prefab && Live.Contains(go) && go.activeInHierarchy) Awake(c);
            return c;
        }

        private static List<FieldInfo> Serialized(Type type)
        {
            List<FieldInfo> list;
            if (serialized.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != typeof(Object) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
                }
            }
            serialized[type] = list;
            return list;
        }

        internal static T Instantiate<T>(T original) where T : Object
        {
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : (GameObject)(Object)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject clone = CloneTree(source, null, map);
            building = wasBuilding;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component from)) continue;
                foreach (FieldInfo f in Serialized(from.GetType())) f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            }
            clone.name = source.name + "(Clone)";
            clone.transform.localPosition = source.transform.position;
            clone.transform.localRotation = source.transform.rotation;
            AwakeTree(clone);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            map[source] = go;
            map[source.transform] = go.transform;
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.active;
            go.transform.SetParent(parent, false);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // A cloned UnityEvent comes out as a new empty event, so listeners set on the original
            // are lost, whereas Unity's Instantiate keeps the persistent listeners.
            if (value is Events.UnityEventBase) return Activator.CreateInstance(value.GetType());
            return value;
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        private static void ProcessDestroys()
        {
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (obj is GameObject go) DestroyNow(go);
                else if (obj is Component c && !(c is Transform))
                {
                    // A component destroyed on its own gets no OnDestroy here, though Unity sends
                    // OnDestroy to an awoken MonoBehaviour that is removed this way.
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
                else obj.destroyed = true;
            }
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components)
            {
                if (c.awoken && c is MonoBehaviour mb) Send(mb, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            Live.Remove(go);
            if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, name = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner && (name == null || co.name == name)) co.done = true;
            }
        }

        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = top.Current;
                co.yieldFrame = frame;
                if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        // Pass 0 follows Update, pass 1 ends the frame, pass 2 follows FixedUpdate.
        private static void RunCoroutines(int pass)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (Object.IsNull(co.owner) || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                object w = co.wait;
                int kind = w is WaitForEndOfFrame ? 1 : w is WaitForFixedUpdate ? 2 : 0;
                if (kind != pass || (pass != 1 && co.yieldFrame >= frame)) continue;
                if (w is WaitForSeconds && Time.time < co.resumeAt - 0.0001f) continue;
                if (w is WaitUntil until && !until.predicate()) continue;
                if (w is Coroutine inner && !inner.done) continue;
                Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void Invoke(MonoBehaviour owner, string name, float time, float rate)
        {
            timers.Add(new Timer { owner = owner, name = name, at = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (Timer t in timers)
            {
                if (t.owner == owner && t.name == name) t.cancelled = true;
            }
        }
    }
}
