// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Plain, but it does what the scripts rely on: Find by name or path,
// activity, components by type, deferred Destroy, Instantiate copying a hierarchy, SendMessage,
// and messages, Invoke and coroutines run by the frame loop (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every GameObject in one static list that Find and FindObjectsOfType scan, gives each a
    /// component list whose first entry is its Transform, and marks destroyed objects so that ==
    /// and the bool conversion treat them as null. Instantiate copies a hierarchy in two passes:
    /// CloneTree makes the objects and empty components and records each original-to-copy pair in a
    /// map, then CopyFields fills the components, using that map to point references at the copies.
    /// Messages reach scripts by reflection through MonoBehaviour.Call.
    /// </summary>
    public enum HideFlags { None = 0, NotEditable = 8 }

    public class Object
    {
        internal bool destroyed;
        internal bool keepOnLoad;
        string objName = "";
        public HideFlags hideFlags;

        public virtual string name { get => objName; set => objName = value; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb) return la == lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object o) => Destroy(o, 0);
        public static void Destroy(Object o, float t)
        {
            if (Alive(o)) Engine.QueueDestroy(o, t);
        }
        internal virtual void DestroyNow() { destroyed = true; }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            // Marks the root of a child object instead, while Unity accepts only root objects and
            // warns for others.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = src.CloneTree(null, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map) if (pair.Key is Component c && !(c is Transform)) GameObject.CopyFields(c, (Component)pair.Value, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Awaken(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = GameObject.all.Where(g => g.activeInHierarchy)
                .SelectMany(g => typeof(GameObject).IsAssignableFrom(type) ? new Object[] { g } : g.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).Cast<Object>())
                .ToList();
            Array arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        /// <summary>
        /// Any string is accepted here, while Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            all.Add(this);
            Engine.Created(this);
            AddComponent(typeof(Transform));
            foreach (Type t in types) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelf_;
        public bool activeInHierarchy => activeSelf_ && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        // Unity 4: setting active changes this object only.
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public void SetActive(bool v)
        {
            activeSelf_ = v;
            if (v) Engine.Awaken(this);
        }
        public void SetActiveRecursively(bool v)
        {
            foreach (Transform t in transform.SelfAndDescendants()) t.gameObject.activeSelf_ = v;
            if (v) Engine.Awaken(this);
        }

        public static GameObject Find(string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject g in all)
            {
                if (g.destroyed || !g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                Transform t = g.transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--)
                {
                    t = t.parent;
                    if (t == null || t.gameObject.name != parts[i]) break;
                }
                if (i < 0 && (!rooted || t.parent == null)) return g;
            }
            return null;
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.type) == null) AddComponent(rc.type);
            if (c is MonoBehaviour mb) Engine.Awaken(this);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component[] GetComponents(Type type) => ToArray(components.Where(c => type.IsInstanceOfType(c) && !c.destroyed), type);
        public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type).FirstOrDefault();
        public T GetComponentInChildren<T>() where T : Component => (T)GetComponentInChildren(typeof(T));
        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) =>
            ToArray(transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed), type);
        public T[] GetComponentsInChildren<T>() where T : Component => (T[])GetComponentsInChildren(typeof(T));
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => (T[])GetComponentsInChildren(typeof(T), includeInactive);

        static Component[] ToArray(IEnumerable<Component> cs, Type type)
        {
            var list = cs.ToList();
            Array arr = Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
            return (Component[])arr;
        }

        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Animation animation => GetComponent<Animation>();
        public Light light => GetComponent<Light>();

        public void SendMessage(string method) => SendMessage(method, null);
        public void SendMessage(string method, object value)
        {
            // A message that no script handles passes silently here, while Unity's default options
            // log an error for a missing receiver.
            foreach (var mb in components.OfType<MonoBehaviour>().ToList()) mb.Call(method, value);
        }

        internal override void DestroyNow()
        {
            foreach (Transform t in transform.SelfAndDescendants().ToList())
            {
                foreach (var c in t.gameObject.components) c.destroyed = true;
                t.gameObject.destroyed = true;
                all.Remove(t.gameObject);
            }
            if (transform.parent != null) transform.parent.children.Remove(transform);
        }

        internal GameObject CloneTree(Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf_ = activeSelf_, hideFlags = hideFlags };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.SetLocal(transform);
            foreach (Component c in components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType());
                cc.go = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.CloneTree(copy.transform, map);
            return copy;
        }

        // Copies each field; references into the copied hierarchy point at their copies, and owned
        // state (materials, meshes) is copied so that the copy can change it alone.
        internal static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            // All instance fields are copied here, private and non-serialized ones included, while
            // Unity's Instantiate copies only serialized fields and leaves the others at their
            // initial values.
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "go") continue;
                    object v = f.GetValue(from);
                    if (v != null && map.TryGetValue(v, out object mapped)) v = mapped;
                    else if (v is ICloneOnInstantiate ci) v = ci.CloneForInstance();
                    else if (v is Array arr && typeof(ICloneOnInstantiate).IsAssignableFrom(arr.GetType().GetElementType()))
                    {
                        var a = (Array)arr.Clone();
                        for (int i = 0; i < a.Length; i++) a.SetValue(((ICloneOnInstantiate)a.GetValue(i))?.CloneForInstance(), i);
                        v = a;
                    }
                    f.SetValue(to, v);
                }
        }
    }

    internal interface ICloneOnInstantiate { object CloneForInstance(); }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public Renderer renderer => go.renderer;
        public Rigidbody rigidbody => go.rigidbody;
        public Collider collider => go.collider;
        public AudioSource audio => go.audio;
        public Animation animation => go.animation;
        public Light light => go.light;
        public Component GetComponent(Type t) => go.GetComponent(t);
        public T GetComponent<T>() where T : Component => go.GetComponent<T>();
        public Component[] GetComponents(Type t) => go.GetComponents(t);
        public Component GetComponentInChildren(Type t) => go.GetComponentInChildren(t);
        public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();
        public Component[] GetComponentsInChildren(Type t) => go.GetComponentsInChildren(t);
        public Component[] GetComponentsInChildren(Type t, bool inactive) => go.GetComponentsInChildren(t, inactive);
        public T[] GetComponentsInChildren<T>() where T : Component => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool inactive) where T : Component => go.GetComponentsInChildren<T>(inactive);
        internal override void DestroyNow()
        {
            destroyed = true;
            go.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine { internal IEnumerator routine; }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Engine.Invocation> invokes = new List<Engine.Invocation>();
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Method(Type t, string name)
        {
            if (!methods.TryGetValue((t, name), out MethodInfo m))
            {
                for (Type b = t; m == null && b != null; b = b.BaseType)
                    m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                methods[(t, name)] = m;
            }
            return m;
        }

        internal bool Has(string name) => Method(GetType(), name) != null;

        internal object Call(string name, object arg = null)
        {
            MethodInfo m = Method(GetType(), name);
            if (m == null || destroyed) return null;
            var ps = m.GetParameters();
            object result;
            // As in Unity, a script's exception is logged and the rest of the frame goes on.
            try { result = m.Invoke(this, ps.Length == 0 ? null : new[] { arg == null ? null : Convert(arg, ps[0].ParameterType) }); }
            catch (TargetInvocationException e) { Debug.LogError(GetType().Name + "." + name + ": " + e.InnerException); return null; }
            if (result is IEnumerator routine) StartCoroutine(routine);
            return result;
        }

        static object Convert(object v, Type t) => t.IsInstanceOfType(v) || !(v is IConvertible) ? v : System.Convert.ChangeType(v, t);

        public void Invoke(string method, float time) => invokes.Add(new Engine.Invocation { method = method, due = Time.time + time });
        public void InvokeRepeating(string method, float time, float rate) =>
            invokes.Add(new Engine.Invocation { method = method, due = Time.time + time, rate = rate });
        public void CancelInvoke() => invokes.Clear();
        public void CancelInvoke(string method) => invokes.RemoveAll(i => i.method == method);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine };
            coroutines.Add(c);
            Engine.Step(this, c);
            return c;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        internal void SetLocal(Transform t) { localPos = t.localPos; localRot = t.localRot; localScale = t.localScale; }

        public Transform parent
        {
            get => parentT;
            set
            {
                Vector3 p = position; Quaternion r = rotation;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
                position = p; rotation = r;
            }
        }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        internal IEnumerable<Transform> SelfAndDescendants() => new[] { this }.Concat(children.SelectMany(c => c.SelfAndDescendants()));
        /// <summary>
        /// Matches only a direct child by its exact name, while Unity also accepts a
        /// slash-separated path down the hierarchy.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

        public void Rotate(Vector3 euler) => localRot = localRot * Quaternion.Euler(euler);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Translate(Vector3 v) => position += rotation * v;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void LookAt(Vector3 target) => LookAt(target, Vector3.up);
        public void LookAt(Vector3 target, Vector3 up) { if (target != position) rotation = Quaternion.LookRotation(target - position, up); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type t) { type = t; }
    }
}
