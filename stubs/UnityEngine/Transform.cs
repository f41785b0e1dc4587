// Stand-in for the Unity engine (UnityEngine), not Unity itself: Transform (hierarchy and local/world poses).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    [SerializeField] Vector3 lp;
    [SerializeField] Quaternion lr = Quaternion.identity;
    [SerializeField] Vector3 ls = Vector3.one;
    [NonSerialized] internal Transform par;
    [NonSerialized] internal readonly List<Transform> kids = new List<Transform>();

    public Vector3 localPosition { get { return lp; } set { lp = value; } }
    public Quaternion localRotation { get { return lr; } set { lr = value; } }
    public Vector3 localScale { get { return ls; } set { ls = value; } }
    public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
    public Vector3 position
    {
        get { return par == null ? lp : par.TransformPoint(lp); }
        set { lp = par == null ? value : par.InverseTransformPoint(value); }
    }
    public Quaternion rotation
    {
        get { return par == null ? lr : par.rotation * lr; }
        set { lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
    }
    public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
    public Vector3 lossyScale => par == null ? ls : Vector3.Scale(par.lossyScale, ls);
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;

    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 q = lp + lr * Vector3.Scale(ls, p);
        return par == null ? q : par.TransformPoint(q);
    }
    public Vector3 InverseTransformPoint(Vector3 p)
    {
        if (par != null) p = par.InverseTransformPoint(p);
        return Vector3.Scale(Inv(ls), Quaternion.Inverse(lr) * (p - lp));
    }
    static Vector3 Inv(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
    public Vector3 TransformDirection(Vector3 d) => rotation * d;

    public Transform parent { get { return par; } set { SetParent(value, true); } }
    public void SetParent(Transform p) { SetParent(p, true); }
    public void SetParent(Transform p, bool worldPositionStays)
    {
        Vector3 pos = position, scale = lossyScale;
        Quaternion rot = rotation;
        Link(p);
        if (worldPositionStays)
        {
            position = pos;
            rotation = rot;
            ls = par == null ? scale : Vector3.Scale(scale, Inv(par.lossyScale));
        }
        Engine.Refresh(go);
    }
    internal void Link(Transform p)
    {
        Siblings.Remove(this);
        par = p;
        Siblings.Add(this);
    }
    List<Transform> Siblings => par != null ? par.kids : Engine.rootList;

    public int childCount => kids.Count;
    public Transform GetChild(int i) => kids[i];
    public Transform Find(string path)
    {
        Transform t = this;
        foreach (string n in path.Split('/'))
        {
            t = t.kids.Find(k => k.name == n);
            if (t == null) return null;
        }
        return t;
    }
    public void SetSiblingIndex(int i)
    {
        List<Transform> s = Siblings;
        s.Remove(this);
        s.Insert(Mathf.Clamp(i, 0, s.Count), this);
    }
    public void SetAsFirstSibling() { SetSiblingIndex(0); }
    public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

    public void LookAt(Transform target) { LookAt(target.position); }
    public void LookAt(Vector3 target)
    {
        if (target != position) rotation = Quaternion.LookRotation(target - position);
    }
    public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
    public void Translate(Vector3 t) { position += TransformDirection(t); }
}
