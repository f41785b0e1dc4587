// Stand-in for the Unity engine (UnityEngine), not Unity itself: the scene, lifecycle messages, frame loop, Time and Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

// The stand-in's own control surface for the host program and tests.
public static class Engine
{
    public static bool Loading = true;
    public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
    public static List<string> GuiLabels = new List<string>();
    public static Action<string> Log = Console.WriteLine;

    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Transform> rootList = new List<Transform>();
    internal static List<Component> comps = new List<Component>();
    internal static readonly List<Coroutine> routines = new List<Coroutine>();
    internal static readonly List<Inv> invokes = new List<Inv>();
    internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
    static readonly List<Object> pending = new List<Object>();
    static readonly List<KeyValuePair<Object, double>> delayed = new List<KeyValuePair<Object, double>>();
    static readonly Dictionary<Type, int> order = new Dictionary<Type, int>();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    static List<Component> sorted = new List<Component>();
    internal static int seqs, hold, fixedSteps;
    internal static bool dirty, inFixed, inEnd;

    internal sealed class Inv { public MonoBehaviour owner; public string method; public double due; public float rate; }

    public static IEnumerable<GameObject> Roots => rootList.Where(t => !t.dead && t.go.scene).Select(t => t.go).ToArray();
    public static GameObject Find(string path)
    {
        int i = path.IndexOf('/');
        foreach (GameObject r in Roots)
            if (r.name == (i < 0 ? path : path.Substring(0, i)))
            {
                Transform t = i < 0 ? r.transform : r.transform.Find(path.Substring(i + 1));
                if (t != null) return t.gameObject;
            }
        return null;
    }

    public static void Clear()
    {
        foreach (GameObject g in objects)
        {
            g.dead = true;
            foreach (Component c in g.comps) c.dead = true;
        }
        objects.Clear(); rootList.Clear(); comps.Clear(); sorted.Clear(); routines.Clear(); invokes.Clear();
        pending.Clear(); delayed.Clear(); resources.Clear(); order.Clear(); GuiLabels.Clear();
        Input.Reset();
        Time.Reset();
        fixedSteps = 0;
        Loading = true;
    }

    public static void MakePrefab(GameObject go)
    {
        go.transform.Link(null);
        foreach (Component c in go.GetComponentsInChildren<Component>(true))
        {
            c.go.scene = c.on = false;
            StopRoutines(r => r.owner == c);
        }
    }
    public static void RegisterResource(string name, Object asset) { resources[name] = asset; }

    public static void StartScene(params Type[] order)
    {
        Loading = false;
        Engine.order.Clear();
        for (int i = 0; i < order.Length; i++) Engine.order[order[i]] = i;
        dirty = true;
        Activate(Ordered().ToList());
    }

    public static void Run(float seconds)
    {
        for (int i = Math.Max(1, (int)Math.Ceiling(seconds * 60 - 1e-4)); i > 0; i--) Step();
    }

    public static void Step()
    {
        Time.frameCount++;
        // Every frame lasts exactly 1/60 s here, scaled by timeScale, while Unity uses the
        // measured frame time; Run(1) is therefore 60 Steps.
        Time.unscaledDeltaTime = 1f / 60;
        Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
        Time.t += Time.deltaTime;
        Time.u += Time.unscaledDeltaTime;
        Input.NewFrame();
        RunStarts();
        if (Time.deltaTime > 0)
        {
            // Exactly one FixedUpdate runs per frame, with a step equal to the scaled frame time,
            // and none while timeScale is 0; Unity runs FixedUpdate on its own fixed interval,
            // zero or several times a frame.
            Time.fixedDeltaTime = Time.deltaTime;
            fixedSteps++;
            inFixed = true;
            Broadcast("FixedUpdate");
            inFixed = false;
            Physics.Step(Time.fixedDeltaTime);
            Resume(c => c.wait is WaitForFixedUpdate && fixedSteps >= c.frame);
        }
        RunStarts();
        Broadcast("Update");
        foreach (Inv i in invokes.ToArray())
        {
            if (!invokes.Contains(i) || i.due > Time.t) continue;
            if (i.rate > 0) i.due += i.rate;
            else invokes.Remove(i);
            Call(i.owner, i.method, null, true);
        }
        Resume(c => c.Ready());
        Broadcast("LateUpdate");
        GuiLabels.Clear();
        Broadcast("OnGUI");
        inEnd = true;
        Resume(c => c.wait is WaitForEndOfFrame && Time.frameCount >= c.frame);
        inEnd = false;
        foreach (var d in delayed.ToArray())
            if (d.Value <= Time.t && delayed.Remove(d)) pending.Add(d.Key);
        Flush();
        Input.EndFrame();
    }

