// Stand-in for the Unity engine (UnityEngine), not Unity itself: Behaviour, MonoBehaviour, coroutines, Invoke and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Behaviour : Component
{
    [SerializeField] bool m_Enabled = true;
    internal override bool En => m_Enabled;
    public bool enabled
    {
        get { return m_Enabled; }
        set { if (m_Enabled != value) { m_Enabled = value; Engine.Refresh(go, this); } }
    }
}

public class MonoBehaviour : Behaviour
{
    public static void print(object message) { Debug.Log(message); }

    public Coroutine StartCoroutine(IEnumerator routine) => StartCo(routine);
    Coroutine StartCo(IEnumerator e)
    {
        if (e == null) return null;
        if (dead || !go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return null;
        }
        var c = new Coroutine { owner = this };
        c.stack.Push(e);
        Engine.routines.Add(c);
        c.Advance();
        return c;
    }
    // As in Unity, a name stops only coroutines started by that name; none are started by name here.
    public void StopCoroutine(string methodName) { }
    public void StopAllCoroutines() { Engine.StopRoutines(c => c.owner == this); }

    public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        Engine.invokes.Add(new Engine.Inv { owner = this, method = methodName, due = Time.t + Math.Max(0, time), rate = repeatRate });
    }
    public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
}

public class YieldInstruction { }
public sealed class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float seconds) { s = seconds; } }
public sealed class WaitForFixedUpdate : YieldInstruction { }
public sealed class WaitForEndOfFrame : YieldInstruction { }
public class WaitForSecondsRealtime : CustomYieldInstruction
{
    double until;
    /// <summary>
    /// Real time here is Time.u, which Step advances by a fixed 1/60 s per frame whatever the time
    /// scale, while Unity measures real time against the wall clock.
    /// </summary>
    public WaitForSecondsRealtime(float time) { until = Time.u + time; }
    public override bool keepWaiting => Time.u < until;
}

public abstract class CustomYieldInstruction
{
    public abstract bool keepWaiting { get; }
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal bool done;
    internal object wait;      // what it waits for
    internal double until;     // scaled time for WaitForSeconds
    internal int frame;        // earliest frame (or fixed step) to resume in

    // Runs the coroutine up to its next yield; nested enumerators run as sub-coroutines.
    internal void Advance()
    {
        while (!done && stack.Count > 0)
        {
            IEnumerator e = stack.Peek();
            bool more;
            try
            {
                more = e.MoveNext();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.ToString());
                done = true;
                break;
            }
            if (done) return;
            if (!more) { stack.Pop(); continue; }
            object y = e.Current;
            if (y is IEnumerator sub) { stack.Push(sub); continue; }
            wait = y;
            frame = Time.frameCount + 1;
            if (y is WaitForSeconds w) until = Time.t + w.s;
            else if (y is WaitForFixedUpdate) frame = Engine.fixedSteps + (Engine.inFixed ? 0 : 1);
            else if (y is WaitForEndOfFrame) frame = Time.frameCount + (Engine.inEnd ? 1 : 0);
            return;
        }
        done = true;
    }

    internal bool Ready()
    {
        if (wait is WaitForFixedUpdate || wait is WaitForEndOfFrame || Time.frameCount < frame) return false;
        if (wait is WaitForSeconds) return Time.t >= until;
        if (wait is Coroutine c) return c.done;
        if (wait is CustomYieldInstruction cy) return !cy.keepWaiting;
        return true;
    }
}
