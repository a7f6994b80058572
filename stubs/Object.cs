// Stand-in of Unity for running the game's scripts outside Unity; not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int ids;
        internal static readonly List<Object> live = new();
        int id = ++ids;
        internal bool dead;
        string _name;
        public virtual string name { get => _name; set => _name = value; }
        public int GetInstanceID() => id;
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => id;
        public static bool operator ==(Object a, Object b) => a is null || a.dead ? b is null || b.dead : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.dead;

        internal Object Dup()
        {
            var o = (Object)MemberwiseClone();
            o.id = ++ids;
            return o;
        }

        public static GameObject Instantiate(GameObject original) => Instantiate<GameObject>(original);
        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays) => Instantiate<GameObject>(original, parent, worldPositionStays);
        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, true);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var src = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = src.Copy(map);
            root.name = src.name + "(Clone)";
            foreach (var c in map.Values)
                if (c is Component and not Transform)
                    for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        {
                            if (f.FieldType.IsValueType) continue;
                            var v = f.GetValue(c);
                            var n = Map(v, map);
                            if (!ReferenceEquals(v, n)) f.SetValue(c, n);
                        }
            if (worldPositionStays)
            {
                root.transform.localPosition = src.transform.position;
                root.transform.localRotation = src.transform.rotation;
            }
            root.transform.SetParent(parent, worldPositionStays);
            if (root.activeInHierarchy) root.Activate();
            return (T)map[original];
        }

        static object Map(object v, Dictionary<Object, Object> m)
        {
            switch (v)
            {
                case Object o: return m.TryGetValue(o, out var n) ? n : o;
                case Array a:
                    var b = (Array)a.Clone();
                    for (int i = 0; i < b.Length; i++) b.SetValue(Map(b.GetValue(i), m), i);
                    return b;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var r = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) r.Add(Map(e, m));
                    return r;
            }
            return v;
        }

        /// <summary>
        /// Destroy acts at once in this stub: the object is unlinked from its parent and dead
        /// straight away, where Unity waits until the end of the current frame; no OnDisable or
        /// OnDestroy is sent, unlike Unity.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g)
            {
                g.transform.p?.kids.Remove(g.transform);
                g.Kill();
            }
            else if (obj is Component c)
            {
                c.gameObject.comps.Remove(c);
                c.dead = true;
            }
            live.RemoveAll(x => x.dead);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            live.OfType<T>().Where(o => (o as GameObject ?? (o as Component).gameObject).activeInHierarchy).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new();
        internal bool self = true;
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.p == null || transform.p.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            live.Add(this);
            Attach(transform = new Transform());
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            comps.Add(c);
            live.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (activeInHierarchy) c.Wake();
            return c;
        }

        /// <summary>
        /// Deactivating sends no OnDisable here, and neither does setting enabled to false below,
        /// while Unity sends it in both cases.
        /// </summary>
        public void SetActive(bool value)
        {
            var was = activeInHierarchy;
            self = value;
            if (!was && activeInHierarchy) Activate();
        }

        internal void Activate()
        {
            foreach (var c in comps.ToArray()) c.Wake();
            foreach (var t in transform.kids.ToArray())
                if (t.gameObject.self) t.gameObject.Activate();
        }

        internal void Kill()
        {
            dead = true;
            foreach (var c in comps) c.dead = true;
            foreach (var t in transform.kids) t.gameObject.Kill();
        }

        internal GameObject Copy(Dictionary<Object, Object> m)
        {
            var g = new GameObject(name) { layer = layer, self = self };
            m[this] = g;
            m[transform] = g.transform;
            g.transform.localPosition = transform.localPosition;
            g.transform.localRotation = transform.localRotation;
            foreach (var c in comps)
                if (c is not Transform)
                {
                    // Every field is copied with MemberwiseClone, private and non-serialized ones
                    // too, where Unity's Instantiate copies only serialized fields.
                    var k = (Component)c.Dup();
                    k.awoken = false;
                    g.Attach(k);
                    m[c] = k;
                }
            foreach (var t in transform.kids)
            {
                var k = t.gameObject.Copy(m).transform;
                k.p = g.transform;
                g.transform.kids.Add(k);
            }
            return g;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(l, includeInactive);
            return l.ToArray();
        }

        void Collect<T>(List<T> l, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            l.AddRange(comps.OfType<T>());
            foreach (var t in transform.kids) t.gameObject.Collect(l, includeInactive);
        }
    }

    public class Component : Object
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new();
        internal bool awoken;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (this is Behaviour { enabled: true }) Send("OnEnable");
        }

        internal void Send(string message)
        {
            var type = GetType();
            if (!messages.TryGetValue((type, message), out var m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                messages[(type, message)] = m;
            }
            // Exceptions from Awake or OnEnable reach the caller in this stub; Unity logs them and
            // carries on.
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                var was = on;
                on = value;
                if (value && !was && awoken && gameObject.activeInHierarchy) Send("OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        internal Transform p;
        internal readonly List<Transform> kids = new();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal Transform() { }

        public Transform parent => p;
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 position
        {
            // This stub has no scale, so positions ignore any parent scale, unlike Unity's
            // Transform.
            get => p == null ? localPosition : p.position + p.rotation * localPosition;
            set => localPosition = p == null ? value : Quaternion.Inverse(p.rotation) * (value - p.position);
        }

        public Quaternion rotation
        {
            get => p == null ? localRotation : p.rotation * localRotation;
            set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var (pos, rot, was) = (position, rotation, gameObject.activeInHierarchy);
            p?.kids.Remove(this);
            p = parent;
            parent?.kids.Add(this);
            if (worldPositionStays) (position, rotation) = (pos, rot);
            if (!was && gameObject.activeInHierarchy) gameObject.Activate();
        }

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);
    }

    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
}
