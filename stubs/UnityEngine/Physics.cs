// Stand-in for the Unity engine (UnityEngine), not Unity itself: plain physics (bodies move by their velocity), colliders, joints, rays, Camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum ForceMode { Force = 0, Impulse = 1 }

public class Rigidbody : Component
{
    public Vector3 velocity, angularVelocity;
    public float mass = 1;
    public bool isKinematic;
    public Vector3 position { get { return transform.position; } set { transform.position = value; } }
    Vector3 Change(Vector3 f, ForceMode mode)
    {
        switch (mode)
        {
            case ForceMode.Force: return f / mass * Time.fixedDeltaTime;
            // Any mode other than Force is treated as an impulse here. Unity also has Acceleration
            // and VelocityChange, which ignore mass.
            default: return f / mass;
        }
    }
    public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mode); }
    public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
    {
        Vector3 d = position - (explosionPosition - Vector3.up * upwardsModifier);
        float dist = d.magnitude;
        if (explosionRadius > 0 && dist > explosionRadius) return;
        float k = explosionRadius > 0 ? 1 - dist / explosionRadius : 1;
        velocity += Change((dist > 1e-6f ? d / dist : Vector3.up) * (explosionForce * k), mode);
    }
}

public class Collider : Component
{
    public bool enabled = true, isTrigger;
    public Rigidbody attachedRigidbody => go.GetComponentInParent<Rigidbody>(true);
    internal virtual void Box(out Vector3 center, out Vector3 size) { center = size = Vector3.zero; }
    public virtual Bounds bounds
    {
        get
        {
            Box(out Vector3 c, out Vector3 s);
            Transform t = transform;
            var b = new Bounds(t.TransformPoint(c), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(c + Vector3.Scale(s / 2, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
            return b;
        }
    }
}
public class BoxCollider : Collider
{
    public Vector3 size = Vector3.one;
    internal override void Box(out Vector3 c, out Vector3 s) { c = Vector3.zero; s = size; }
}

public struct Bounds
{
    public Vector3 center, extents;
    public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }
    public Vector3 min => center - extents;
    public Vector3 max => center + extents;
    public void Encapsulate(Vector3 p)
    {
        Vector3 lo = Vector3.Min(min, p), hi = Vector3.Max(max, p);
        center = (lo + hi) / 2;
        extents = (hi - lo) / 2;
    }
}

public struct Ray
{
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public struct RaycastHit
{
    public Collider collider;
    public float distance;
}

public struct LayerMask
{
    public int value;
    public static implicit operator LayerMask(int v) => new LayerMask { value = v };
}

public struct ContactPoint
{
    public Vector3 point;
}

public class Collision
{
    internal Collision(GameObject other, Vector3 relVel, Vector3 point)
    {
        gameObject = other;
        Collider collider = other.GetComponent<Collider>();
        rigidbody = collider != null ? collider.attachedRigidbody : other.GetComponentInParent<Rigidbody>(true);
        relativeVelocity = relVel;
        contacts = new[] { new ContactPoint { point = point } };
    }
    public readonly GameObject gameObject;
    public readonly Rigidbody rigidbody;
    public readonly Vector3 relativeVelocity;
    public readonly ContactPoint[] contacts;
}

/// <summary>
/// Joints have no effect in this stub and never break, since Step moves each body on its own. In
/// Unity they constrain the connected bodies and can break past their limits.
/// </summary>
public class Joint : Component
{
    public Rigidbody connectedBody;
    public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
}
public struct JointMotor
{
    public float force, targetVelocity;
    public bool freeSpin;
}
public class HingeJoint : Joint
{
    public JointMotor motor;
    public bool useMotor;
}
public class CharacterJoint : Joint { }
public class FixedJoint : Joint { }

public static class Physics
{
    public const int DefaultRaycastLayers = ~4, AllLayers = -1;

    static IEnumerable<Collider> Live(int mask) => Engine.comps.OfType<Collider>()
        .Where(c => !c.dead && c.enabled && c.go.scene && c.go.activeInHierarchy && (mask & (1 << c.go.layer)) != 0);

    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
    {
        hitInfo = default(RaycastHit);
        bool any = false;
        foreach (Collider c in Live(layerMask).ToArray())
        {
            // Rays are tested against the collider's world axis-aligned bounds, so a rotated box
            // is hit as its enclosing box, unlike Unity, which tests the true shape.
            Bounds b = c.bounds;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            bool miss = false;
            for (int a = 0; a < 3 && !miss; a++)
            {
                float o = ray.origin[a], d = ray.direction[a], lo = b.min[a], hi = b.max[a];
                if (Math.Abs(d) < 1e-9f) { miss = o < lo || o > hi; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > near) near = t1;
                far = Math.Min(far, t2);
                miss = near > far;
            }
            if (miss || near < 0 || near > maxDistance || (any && near >= hitInfo.distance)) continue;
            any = true;
            hitInfo = new RaycastHit { collider = c, distance = near };
        }
        return any;
    }

    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
        Live(layerMask).Where(c =>
        {
            Bounds b = c.bounds;
            return (Vector3.Max(b.min, Vector3.Min(position, b.max)) - position).sqrMagnitude <= radius * radius;
        }).ToArray();

    // After FixedUpdate: non-kinematic bodies move by their velocities; poses are assigned parents first.
    internal static void Step(float dt)
    {
        // Bodies here get no gravity or drag and never collide with or stop one another, unlike
        // Unity's simulation. Each body only advances by its own velocity.
        var moves = new List<Tuple<Rigidbody, Vector3, Quaternion, int>>();
        foreach (Rigidbody r in Engine.comps.OfType<Rigidbody>())
        {
            if (r.dead || r.isKinematic || !r.go.scene || !r.go.activeInHierarchy) continue;
            Transform t = r.transform;
            float w = r.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
            Quaternion rot = w > 0 ? Quaternion.AngleAxis(w, r.angularVelocity) * t.rotation : t.rotation;
            int depth = 0;
            for (Transform p = t.par; p != null; p = p.par) depth++;
            moves.Add(Tuple.Create(r, t.position + r.velocity * dt, rot, depth));
        }
        foreach (var m in moves.OrderBy(m => m.Item4))
        {
            m.Item1.transform.position = m.Item2;
            m.Item1.transform.rotation = m.Item3;
        }
    }
}

public class Camera : Behaviour
{
    public float fieldOfView = 60, nearClipPlane = 0.3f;
    public static Camera main
    {
        get
        {
            Camera first = null;
            foreach (Camera c in Engine.comps.OfType<Camera>())
            {
                if (c.dead || !c.enabled || !c.go.scene || !c.go.activeInHierarchy) continue;
                if (c.CompareTag("MainCamera")) return c;
                // When no active camera is tagged MainCamera, this stub returns the first active
                // camera, whereas Unity returns null.
                first = first ?? c;
            }
            return first;
        }
    }
    float Aspect => (float)Screen.width / Screen.height;
    float Half => Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
    public Ray ScreenPointToRay(Vector3 p)
    {
        float x = (p.x / Screen.width * 2 - 1) * Half * Aspect, y = (p.y / Screen.height * 2 - 1) * Half;
        Vector3 d = new Vector3(x, y, 1), o = d * nearClipPlane;
        Quaternion r = transform.rotation;
        return new Ray(transform.position + r * o, r * d);
    }
    public Vector3 WorldToScreenPoint(Vector3 v)
    {
        Vector3 l = Quaternion.Inverse(transform.rotation) * (v - transform.position);
        float k = l.z;
        return new Vector3((l.x / (k * Half * Aspect) + 1) / 2 * Screen.width, (l.y / (k * Half) + 1) / 2 * Screen.height, l.z);
    }
}
