// Stand-in for the Unity engine's object model and frame loop (UnityEngine): GameObject, Component,
// Transform, MonoBehaviour and simulated time, stepped by a host through Engine.Step (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's handle on the simulated engine: steps frames, registers library ticks, resets.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static string ResourcesRoot = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<(string key, Action tick, Action reset)> systems = new List<(string, Action, Action)>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static float fixedAccum;

        public static void Register(string key, Action tick, Action reset = null)
        {
            if (systems.All(s => s.key != key)) systems.Add((key, tick, reset));
        }

        internal static void DestroyLater(Object obj, float delay) => pendingDestroy.Add((obj, Time.time + delay));

        public static void Step()
        {
            DestroyDue();   // what the host's commands destroyed between frames is gone before the next frame, as in Unity
            Time.Advance(FrameTime);
            ForEachLive(b => { if (!b.started) { b.started = true; b.Call("Start"); } });
            fixedAccum += Time.deltaTime;
            while (fixedAccum >= Time.fixedDeltaTime)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                ForEachLive(b => { if (b.started) b.Call("FixedUpdate"); });
                Time.inFixedStep = false;
            }
            ForEachLive(b => { if (!b.started) { b.started = true; b.Call("Start"); } });
            ForEachLive(b => { if (b.started) b.Call("Update"); });
            foreach (var s in systems.ToArray()) s.tick();
            ForEachLive(b => { if (b.started) b.Call("LateUpdate"); });
            DestroyDue();
            MonoBehaviour.RunInvokes();
        }

        static void DestroyDue()
        {
            var due = pendingDestroy.Where(p => p.at <= Time.time).ToList();
            pendingDestroy.RemoveAll(p => p.at <= Time.time);
            foreach (var p in due) Object.DestroyNow(p.obj);
        }

        static void ForEachLive(Action<MonoBehaviour> act)
        {
            foreach (var go in Objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.enabled && !b.destroyed && go.activeInHierarchy) act(b);
            }
        }

        /// <summary>Closing the game: every live behaviour gets OnApplicationQuit, as in Unity.</summary>
        public static void Quit() => ForEachLive(b => b.Call("OnApplicationQuit"));

        public static void Reset()
        {
            foreach (var go in Objects.ToArray()) Object.DestroyNow(go);
            Objects.Clear();
            pendingDestroy.Clear();
            MonoBehaviour.ClearInvokes();
            foreach (var s in systems) s.reset?.Invoke();
            fixedAccum = 0;
            Time.ResetClock();
        }
    }

    public class Object
    {
        static int lastId;
        readonly int instanceId = ++lastId;
        internal bool destroyed;
        public virtual string name { get; set; }
        public int GetInstanceID() => instanceId;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && this == null;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives only the name, unlike Unity, which adds the type in parentheses, as in "Cube
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) Engine.DestroyLater(obj, t);
        }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which keeps the target alive across scene
        /// loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                go.destroyed = go.transform.destroyed = true;
                go.transform.SetParent(null);
                Engine.Objects.Remove(go);
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                if (comp is MonoBehaviour b && b.awoken)
                {
                    if (b.enabled && comp.gameObject.activeInHierarchy) b.Call("OnDisable");
                    b.Call("OnDestroy");
                }
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);
        public static Object Instantiate(Object original) => Clone(original, null);

        static Object Clone(Object original, Transform parent)
        {
            if (original is Component c) return Clone(c.gameObject, parent) is GameObject g ? g.GetComponent(c.GetType()) : null;
            // Any other asset, such as a Material or TextAsset, comes back as the same instance,
            // unlike Unity, which returns a new copy.
            if (!(original is GameObject src)) return original;
            var copy = CloneTree(src, src.name + "(Clone)");
            copy.transform.SetParent(parent, false);
            return copy;
        }

        static GameObject CloneTree(GameObject src, string name)
        {
            var copy = new GameObject(name) { IsPlaceholder = src.IsPlaceholder, tag = src.tag };
            copy.transform.localPosition = src.transform.localPosition;
            copy.transform.localScale = src.transform.localScale;
            copy.transform.localEulerAngles = src.transform.localEulerAngles;
            copy.SetActive(src.activeSelf);
            foreach (var child in src.transform.children) CloneTree(child.gameObject, child.name).transform.SetParent(copy.transform, false);
            // Each component is added new with its type's default field values, unlike Unity,
            // whose Instantiate copies the original's serialized fields onto the clone.
            foreach (var comp in src.components)
                if (!(comp is Transform)) copy.AddComponent(comp.GetType());
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform { get; }
        public string tag = "Untagged";
        /// <summary>Stand-in: an object of the unwritten scene or a blank prefab, which answers lookups by adding what is asked.</summary>
        public bool IsPlaceholder { get; set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy) NotifyActive(value);
        }

        void NotifyActive(bool on)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour b && b.enabled)
                {
                    if (on && !b.awoken) b.Awaken();
                    else b.Call(on ? "OnEnable" : "OnDisable");
                }
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.NotifyActive(on);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            PlaceholderArt.Fill(c, this);
            if (c is MonoBehaviour b && activeInHierarchy) b.Awaken();
            return c;
        }

        public Component GetComponent(Type type)
        {
            var found = components.FirstOrDefault(c => type.IsInstanceOfType(c));
            if (found == null && IsPlaceholder && !type.IsAbstract && typeof(Component).IsAssignableFrom(type)) found = AddComponent(type);
            return found;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        /// <summary>
        /// Objects are searched whether active or not, unlike Unity, whose
        /// GetComponentInChildren&lt;T&gt;() returns only components on active objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            foreach (var go in SelfAndDescendants())
            {
                var c = go.components.FirstOrDefault(x => x is T);
                if (c != null) return (T)(object)c;
            }
            if (IsPlaceholder && !typeof(T).IsAbstract)
            {
                var child = new GameObject(typeof(T).Name) { IsPlaceholder = true };
                child.transform.SetParent(transform, false);
                return (T)(object)child.AddComponent(typeof(T));
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            SelfAndDescendants().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// Parents are searched whether active or not, unlike Unity, whose
        /// GetComponentInParent&lt;T&gt;() without includeInactive skips inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.components.FirstOrDefault(x => x is T);
                if (c != null) return (T)(object)c;
            }
            return IsPlaceholder && !typeof(T).IsAbstract ? (T)(object)AddComponent(typeof(T)) : default;
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var g in child.gameObject.SelfAndDescendants()) yield return g;
        }

        /// <summary>The live object of that name, or (the scene is not written) a blank placeholder of that name.</summary>
        public static GameObject Find(string name)
        {
            var found = Engine.Objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);
            return found ?? new GameObject(name) { IsPlaceholder = true };
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject?.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Vector3 eulerAngles
        {
            // Angles are added per axis, unlike Unity, which composes rotations. The two agree
            // only when both rotations turn about one shared axis; for example, 0,0,30 under a
            // parent at 0,0,45 gives 0,0,75.
            get => parentT == null ? localEulerAngles : parentT.eulerAngles + localEulerAngles;
            set => localEulerAngles = parentT == null ? value : value - parentT.eulerAngles;
        }
        Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        /// <summary>
        /// Applies position and scale but not rotation, unlike Unity's TransformPoint. For example,
        /// at 10,0,0 with lossy scale 2,2,1, the point 1,1,0 maps to 12,2,0.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale; var d = p - position;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            // Only world position is kept. localScale and localEulerAngles stay as they were,
            // unlike Unity, which also keeps world rotation and scale when worldPositionStays is
            // true.
            if (worldPositionStays) position = world;
        }

        /// <summary>The child of that name; on a placeholder a missing child is made as a blank placeholder.</summary>
        public Transform Find(string n)
        {
            // Matches the name of a direct child only, unlike Unity, where a name containing '/'
            // walks a path down the hierarchy.
            var found = children.FirstOrDefault(c => c.name == n);
            if (found != null || !gameObject.IsPlaceholder) return found;
            var child = new GameObject(n) { IsPlaceholder = true };
            child.transform.SetParent(this, false);
            return child.transform;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy) b.Call(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<(MonoBehaviour who, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal bool awoken, started;

        internal void Awaken()
        {
            awoken = true;
            Call("Awake");
            if (enabled && gameObject.activeInHierarchy) Call("OnEnable");
        }

        internal void Call(string method)
        {
            var key = (GetType(), method);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            m?.Invoke(this, null);
        }

        public void Invoke(string methodName, float time) => invokes.Add((this, methodName, Time.time + time));

        internal static void RunInvokes()
        {
            var due = invokes.Where(i => i.at <= Time.time).ToList();
            invokes.RemoveAll(i => i.at <= Time.time);
            foreach (var i in due) if (i.who != null) i.who.Call(i.method);
        }
        internal static void ClearInvokes() => invokes.Clear();
    }

    public static class Time
    {
        public static float time { get; private set; }
        static float frameDelta;
        internal static bool inFixedStep;
        /// <summary>The frame's scaled step; inside FixedUpdate the fixed step, as in Unity.</summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            frameDelta = dt * timeScale;
            time += frameDelta;
        }

        internal static void ResetClock()
        {
            time = frameDelta = unscaledTime = unscaledDeltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
