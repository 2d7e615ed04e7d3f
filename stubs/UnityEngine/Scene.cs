// Stand-in for the Unity engine (UnityEngine): the scene, its messages, coroutines, cloning and the
// frame loop. EngineHost is what the host calls to load a scene and drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> waitFor;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var g in Subtree(child.gameObject))
                    yield return g;
        }

        internal static HashSet<GameObject> ActiveSubtree(GameObject go) => new HashSet<GameObject>(Subtree(go).Where(g => g.activeInHierarchy));

        /// <summary>Sends OnDisable or Awake/OnEnable to the parts of a subtree whose state changed.</summary>
        internal static void ActivationChanged(HashSet<GameObject> wasActive, GameObject root)
        {
            if (loading || root.isAsset)
                return;
            foreach (var g in Subtree(root).ToList())
            {
                bool now = g.activeInHierarchy, before = wasActive.Contains(g);
                if (now == before)
                    continue;
                foreach (var c in g.components.ToList())
                {
                    if (!(c is Behaviour b) || c.destroyed)
                        continue;
                    if (now)
                        Wake(b);
                    else
                        Disable(b);
                }
            }
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed || !b.gameObject.activeInHierarchy)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.enableSent && b.gameObject.activeInHierarchy && !b.destroyed)
            {
                b.enableSent = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (b is MonoBehaviour m)
                StopCoroutines(m);
            if (b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable");
            }
        }

        /// <summary>
        /// Destruction takes effect at once here, children and components included, whereas Unity's
        /// Object.Destroy is deferred until after the current frame's update loop.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList())
                    Destroy(child.gameObject);
                foreach (var c in go.components.ToList())
                    DestroyComponent(c);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c)
                DestroyComponent(c);
            else
                obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                Disable(b);
                if (b.awoken)
                    Send(b, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static MethodInfo Message(Type type, string name, int argCount)
        {
            if (messages.TryGetValue((type, name), out var found))
                return found;
            MethodInfo m = null;
            for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethod);
            return messages[(type, name)] = m;
        }

        internal static bool Send(Component target, string name, params object[] args)
        {
            var m = Message(target.GetType(), name, args.Length);
            if (m == null)
                return false;
            try
            {
                var result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                    StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Step(Coroutine c)
        {
            c.waitFor = null;
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    moved = false;
                    c.stack.Clear();
                }
                if (c.done)
                    return;
                if (!moved)
                {
                    if (c.stack.Count > 0)
                        c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        coroutines.Remove(c);
                    }
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        c.stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        float until = Time.time + w.seconds;
                        c.waitFor = () => Time.time >= until;
                        return;
                    case Coroutine other:
                        c.waitFor = () => other.done;
                        return;
                    case AsyncOperation op:
                        c.waitFor = () => op.isDone;
                        return;
                    default:
                        int frame = Time.frameCount;
                        c.waitFor = () => Time.frameCount > frame;
                        return;
                }
            }
        }

        static IEnumerable<Behaviour> Live()
        {
            foreach (var go in objects.ToList())
                foreach (var c in go.components.ToList())
                    if (c is Behaviour b)
                        yield return b;
        }

        static bool Running(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && !b.gameObject.isAsset;

        internal static void SendAll(string name, params object[] args)
        {
            foreach (var b in Live().ToList())
                if (Running(b))
                    Send(b, name, args);
        }

        /// <summary>
        /// FixedUpdate goes out exactly once per frame here, just before Update, while Unity runs
        /// it on a fixed timestep that can give zero or several calls in one frame.
        /// </summary>
        internal static void Frame()
        {
            Input.BeginFrame();
            Time.Advance();
            // Every running BoxCollider2D under the pointer gets OnMouseDown here, and no other
            // collider type is tested, whereas Unity sends it only to the object of the collider
            // its raycast hits.
            if (Input.GetMouseButtonDown(0) && Camera.main != null)
            {
                Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                foreach (var box in Live().OfType<BoxCollider2D>().ToList())
                    if (Running(box) && box.OverlapPoint(point))
                        foreach (var c in box.gameObject.components.OfType<MonoBehaviour>().ToList())
                            if (Running(c))
                                Send(c, "OnMouseDown");
            }
            foreach (var b in Live().ToList())
                if (Running(b) && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (var phase in new[] { "FixedUpdate", "Update" })
                foreach (var b in Live().ToList())
                    if (Running(b) && b.started)
                        Send(b, phase);
            foreach (var c in coroutines.ToList())
                if (!c.done && (c.waitFor == null || c.waitFor()))
                    Step(c);
            foreach (var b in Live().ToList())
                if (Running(b) && b.started)
                    Send(b, "LateUpdate");
            PlayerPrefs.Flush();
        }

        internal static void Clear()
        {
            foreach (var go in objects.Where(g => g.transform.parent is null).ToList())
                Destroy(go);
            objects.Clear();
            coroutines.Clear();
        }

        // ---- Instantiate: clone the object tree, then copy serialized fields, remapping references
        // that point inside the original tree to the clone's own parts.

        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            // Only GameObjects and components can be cloned here; Unity's Instantiate also accepts
            // other objects such as ScriptableObject instances, which this throws on.
            if (source == null)
                throw new ArgumentException("Instantiate: the object to clone is null or not a scene object.");
            var map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            var root = CloneTree(source, map);
            loading = wasLoading;
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, pair.Value, map, 0);
            if (parent != null)
                root.transform.SetParentQuiet(parent);
            if (!loading)
                foreach (var g in Subtree(root).ToList())
                    if (g.activeInHierarchy)
                        foreach (var c in g.components.ToList())
                            Wake(c);
            return original is GameObject ? root as T : (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { active = source.active, tag = source.tag };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (var c in source.components)
            {
                if (c is Transform)
                    continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                if (c is Behaviour b)
                    ((Behaviour)cc).SetEnabledQuiet(b.enabled);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParentQuiet(copy.transform);
            return copy;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            // Public readonly fields are copied here too, while Unity's serializer, which its
            // Instantiate goes through, skips readonly fields.
            for (var t = type; t != null && t != typeof(object) && t.Assembly != typeof(Scene).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        yield return f;
            // The engine's own components keep their state in plain fields.
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                if (t.Assembly == typeof(Scene).Assembly)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.IsDefined(typeof(SerializeField), true) || f.IsPublic)
                            yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(from.GetType()))
                if (TryCopy(f.GetValue(from), f.FieldType, map, depth, out var value))
                    f.SetValue(to, value);
        }

        static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = null;
            if (depth > 8 || typeof(Delegate).IsAssignableFrom(type))
                return false;
            if (value == null)
                return !type.IsValueType;
            if (value is Object uo)
            {
                result = map.TryGetValue(uo, out var mapped) ? mapped : uo;
                return true;
            }
            if (type.IsValueType || value is string)
            {
                result = value;
                return true;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    if (TryCopy(array.GetValue(i), copy.GetType().GetElementType(), map, depth + 1, out var item))
                        copy.SetValue(item, i);
                result = copy;
                return true;
            }
            var vt = value.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(vt);
                foreach (var e in (IList)value)
                    list.Add(TryCopy(e, vt.GetGenericArguments()[0], map, depth + 1, out var item) ? item : null);
                result = list;
                return true;
            }
            if (!vt.IsDefined(typeof(SerializableAttribute), false))
                return false;
            result = Activator.CreateInstance(vt, true);
            CopyFields(value, result, map, depth + 1);
            return true;
        }
    }

    /// <summary>What the host calls: build and load a scene, run frames, give input, send app events.</summary>
    public static class EngineHost
    {
        /// <summary>Objects made from here until EndScene belong to the scene and wake together.</summary>
        public static void BeginScene()
        {
            Scene.Clear();
            Scene.loading = true;
        }

        /// <summary>Wakes every active object in load order: Awake, then OnEnable.</summary>
        public static void EndScene()
        {
            Scene.loading = false;
            foreach (var go in Scene.objects.ToList())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToList())
                        Scene.Wake(c);
        }

        /// <summary>Takes an object and its children out of the scene, as a prefab asset.</summary>
        public static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            Scene.objects.Remove(go);
            foreach (Transform child in go.transform)
                MakeAsset(child.gameObject);
        }

        public static void Frame() => Scene.Frame();

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.deltaTime - 1e-4);
            for (int i = 0; i < frames; i++)
                Scene.Frame();
        }

        public static IEnumerable<GameObject> Objects => Scene.objects.ToList();

        public static void SetMouse(Vector3 screenPosition, bool pressed) => Input.Set(screenPosition, pressed);
        public static void PressKey(KeyCode key) => Input.Press(key);

        /// <summary>Sends an application message (OnApplicationPause, OnApplicationFocus, ...) to every running script.</summary>
        public static void SendMessage(string name, params object[] args) => Scene.SendAll(name, args);

        public static void Quit()
        {
            Scene.SendAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Destroys the scene, as closing the game does.</summary>
        public static void Unload()
        {
            Scene.Clear();
            PlayerPrefs.Save();
        }
    }
}
