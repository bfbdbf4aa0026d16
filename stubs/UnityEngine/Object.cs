// Stand-in for the Unity engine: objects, game objects, components, transforms and scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>A deep copy with children and components; references inside the copy point at the copies.</summary>
        public static Object Instantiate(Object original)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = source.CopyTree(map);
            foreach (var c in map.Values.OfType<Component>()) c.Remap(map);
            Engine.roots.Add(copy);
            if (copy.activeSelf) copy.Awaken();
            return map[original];
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Engine.destroys.Add(new Engine.Timed(obj, Time.now + t)); }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

        /// <summary>There is one scene and it is never unloaded, so every object already outlives a load.</summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool _active = true;

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        GameObject(string name, bool root)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            if (root) Engine.roots.Add(this);
        }

        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            _active = value;
            // Only Awake runs here; OnEnable and OnDisable, which Unity calls on activation and
            // deactivation, are never called.
            if (value && activeInHierarchy) Awaken();
        }

        /// <summary>Awake for every script not yet awoken, this object's first, then its active children's.</summary>
        internal void Awaken()
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                if (b.awoken || !activeInHierarchy) continue;
                b.awoken = true;
                Engine.Run(b, "Awake");
            }
            foreach (var child in transform.children.ToList())
                if (child.gameObject.activeInHierarchy) child.gameObject.Awaken();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour && activeInHierarchy) Awaken();
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return activeInHierarchy ? Tree().SelectMany(g => g.components.OfType<T>()).ToArray() : new T[0]; }

        /// <summary>This object and its active descendants, depth first.</summary>
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in transform.children.ToList())
                if (child.gameObject.activeSelf)
                    foreach (var g in child.gameObject.Tree()) yield return g;
        }

        public void SendMessage(string methodName)
        {
            // A method name that no script defines is ignored here, where Unity's default
            // RequireReceiver option logs an error.
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName);
        }

        public void SendMessageUpwards(string methodName)
        {
            for (var t = transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName);
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, false) { _active = _active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            foreach (var c in components)
            {
                var k = c.Clone(copy);
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (var child in transform.children)
            {
                var cc = child.gameObject.CopyTree(map);
                cc.transform._parent = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessageUpwards(string methodName) { gameObject.SendMessageUpwards(methodName); }

        internal virtual Component Clone(GameObject owner)
        {
            // MemberwiseClone copies every field, private and non-serialized ones included, and
            // leaves lists and arrays that are not Object arrays shared with the original; Unity's
            // Instantiate copies only serialized fields and gives the copy its own lists.
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }

        /// <summary>Points the fields that reference objects of the copied hierarchy at their copies.</summary>
        internal void Remap(Dictionary<Object, Object> map)
        {
            for (var t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(this);
                    Object n;
                    if (v is Object o && map.TryGetValue(o, out n)) f.SetValue(this, n);
                    else if (v is Object[] a)
                    {
                        var b = (Object[])a.Clone();
                        for (int i = 0; i < b.Length; i++)
                            if (!ReferenceEquals(b[i], null) && map.TryGetValue(b[i], out n)) b[i] = n;
                        f.SetValue(this, b);
                    }
                }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here: setting it calls neither OnEnable nor OnDisable, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal int frame;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Timed(this, Time.now + time) { method = methodName, rate = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.Timed(this, Time.now + time) { method = methodName, rate = repeatRate }); }

        /// <summary>Runs to the first yield at once; the rest runs in later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }

        public static void print(object message) { Console.WriteLine(message); }

        /// <summary>Calls the named method without arguments, private or inherited, when the script has one.</summary>
        internal void Call(string methodName)
        {
            MethodInfo m;
            var key = (GetType(), methodName);
            if (!methods.TryGetValue(key, out m))
            {
                for (var t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(this, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal override Component Clone(GameObject owner)
        {
            var b = (MonoBehaviour)base.Clone(owner);
            b.awoken = b.started = false;
            return b;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform _parent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Vector3 position
        {
            // Only offsets are summed, so a parent's scale and rotation do not affect the world
            // position, unlike Unity.
            get { return _parent is null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent is null ? value : value - _parent.position; }
        }

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform p)
        {
            var world = position;
            Detach();
            _parent = p;
            if (p == null) Engine.roots.Add(gameObject); else p.children.Add(this);
            position = world;
            if (gameObject.activeInHierarchy) gameObject.Awaken();
        }

        internal void Detach()
        {
            if (_parent is null) Engine.roots.Remove(gameObject); else _parent.children.Remove(this);
        }
    }
}
