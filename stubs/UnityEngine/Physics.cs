// Stand-in for Unity's trigger physics: each enabled collider is an upright cylinder (capsule,
// sphere) or an axis-aligned box; pairs that begin, go on or stop overlapping get
// OnTriggerEnter/Stay/Exit (no Exit for a collider that was disabled or deactivated). No forces,
// no collisions, and ray casts hit nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 center;
        /// <summary>
        /// Transform scale and rotation are ignored by every Bounds here, whereas Unity sizes and
        /// turns colliders by them.
        /// </summary>
        internal virtual void Bounds(out Vector3 min, out Vector3 max, out float radius)
        {
            min = max = transform.position + center;
            radius = 0;
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        internal override void Bounds(out Vector3 min, out Vector3 max, out float r)
        {
            Vector3 c = transform.position + center;
            r = radius;
            min = new Vector3(c.x, c.y - height / 2, c.z);
            max = new Vector3(c.x, c.y + height / 2, c.z);
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override void Bounds(out Vector3 min, out Vector3 max, out float r)
        {
            Vector3 c = transform.position + center;
            r = radius;
            min = new Vector3(c.x, c.y - radius, c.z);
            max = new Vector3(c.x, c.y + radius, c.z);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override void Bounds(out Vector3 min, out Vector3 max, out float r)
        {
            Vector3 c = transform.position + center;
            r = -1;
            min = c - size / 2;
            max = c + size / 2;
        }
    }

    public class Collision { }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 normal;
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return new RaycastHit[0]; }

        internal static void Step()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in UnityPlayer.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.enabled) colliders.Add(col);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            // Unlike Unity, neither collider needs to be a trigger or have a Rigidbody: any two
            // enabled colliders on different active objects exchange trigger messages.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].gameObject != colliders[j].gameObject && Overlap(colliders[i], colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach ((Collider a, Collider b) in now)
                Send(a, b, touching.Contains((a, b)) || touching.Contains((b, a)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach ((Collider a, Collider b) in touching)
                if (!now.Contains((a, b)) && !now.Contains((b, a)) && a.IsLive() && b.IsLive() && a.enabled && b.enabled) Send(a, b, "OnTriggerExit");
            touching = now;
        }

        private static void Send(Collider a, Collider b, string message)
        {
            if (a.IsLive()) a.gameObject.SendMessage(message, b);
            if (b.IsLive()) b.gameObject.SendMessage(message, a);
        }

        private static bool IsLive(this Collider c) { return c != null && c.gameObject.activeInHierarchy; }

        private static bool Overlap(Collider a, Collider b)
        {
            a.Bounds(out Vector3 minA, out Vector3 maxA, out float ra);
            b.Bounds(out Vector3 minB, out Vector3 maxB, out float rb);
            if (ra >= 0 && rb < 0) return Overlap(b, a);
            if (Math.Max(minA.y, minB.y) > Math.Min(maxA.y, maxB.y)) return false;
            if (ra < 0 && rb < 0)
                return minA.x <= maxB.x && minB.x <= maxA.x && minA.z <= maxB.z && minB.z <= maxA.z;
            // b is a cylinder: against a box, measure from the box's nearest point.
            float dx = minB.x - (ra < 0 ? Mathf.Clamp(minB.x, minA.x, maxA.x) : minA.x);
            float dz = minB.z - (ra < 0 ? Mathf.Clamp(minB.z, minA.z, maxA.z) : minA.z);
            float reach = rb + Math.Max(ra, 0);
            return dx * dx + dz * dz <= reach * reach;
        }
    }
}
