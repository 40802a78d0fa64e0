// Stand-in for UnityEngine.Physics, RaycastHit and the 2D colliders: settings held; rays and sphere checks test non-trigger colliders' bounds; sphere casts hit nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        /// <summary>
        /// Always the collider's transform here; Unity gives the hit Rigidbody's transform when the
        /// collider has one.
        /// </summary>
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static int solverIterationCount { get; set; } = 6;
        public static float sleepThreshold { get; set; } = 0.005f;
        public static float defaultContactOffset { get; set; } = 0.01f;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { RaycastHit hit; return Raycast(origin, direction, out hit, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return Raycast(ray.origin, ray.direction, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask); }

        // The hits of a ray on the bounds of non-trigger colliders in the layer mask, nearest first; a collider the ray
        // starts inside is not hit, as in Unity. The normal is that of the box face hit.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            if (direction == Vector3.zero) return hits.ToArray();
            var ray = new Ray(origin, direction);
            foreach (var c in Queried(layerMask))
            {
                var b = c.bounds;
                float distance;
                if (b.Contains(origin) || !b.IntersectRay(ray, out distance) || distance > maxDistance) continue;
                Vector3 point = ray.GetPoint(distance), normal = Vector3.zero;
                float nearest = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                    foreach (var side in new[] { -1f, 1f })
                    {
                        float gap = System.Math.Abs(point[i] - (side < 0f ? b.min[i] : b.max[i]));
                        if (gap < nearest) { nearest = gap; normal = Vector3.zero; normal[i] = side; }
                    }
                hits.Add(new RaycastHit { collider = c, point = point, normal = normal, distance = distance });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        // Enabled non-trigger colliders on active objects whose layer is in the mask.
        static IEnumerable<Collider> Queried(int layerMask)
        {
            // Triggers are always left out here, whereas Unity's queries hit triggers by default
            // because Physics.queriesHitTriggers starts out true.
            return Contacts.Live().FindAll(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        /// <summary>
        /// Every sphere cast reports no hit here, whatever the input; Unity sweeps the sphere
        /// against the colliders in the mask.
        /// </summary>
        public static bool SphereCast(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return false; }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { hitInfo = default(RaycastHit); return false; }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { hitInfo = default(RaycastHit); return false; }
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return new RaycastHit[0]; }
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return new RaycastHit[0]; }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) { return OverlapSphere(position, radius, layerMask).Length > 0; }
        // The non-trigger colliders in the mask whose bounds come within the radius of the position.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Queried(layerMask).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        /// <summary>
        /// Always false in this stub; Unity tests the point against the collider's shape.
        /// </summary>
        public bool OverlapPoint(Vector2 point) { return false; }
    }
}
