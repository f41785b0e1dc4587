// Stand-in for the Unity engine (UnityEngine), not Unity itself: Object, GameObject, Component, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    static int ids;
    [NonSerialized] internal int id = ++ids;
    [NonSerialized] internal bool dead;
    [NonSerialized] internal string nm = "";

    internal virtual Object Named => this;
    public string name { get { return Named.nm; } set { Named.nm = value; } }
    public override bool Equals(object o) => o is Object x ? this == x : o == null && dead;
    public override int GetHashCode() => id;

    // Unity's rule: a destroyed object compares equal to null.
    public static bool operator ==(Object a, Object b)
    {
        if (a is null) return b is null || b.dead;
        if (b is null) return a.dead;
        return ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;

    public static void Destroy(Object obj) { Engine.DestroyLater(obj, -1); }
    public static void Destroy(Object obj, float t) { Engine.DestroyLater(obj, t); }

    public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
    {
        return (T)Clone(original, parent, true, t => { t.position = position; t.rotation = rotation; });
    }

    public static T FindObjectOfType<T>() where T : Object
    {
        T[] all = FindObjectsOfType<T>();
        return all.Length > 0 ? all[0] : null;
    }
    public static T[] FindObjectsOfType<T>() where T : Object
    {
        var res = new List<T>();
        foreach (GameObject g in Engine.objects.ToArray())
        {
            if (g.dead || !g.scene || !g.activeInHierarchy) continue;
            if (g is T tg) res.Add(tg);
            foreach (Component c in g.comps) if (c is T t && !c.dead) res.Add(t);
        }
        return res.ToArray();
    }

    // Unity's serialization rule: fresh instances, then public or [SerializeField] fields copied,
    // references into the cloned hierarchy pointed at the clones.
    static Object Clone(Object original, Transform parent, bool worldStays, Action<Transform> place)
    {
        if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject src = original as GameObject ?? (original as Component)?.gameObject;
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        if (src == null)
        {
            Object o = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, o, map);
            o.nm = original.nm + "(Clone)";
            return o;
        }
        GameObject root;
        Engine.hold++;
        try
        {
            root = CloneTree(src, map);
            foreach (var kv in map) if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
            root.nm = src.nm + "(Clone)";
            Transform t = root.transform, st = src.transform;
            if (parent == null || worldStays)
            {
                t.position = st.position;
                t.rotation = st.rotation;
            }
            if (parent != null) t.SetParent(parent, worldStays);
            place?.Invoke(t);
        }
        finally
        {
            Engine.hold--;
        }
        Engine.Refresh(root);
        return map[original];
    }

    static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
    {
        var g = new GameObject(src.nm) { tag = src.tag, layer = src.layer, self = src.self };
        map[src] = g;
        foreach (Component c in src.comps.ToArray())
        {
            if (c.dead) continue;
            Component n = c is Transform ? g.transform : g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            map[c] = n;
        }
        foreach (Transform k in src.transform.kids.ToArray()) CloneTree(k.gameObject, map).transform.Link(g.transform);
        return g;
    }

    static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
    static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
    {
        Type type = from.GetType();
        if (!fieldCache.TryGetValue(type, out var fields))
        {
            fields = new List<FieldInfo>();
            // Fields are chosen only by visibility and attributes. So a public field of a type
            // Unity does not serialize, such as a Dictionary, is copied here. Unity's Instantiate
            // leaves such a field as the new instance's own initializer set it.
            for (Type ty = type; ty != null && ty != typeof(Object); ty = ty.BaseType)
                foreach (FieldInfo f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly) fields.Add(f);
            fieldCache[type] = fields;
        }
        foreach (FieldInfo f in fields) f.SetValue(to, Remap(f.GetValue(from), map));
    }

    static object Remap(object v, Dictionary<Object, Object> map)
    {
        if (v is Object o) return map.TryGetValue(o, out Object r) ? r : v;
        if (v is Array a && a.Rank == 1)
        {
            Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
            return n;
        }
        if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
        {
            var n = (IList)Activator.CreateInstance(v.GetType());
            foreach (object e in l) n.Add(Remap(e, map));
            return n;
        }
        // Any other reference value, such as an instance of a serializable plain class, is shared
        // with the original here, whereas Unity's Instantiate gives the clone its own copy.
        return v;
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new List<Component>();
    internal bool self = true, scene = true;
    Transform tr;
    public string tag = "Untagged";
    public int layer;

    public GameObject(string name, params Type[] components)
    {
        nm = name;
        Engine.objects.Add(this);
        tr = (Transform)Attach(new Transform());
        Engine.rootList.Add(tr);
        foreach (Type t in components) AddComponent(t);
    }

    public Transform transform => tr;
    public GameObject gameObject => this;
    public bool activeSelf => self;
    public bool activeInHierarchy => self && (tr.par == null || tr.par.go.activeInHierarchy);
    /// <summary>
    /// An undefined tag simply compares false in this stub, whereas Unity reports an error that the
    /// tag is not defined.
    /// </summary>
    public bool CompareTag(string t) => tag == t;
    public void SetActive(bool value)
    {
        if (self == value) return;
        self = value;
        Engine.Refresh(this);
    }

    internal Component Attach(Component c)
    {
        c.go = this;
        c.seq = ++Engine.seqs;
        comps.Add(c);
        Engine.comps.Add(c);
        Engine.dirty = true;
        return c;
    }
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type t)
    {
        Component c = Attach((Component)Activator.CreateInstance(t, true));
        Engine.Refresh(this, c);
        return c;
    }

    public Component GetComponent(Type t)
    {
        foreach (Component c in comps) if (!c.dead && t.IsInstanceOfType(c)) return c;
        return null;
    }
    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    public T[] GetComponents<T>()
    {
        var res = new List<T>();
        foreach (Component c in comps) if (!c.dead && c is T t) res.Add(t);
        return res.ToArray();
    }
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var res = new List<T>();
        Collect(this, includeInactive, res);
        return res.ToArray();
    }
    static void Collect<T>(GameObject g, bool inactive, List<T> res)
    {
        if (!inactive && !g.activeInHierarchy) return;
        foreach (Component c in g.comps) if (!c.dead && c is T t) res.Add(t);
        foreach (Transform k in g.tr.kids) Collect(k.go, inactive, res);
    }
    public T GetComponentInParent<T>(bool includeInactive = false)
    {
        for (Transform t = tr; t != null; t = t.par)
            if (includeInactive || t.go.activeInHierarchy)
            {
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
        return default(T);
    }
}

public class Component : Object
{
    [NonSerialized] internal GameObject go;
    [NonSerialized] internal int seq;
    [NonSerialized] internal bool awoken, on, started;

    internal override Object Named => go ?? (Object)this;
    internal virtual bool En => true;
    public GameObject gameObject => go;
    public Transform transform => go?.transform;
    public bool CompareTag(string t) => go.tag == t;
    public T GetComponent<T>() => go.GetComponent<T>();
    public T[] GetComponents<T>() => go.GetComponents<T>();
}