    public static void PressKey(KeyCode key) { Input.queued.Add(key); }
    public static void Touch(Vector2 point)
    {
        // The point is ignored: only a Mouse0 press is queued for the next Step, and
        // UICamera.lastTouchPosition is left as it was.
        Input.queued.Add(KeyCode.Mouse0);
    }

    public static void Collide(GameObject a, GameObject b, float speed)
    {
        Vector3 pa = a.transform.position, pb = b.transform.position, d = (pa - pb).normalized, mid = (pa + pb) / 2;
        if (d == Vector3.zero) d = Vector3.up;
        SendAll(a, "OnCollisionEnter", new Collision(b, d * speed, mid));
        SendAll(b, "OnCollisionEnter", new Collision(a, -d * speed, mid));
    }
    public static void Trigger(GameObject a, GameObject b)
    {
        SendAll(a, "OnTriggerEnter", b.GetComponent<Collider>());
        SendAll(b, "OnTriggerEnter", a.GetComponent<Collider>());
    }
    public static void BreakJoint(GameObject a, float force)
    {
        // The solver puts no force on the joints of a kinematic body, so none of them breaks.
        Rigidbody body = a.GetComponent<Rigidbody>();
        if (body != null && body.isKinematic) return;
        foreach (Joint j in a.GetComponents<Joint>())
            if (j.breakForce <= force)
            {
                SendAll(a, "OnJointBreak", force);
                DestroyNow(j);
            }
    }
    public static void Rest(GameObject a)
    {
        foreach (Rigidbody r in a.GetComponentsInChildren<Rigidbody>(true)) r.velocity = r.angularVelocity = Vector3.zero;
    }

    public static void Flush()
    {
        while (pending.Count > 0)
        {
            Object o = pending[0];
            pending.RemoveAt(0);
            DestroyNow(o);
        }
    }

    internal static void DestroyLater(Object o, float t)
    {
        if (o == null) return;
        if (t > 0) delayed.Add(new KeyValuePair<Object, double>(o, Time.t + t));
        else if (!pending.Contains(o)) pending.Add(o);
    }

    // OnDisable, then OnDestroy, then the objects are gone (== null) and leave their parent.
    internal static void DestroyNow(Object o)
    {
        if (o == null) return;
        var list = new List<Component>();
        GameObject g = o as GameObject;
        if (g != null) Gather(g, list);
        else if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
        else if (o is Component oc) list.Add(oc);
        foreach (Component c in list) if (c.on && !c.dead) { c.on = false; Send(c, "OnDisable"); }
        foreach (Component c in list) if (c.awoken && !c.dead) Send(c, "OnDestroy");
        foreach (Component c in list)
        {
            c.dead = true;
            c.on = false;
            if (g == null) c.go.comps.Remove(c);
        }
        if (g != null)
        {
            foreach (Transform t in g.GetComponentsInChildren<Transform>(true)) { t.go.dead = true; objects.Remove(t.go); }
            g.transform.Link(null);
            rootList.Remove(g.transform);
        }
        o.dead = dirty = true;
        StopRoutines(r => r.owner.dead);
        invokes.RemoveAll(i => i.owner.dead);
    }

    static void Gather(GameObject g, List<Component> list)
    {
        list.AddRange(g.comps);
        foreach (Transform k in g.transform.kids) Gather(k.go, list);
    }

    // After a change of active flags, enabled flags or parents: Awake, then OnEnable/OnDisable where the state changed.
    internal static void Refresh(GameObject g, Component only = null)
    {
        if (g == null || g.dead || hold > 0 || !g.scene) return;
        var list = new List<Component>();
        if (only != null) list.Add(only);
        else Gather(g, list);
        Activate(list);
    }

