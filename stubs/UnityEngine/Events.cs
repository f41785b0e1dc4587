// Stand-in for the Unity engine (UnityEngine.Events), not Unity itself: UnityAction delegates and UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();
public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

public abstract class UnityEventBase
{
    internal readonly List<Delegate> calls = new List<Delegate>();
    internal Delegate[] Calls => calls.ToArray();
}

[Serializable]
public class UnityEvent : UnityEventBase
{
    public void AddListener(UnityAction call) { calls.Add(call); }
    /// <summary>
    /// Only listeners added through AddListener run here; a Unity event also runs the listeners set
    /// in the Inspector.
    /// </summary>
    public void Invoke() { foreach (UnityAction a in Calls) a(); }
}

[Serializable]
public class UnityEvent<T0, T1, T2> : UnityEventBase
{
    public void AddListener(UnityAction<T0, T1, T2> call) { calls.Add(call); }
    public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (UnityAction<T0, T1, T2> a in Calls) a(arg0, arg1, arg2); }
}
