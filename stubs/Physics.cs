// Stand-in for Unity's physics: rigid bodies, colliders as axis-aligned world boxes, ray casts, triggers and
// collisions, stepped once every fixed step after the FixedUpdates.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public RigidbodyConstraints constraints;
        public float mass = 1, maxAngularVelocity = 7, angularDrag = 0.05f;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (!isKinematic) velocity += Change(force, mode); }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity += Change(torque, mode); }

        Vector3 Change(Vector3 f, ForceMode mode) => mode switch
        {
            ForceMode.Force => f / mass * Time.fixedDeltaTime,
            ForceMode.Acceleration => f * Time.fixedDeltaTime,
            ForceMode.Impulse => f / mass,
            _ => f,
        };

        internal void Integrate(float dt)
        {
            if (useGravity) velocity += Physics.gravity * dt;
            angularVelocity *= Math.Max(0, 1 - angularDrag * dt);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            for (int i = 0; i < 3; i++)
            {
                if (((int)constraints & (2 << i)) != 0) velocity[i] = 0;
                if (((int)constraints & (16 << i)) != 0) angularVelocity[i] = 0;
            }
            transform.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        internal abstract Vector3 Size { get; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t is not null; t = t.parent) { var rb = t.GetComponent<Rigidbody>(); if (rb) return rb; }
                return null;
            }
        }

        /// <summary>
        /// The box stays aligned with the world axes and only the scale is applied, so a collider
        /// on a rotated object keeps its unrotated extent here. In Unity a box collider turns with
        /// its transform.
        /// </summary>
        internal (Vector3 min, Vector3 max) Box
        {
            get
            {
                var c = transform.TransformPoint(center);
                var s = transform.lossyScale;
                var half = Vector3.Scale(Size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))) / 2;
                return (c - half, c + half);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Size => size;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// A sphere is handled as a cube whose side is the diameter, so radius 0.5 gives a 1 by 1
        /// by 1 box and its corners count for hits and overlaps. Unity tests the true sphere.
        /// </summary>
        internal override Vector3 Size => Vector3.one * radius * 2;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>(), contacts = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            triggers.Clear();
            contacts.Clear();
        }

        static List<Collider> Colliders() => Host.objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).ToList();

        /// <summary>The nearest box that the ray enters within maxDistance; a box that holds the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity)
        {
            hit = default;
            var d = direction.normalized;
            float best = maxDistance;
            foreach (var c in Colliders())
            {
                var (min, max) = c.Box;
                float near = 0, far = float.PositiveInfinity;
                bool inside = true;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) inside = false;
                    if (Math.Abs(d[i]) < 1e-8) { if (origin[i] < min[i] || origin[i] > max[i]) near = float.PositiveInfinity; continue; }
                    float a = (min[i] - origin[i]) / d[i], b = (max[i] - origin[i]) / d[i];
                    near = Math.Max(near, Math.Min(a, b));
                    far = Math.Min(far, Math.Max(a, b));
                }
                if (inside || near > far || near > best) continue;
                best = near;
                hit = new RaycastHit { point = origin + d * near, distance = near, collider = c };
            }
            return hit.collider is not null;
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b, float slack)
        {
            for (int i = 0; i < 3; i++)
                if (a.min[i] > b.max[i] + slack || b.min[i] > a.max[i] + slack) return false;
            return true;
        }

        /// <summary>One fixed step: bodies move, then collisions are resolved and triggers and contacts reported.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var rb in Host.objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
                if (!rb.isKinematic) rb.Integrate(dt);

            var all = Colliders();
            var nowTriggers = new HashSet<(Collider, Collider)>();
            var nowContacts = new HashSet<(Collider, Collider)>();
            var messages = new List<(Collider, string, object)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra is null && rb is null || ra == rb) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (!Overlap(a.Box, b.Box, 0)) continue;
                        nowTriggers.Add((a, b));
                        if (!triggers.Contains((a, b))) { messages.Add((a, "OnTriggerEnter", b)); messages.Add((b, "OnTriggerEnter", a)); }
                        continue;
                    }
                    bool dynA = ra && !ra.isKinematic, dynB = rb && !rb.isKinematic;
                    if (!dynA && !dynB || !Overlap(a.Box, b.Box, 0.005f)) continue;
                    // When both bodies are dynamic, only the first collider's body is pushed out
                    // and stopped, and the other keeps its path. Unity's solver moves both,
                    // weighed by their masses.
                    if (dynA) PushOut(ra, a.Box, b.Box); else PushOut(rb, b.Box, a.Box);
                    nowContacts.Add((a, b));
                    if (!contacts.Contains((a, b)))
                    {
                        messages.Add((a, "OnCollisionEnter", new Collision { collider = b }));
                        messages.Add((b, "OnCollisionEnter", new Collision { collider = a }));
                    }
                }
            foreach (var (a, b) in triggers.Where(p => !nowTriggers.Contains(p) && p.Item1 && p.Item2))
            {
                messages.Add((a, "OnTriggerExit", b));
                messages.Add((b, "OnTriggerExit", a));
            }
            triggers = nowTriggers;
            // Contacts that end are dropped without a message, so OnCollisionExit is never sent.
            // Neither OnTriggerStay nor OnCollisionStay is sent for pairs that persist. Unity
            // sends all of these.
            contacts = nowContacts;
            foreach (var (c, message, arg) in messages) if (c) c.gameObject.SendMessage(message, arg);
        }

        /// <summary>Moves the body out of the other box along the axis of least overlap and stops it going in.</summary>
        static void PushOut(Rigidbody body, (Vector3 min, Vector3 max) mine, (Vector3 min, Vector3 max) other)
        {
            int axis = -1;
            float best = float.PositiveInfinity, shift = 0;
            for (int i = 0; i < 3; i++)
            {
                float up = other.max[i] - mine.min[i], down = mine.max[i] - other.min[i];
                if (up <= 0 || down <= 0) return;
                float m = Math.Min(up, down);
                if (m < best) { best = m; axis = i; shift = up < down ? up : -down; }
            }
            var move = Vector3.zero;
            move[axis] = shift;
            body.transform.position += move;
            var v = body.velocity;
            if (v[axis] * shift < 0) { v[axis] = 0; body.velocity = v; }
        }
    }
}
