// Stand-in for the physics engine's trigger contacts: after each FixedUpdate, overlapping world bounds raise OnTriggerEnter/Stay/Exit.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Internal;

namespace UnityEngine
{
    static class Contacts
    {
        static readonly List<Collider> s_colliders = new List<Collider>();
        static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>(new PairComparer());

        internal static void Register(Collider c) { s_colliders.Add(c); }

        // The colliders that take part now: enabled, not destroyed, on an active object in a scene.
        internal static List<Collider> Live()
        {
            s_colliders.RemoveAll(c => c.m_destroyed || c.m_gameObject == null || c.m_gameObject.m_destroyed);
            return s_colliders.FindAll(c => c.enabled && c.m_gameObject.activeInHierarchy);
        }

        // Pairs of a trigger with another collider, one of them on a rigidbody (not both on the same one), whose bounds
        // overlap. A pair that starts touching gets Enter, one still touching Stay, one that stopped Exit (not when a
        // collider of it was disabled, deactivated or destroyed, as in Unity).
        internal static void Step()
        {
            var live = Live();
            var bounds = live.ConvertAll(c => c.bounds);
            var bodies = live.ConvertAll(c => c.attachedRigidbody);
            var touching = new HashSet<(Collider, Collider)>(new PairComparer());
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (!live[i].isTrigger && !live[j].isTrigger) continue;
                    if (bodies[i] == null ? bodies[j] == null : bodies[i] == bodies[j]) continue;
                    if (bounds[i].Intersects(bounds[j])) touching.Add((live[i], live[j]));
                }
            var was = s_touching;
            s_touching = touching;
            foreach (var pair in touching) Raise(was.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter", pair);
            var stillLive = new HashSet<Collider>(live);
            foreach (var pair in was)
                if (!touching.Contains(pair) && stillLive.Contains(pair.Item1) && stillLive.Contains(pair.Item2)) Raise("OnTriggerExit", pair);
        }

        // To both colliders' objects, and to each one's rigidbody object, the message with the other collider.
        static void Raise(string message, (Collider, Collider) pair)
        {
            Send(pair.Item1, message, pair.Item2);
            Send(pair.Item2, message, pair.Item1);
        }

        static void Send(Collider to, string message, Collider other)
        {
            if (to.m_destroyed) return;
            var targets = new List<GameObject> { to.gameObject };
            var body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
            Messages.Send(targets, message, other, SendMessageOptions.DontRequireReceiver);
        }

        internal static void Reset() { s_colliders.Clear(); s_touching.Clear(); }

        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) x, (Collider, Collider) y) { return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2); }
            public int GetHashCode((Collider, Collider) p) { return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2); }
        }
    }
}
