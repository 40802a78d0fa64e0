/*
 * Static physics probes around a point. AxialRaycastAll fires six axis-aligned rays through a
 * position and reports their hits as signed distances from it. DetectClosestCollision picks the
 * nearest hit from a sphere overlap at a point that passes a caller predicate. Raycast returns the
 * first ray hit whose collider passes a tag check. The axis directions and a result buffer are
 * static, and every call shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;


    public class CollisionSensor : MonoBehaviour
    {
        /// <summary>
        /// Default RaycastHit that Raycast hands back when no tagged collider is hit.
        /// </summary>
        private static RaycastHit s_emptyHit;
        private static List<Vector3> s_axialRays;
        /// <summary>
        /// Scratch buffer that every AxialRaycastAll call reuses, preallocated to 128 entries.
        /// </summary>
        private static List<RadialRayHitInfo> s_radialHitInfos;

        static CollisionSensor()
        {
            s_emptyHit = new RaycastHit();

            s_axialRays = new List<Vector3>();
            s_radialHitInfos = new List<RadialRayHitInfo>(128);

            // The six unit directions along the world axes, one ray per direction.
            s_axialRays.Add(Vector3.forward);
            s_axialRays.Add(Vector3.back);
            s_axialRays.Add(Vector3.up);
            s_axialRays.Add(Vector3.down);
            s_axialRays.Add(Vector3.left);
            s_axialRays.Add(Vector3.right);
        }

        public static CollisionSensor Instance
        {
            get { return Singleton.GetOrCreateComponent<CollisionSensor>(); }
        }

        public static bool AxialRaycastAll(Vector3 position, float distance,
            LayerMask mask, ref List<RadialRayHitInfo> out_hitInfos)
        {
            // Cleared on each call, so the caller gets hits only through the AddRange below.
            s_radialHitInfos.Clear();

            float halfDistance = distance/2.0f;

            foreach (Vector3 ray in s_axialRays)
            {
                // Each ray starts distance behind position and runs for 2*distance, so it passes
                // through position with equal reach on both sides.
                Vector3 origin = position - ray*distance;
                var hits = Physics.RaycastAll(origin, ray, distance*2, (int) mask);
                foreach (var hit in hits)
                {
                    // Only hits farther than halfDistance along the ray are kept, and the stored
                    // distance is measured from position. With distance 4, a hit at 5 is stored as
                    // 1 (past position), a hit at 3 is stored as -1 (before it), and a hit at 1 is
                    // dropped.
                    if (hit.distance > halfDistance)
                    {
                        var hitInfo = new RadialRayHitInfo();
                        hitInfo.collider = hit.collider;
                        hitInfo.point = hit.point;
                        hitInfo.normal = hit.normal;
                        hitInfo.distance = hit.distance - distance;

                        s_radialHitInfos.Add(hitInfo);
                    }
                }
            }

            // Appends without clearing out_hitInfos, so anything already in it stays.
            out_hitInfos.AddRange(s_radialHitInfos);

            // True only when this call found hits, whatever out_hitInfos held before.
            return s_radialHitInfos.Count > 0;
        }

        public bool DetectClosestCollision(Vector3 position, float attachRadius, LayerMask mask,
                                           Predicate<Collider> conditions, out Collider out_hitEntity,
                                           out Vector3 out_hitPosition, out Vector3 out_hitNormal)
        {
            // The sweep has zero length, so this gathers colliders around a sphere of attachRadius
            // at position rather than moving the sphere anywhere.
            var hitList = Physics.SphereCastAll(position, attachRadius,
                                                Vector3.down, 0, mask).ToList();

            // Keeps the hits whose collider passes conditions and sorts them nearest first.
            var filteredHits = hitList.Where(hit => conditions(hit.collider)).OrderBy(hit => hit.distance).ToList();

            // With no match, the outputs are null and zero vectors and the method returns false.
            out_hitEntity = filteredHits.Count == 0 ? null : filteredHits[0].collider;
            out_hitPosition = filteredHits.Count == 0 ? Vector3.zero : filteredHits[0].point;
            out_hitNormal = filteredHits.Count == 0 ? Vector3.zero : filteredHits[0].normal;

            return filteredHits.Count != 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit out_hitResult, float distance, LayerMask cullingMask, params string[] tags)
        {
            var hits = Physics.RaycastAll(origin, direction, distance, (int) cullingMask);
            // Returns the first match in the order RaycastAll yields, which is not sorted by
            // distance, so it is not necessarily the nearest tagged hit.
            foreach (var hit in hits)
            {
                if (hit.collider.HasTags(tags))
                {
                    out_hitResult = hit;
                    return true;
                }
            }

            out_hitResult = s_emptyHit;
            return false;
        }
    }