    static void Activate(List<Component> list)
    {
        foreach (Component c in list)
            if (!Loading && !c.dead && !c.awoken && c.go.scene && c.go.activeInHierarchy)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
        foreach (Component c in list)
        {
            bool act = !c.dead && c.go.scene && c.go.activeInHierarchy, want = act && c.awoken && c.En;
            if (!act && routines.Count > 0) StopRoutines(r => r.owner == c);
            if (want == c.on || (want && Loading)) continue;
            c.on = want;
            Send(c, want ? "OnEnable" : "OnDisable");
        }
    }

    internal static void StopRoutines(Predicate<Coroutine> which)
    {
        foreach (Coroutine c in routines) if (which(c)) c.done = true;
    }

    // Script execution order: the types given to StartScene first, then creation order.
    static Component[] Ordered()
    {
        if (dirty)
        {
            comps = comps.Where(c => !c.dead).ToList();
            sorted = comps.OrderBy(c => order.TryGetValue(c.GetType(), out int p) ? p : int.MaxValue).ThenBy(c => c.seq).ToList();
            dirty = false;
        }
        return sorted.ToArray();
    }

    static void RunStarts()
    {
        foreach (Component c in Ordered())
            if (c.on && !c.started && !c.dead)
            {
                c.started = true;
                Send(c, "Start");
            }
    }

    static void Broadcast(string msg)
    {
        foreach (Component c in Ordered())
            if (c.on && c.started && !c.dead && Method(c.GetType(), msg) != null) Send(c, msg);
    }

    static void SendAll(GameObject g, string msg, object arg)
    {
        foreach (Component c in g.comps.ToArray()) if (c.on && !c.dead) Send(c, msg, arg);
    }

    static void Resume(Func<Coroutine, bool> ready)
    {
        for (int i = 0; i < routines.Count; i++)
        {
            Coroutine c = routines[i];
            if (c.owner.dead || !c.owner.go.activeInHierarchy) c.done = true;
            else if (!c.done && ready(c)) c.Advance();
        }
        routines.RemoveAll(c => c.done);
    }

    // A method by name, public or private, anywhere up the class hierarchy; the one with fewest parameters.
    internal static MethodInfo Method(Type t, string name)
    {
        if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
        for (Type ty = t; ty != null && m == null; ty = ty.BaseType)
            m = ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1)
                .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
        return methods[(t, name)] = m;
    }

    // Calls a method by name; faults are logged, not thrown.
    internal static object Call(Component c, string name, object arg, bool required)
    {
        MethodInfo m = Method(c.GetType(), name);
        if (m == null)
        {
            if (required) Debug.LogError("Trying to Invoke method: " + c.GetType().Name + "." + name + " couldn't be called.");
            return null;
        }
        try
        {
            return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
        }
        catch (Exception ex)
        {
            Debug.LogError(c.GetType().Name + "." + name + ": " + (ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex));
            return null;
        }
    }

    internal static void Send(Component c, string msg, object arg = null)
    {
        if (Call(c, msg, arg, false) is IEnumerator e && c is MonoBehaviour mb && mb.go.activeInHierarchy) mb.StartCoroutine(e);
    }
}

public static class Time
{
    internal static double t, u;
    static float scale = 1;
    public static float time => (float)t;
    public static float deltaTime { get; internal set; } = 1f / 60;
    public static float unscaledDeltaTime { get; internal set; } = 1f / 60;
    /// <summary>
    /// Setting this has no lasting effect here, because each Step with time running overwrites it
    /// with the scaled frame time.
    /// </summary>
    public static float fixedDeltaTime { get; set; } = 1f / 60;
    public static int frameCount { get; internal set; }
    public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }
    internal static void Reset()
    {
        t = u = frameCount = 0;
        scale = 1;
        deltaTime = unscaledDeltaTime = fixedDeltaTime = 1f / 60;
    }
}

public static class Input
{
    internal static HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    internal static void NewFrame()
    {
        down = queued;
        queued = new HashSet<KeyCode>();
    }
    internal static void EndFrame()
    {
        down = new HashSet<KeyCode>();
    }
    internal static void Reset()
    {
        queued.Clear(); down.Clear();
    }
}

public enum KeyCode
{
    Return = 13, Escape = 27, Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    UpArrow = 273, DownArrow, RightArrow, LeftArrow,
    Mouse0 = 323
}
