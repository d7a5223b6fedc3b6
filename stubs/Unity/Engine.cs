// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Transform, Component,
// Behaviour, MonoBehaviour, coroutines) and its frame loop, on simulated time. Not Unity: only what the
// game's scripts call, plain but really run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    public class Object
    {
        string _name = "";
        internal bool destroyed;
        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && this == null); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { if (!ReferenceEquals(obj, null)) Engine.destroyQueue.Add((obj, Time.time + t)); }

        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject g)
            {
                var copy = Engine.Clone(g, new Dictionary<object, object>());
                copy.name = g.name + "(Clone)";
                Engine.Place(copy);
                return copy;
            }
            // A component or other non-GameObject is copied here as a bare new instance with its
            // fields copied, and a component copy gets no GameObject. Unity's Instantiate of a
            // component copies its whole GameObject and returns the matching component on the
            // copy.
            var o = (Object)Activator.CreateInstance(original.GetType(), true);
            Engine.CopyFields(original, o, new Dictionary<object, object>());
            o.name = original.name + "(Clone)";
            return o;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, asset;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            asset = Engine.loadingAsset;
            transform = new Transform();
            Attach(transform);
            if (!asset) Engine.objects.Add(this);
        }

        internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Switching an object on or off sends no OnEnable or OnDisable, only Awake to
            // components not yet woken. Unity sends OnEnable and OnDisable.
            if (value) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (!asset && !Engine.building && activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default(T); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        /// <summary>The object asked is searched even when switched off (as in Unity); below it, objects switched
        /// off themselves are passed over, with what is under them.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, list, true, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list, bool self, bool all)
        {
            if (!self && !all && !g.active) return;
            list.AddRange(g.GetComponents<T>());
            foreach (var child in g.transform.children.ToArray()) Collect(child.gameObject, list, false, all);
        }

        public void SendMessage(string method, params object[] args)
        {
            // A method that no component has is passed over silently. By default, Unity logs an
            // error when a message finds no receiver.
            foreach (var c in components.ToArray()) if (c is MonoBehaviour && !c.destroyed) Engine.Call(c, method, args);
        }

        /// <summary>"A/B" finds child B (active or not, as Unity's path lookup) of the active root A; a plain name searches every active object.</summary>
        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            var parts = path.Split(new[] { '/' }, 2);
            foreach (var g in Engine.Roots())
            {
                if (!g.activeInHierarchy) continue;
                if (g.name == parts[0])
                {
                    if (parts.Length == 1) return g;
                    var t = g.transform.Find(parts[1]);
                    if (t != null) return t.gameObject;
                }
            }
            if (!name.Contains("/"))
                foreach (var g in Engine.objects.ToArray()) if (g.name == name && g.activeInHierarchy && !g.destroyed) return g;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool _enabled = true;
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        /// <summary>
        /// This stops a matching coroutine whichever behaviour started it, where Unity's
        /// StopCoroutine acts only on that behaviour's coroutines.
        /// </summary>
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.coroutines) if (c.routine == routine) c.done = true; }
        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object waiting;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] public Vector3 localPosition;
        [SerializeField] public Vector3 localScale = Vector3.one;
        [SerializeField] public Vector3 localEulerAngles;

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            if (_parent != null) _parent.children.Remove(this);
            _parent = p;
            if (p != null) p.children.Add(this);
            // With worldPositionStays, only world position and scale are kept: localEulerAngles is
            // left as it was. Unity also keeps the world rotation.
            if (worldPositionStays) { position = pos; lossyScaleSet(scale); }
            if (p != null && !gameObject.asset && p.gameObject.asset == false && gameObject.activeInHierarchy) Engine.Wake(gameObject);
        }
        void lossyScaleSet(Vector3 s)
        {
            Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
            localScale = Divide(s, ps);
        }

        public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }
        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        /// <summary>
        /// Only the object's own localEulerAngles are used, so parents' rotations are not combined
        /// in. Unity's rotation is the world rotation.
        /// </summary>
        public Quaternion rotation { get { return Quaternion.Euler(localEulerAngles); } }

        /// <summary>
        /// The position is scaled and offset but never rotated. Unity's TransformPoint also applies
        /// the transform's rotation, so results differ here once any parent is rotated.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            return Divide(p - position, lossyScale);
        }
        /// <summary>a / s by axis, 0 where the scale is 0.</summary>
        static Vector3 Divide(Vector3 a, Vector3 s)
        {
            return new Vector3(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>Path of child names, inactive ones included, as Unity's Transform.Find.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.gameObject.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    /// <summary>The frame loop on simulated time, the scene's objects, and the prefab copying.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        static long frame;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<Action> tickers = new List<Action>();
        internal static bool building, loadingAsset;
        public static string pendingScene;
        public static bool quit;
        public static Action<string> Output = s => Console.WriteLine(s);

        public static IEnumerable<GameObject> Roots() { return objects.Where(g => g.transform.parent == null && !g.destroyed).ToArray(); }

        /// <summary>Removes every object of the scene, as a scene load does.</summary>
        public static void Clear()
        {
            foreach (var g in objects.ToArray()) DestroyNow(g);
            objects.Clear(); coroutines.Clear(); destroyQueue.Clear();
            foreach (var a in clearers) a();
        }
        internal static readonly List<Action> clearers = new List<Action>();

        /// <summary>Builds objects without waking them; Wake them once they are wired.</summary>
        public static void Build(Action build)
        {
            building = true;
            var before = objects.Count;
            try { build(); } finally { building = false; }
            foreach (var g in objects.Skip(before).ToArray()) Wake(g);
        }

        internal static void Place(GameObject copy)
        {
            foreach (var g in copy.GetComponentsInChildren<Transform>(true)) { g.gameObject.asset = false; objects.Add(g.gameObject); }
            Wake(copy);
        }

        /// <summary>Awake for every component of the active part of this tree that has not woken yet.</summary>
        internal static void Wake(GameObject g)
        {
            if (g.asset || building || !g.activeInHierarchy) return;
            foreach (var c in g.components.ToArray()) if (c is MonoBehaviour m && !m.awoken && !m.destroyed) Awaken(m);
            foreach (var t in g.transform.children.ToArray()) Wake(t.gameObject);
        }
        internal static void Awaken(Component c)
        {
            if (c is MonoBehaviour m && !m.awoken) { m.awoken = true; Call(m, "Awake"); }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        /// <summary>The message method of that name on the most derived class, private or public.</summary>
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }
        internal static void Call(Component c, string name, params object[] args)
        {
            var m = Method(c.GetType(), name);
            if (m == null) return;
            try
            {
                var ps = m.GetParameters();
                var r = m.Invoke(c, ps.Length == 0 ? null : args.Take(ps.Length).ToArray());
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }
        public static void LogException(Exception e) { Output(e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim()); }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(c);
            Resume(c);
            return c;
        }
        static void Resume(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more) { c.done = true; return; }
            c.waiting = c.routine.Current;
            if (c.waiting is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            if (c.waiting is IEnumerator nested) c.waiting = StartCoroutine(c.owner, nested);
        }
        static bool Ready(Coroutine c)
        {
            switch (c.waiting)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt - 1e-4f;
                case Coroutine inner: return inner.done;
                default: return true;
            }
        }

        /// <summary>One frame: Start, Update, tweens and sounds, coroutines, OnPostRender, then the destroys.</summary>
        public static void Step()
        {
            // Every frame here lasts exactly 1/30 s, and time is frame count over 30. In Unity,
            // deltaTime is the measured length of the last frame.
            Time.deltaTime = FrameTime;
            Time.time = (float)(++frame / 30.0);
            var behaviours = objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().ToArray();
            foreach (var m in behaviours) if (m.awoken && !m.started && m.enabled && !m.destroyed) { m.started = true; Call(m, "Start"); }
            foreach (var m in behaviours) if (m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, "Update");
            foreach (var t in tickers.ToArray())
                try { t(); } catch (Exception e) { LogException(e); }
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (Ready(c)) Resume(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var cam in objects.Where(g => !g.destroyed && g.activeInHierarchy && g.GetComponent<Camera>() != null).ToArray())
                foreach (var m in cam.GetComponents<MonoBehaviour>()) if (m.enabled) Call(m, "OnPostRender");
            Input.EndFrame();
            foreach (var d in destroyQueue.ToArray())
                if (Time.time >= d.at - 1e-4f) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; SceneManagement.SceneManager.Load(s); }
        }

        public static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            // Destroying an object sends no OnDisable or OnDestroy to its components. Unity calls
            // both.
            if (obj is GameObject g)
            {
                foreach (var t in g.transform.children.ToArray()) DestroyNow(t.gameObject);
                foreach (var c in g.components) c.destroyed = true;
                if (g.transform._parent != null) g.transform._parent.children.Remove(g.transform);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        /// <summary>A fresh copy of a prefab tree, references inside it pointed at the copy, not yet placed.</summary>
        internal static GameObject Clone(GameObject src, Dictionary<object, object> map)
        {
            loadingAsset = true;
            try { CloneTree(src, null, map); return FixRefs(src, map); }
            finally { loadingAsset = false; }
        }
        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { active = src.active, asset = true };
            map[src] = g; map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localScale = src.transform.localScale;
            g.transform.localEulerAngles = src.transform.localEulerAngles;
            if (parent != null) { g.transform._parent = parent; parent.children.Add(g.transform); }
            foreach (var c in src.components)
                if (!(c is Transform)) { var n = (Component)Activator.CreateInstance(c.GetType(), true); g.Attach(n); map[c] = n; }
            foreach (var t in src.transform.children) CloneTree(t.gameObject, g.transform, map);
            return g;
        }
        static GameObject FixRefs(GameObject src, Dictionary<object, object> map)
        {
            foreach (var pair in map.ToArray()) if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Object)pair.Value, map);
            return (GameObject)map[src];
        }

        /// <summary>Copies the serialized fields (public or [SerializeField]) as Unity's Instantiate does.</summary>
        internal static void CopyFields(Object from, Object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsInitOnly) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var mapped)) return mapped;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in list) n.Add(CopyValue(x, map));
                return n;
            }
            if (v is EventDelegate d) return new EventDelegate((MonoBehaviour)CopyValue(d.target, map), d.methodName);
            // Any other reference value, such as an instance of a plain serializable class, is
            // shared between the original and the copy. Unity gives the copy its own instance of
            // serializable classes and does not copy fields of types it cannot serialize.
            return v;
        }

        public static string PathOf(GameObject g) { return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name; }
    }
}
