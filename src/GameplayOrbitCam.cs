/*
 * Orbit camera that stops the view from passing into geometry. Each frame it blends the base orbit
 * pose with the previous one. It then sphere-casts a fan of rays from the focal point back toward
 * the camera and averages the blocked distances. Next it pulls the result in by MinSurfaceDistance
 * and eases toward that distance at separate outward and inward rates. Each call advances from the
 * stored previous pose and distance by Time.deltaTime, and the fan hits are kept for gizmo
 * drawing.
 */
using System.Collections.Generic;

using Engine;

using UnityEngine;

public class GameplayOrbitCam : OrbitCamera {
    /// <summary>
    /// Used to fake follow camera
    /// </summary>
    private float m_smoothedDistanceVelocity;

    /// <summary>
    /// Camera distance from the focal point chosen last frame. It starts at 0, so the first frames
    /// ease outward from the focal point.
    /// </summary>
    private float m_previousDistance;
    public float MinSurfaceDistance = 1.0f;
    [SerializeField]
    private float sphereCastRadius = 1.0f;
    [SerializeField]
    private int verticalFeelersCount = 6;
    [SerializeField]
    private float verticalFeelerIntervalAngle = 5f;
    [SerializeField]
    private int horizontalFeelersCount = 2;
    [SerializeField]
    private float horizontalFeelerIntervalAngle = 10f;
    /// <summary>
    /// Maps the outward smoothing weight to a Lerp multiplier; the weight is 0 at Zoom and 1 at the
    /// focal point, and the default curve is the identity.
    /// </summary>
    [SerializeField] private AnimationCurve _smoothingCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    /// <summary>
    /// SmoothingRateSec scales the outward easing and SmoothingInRateSec scales the inward Lerp;
    /// both multiply Time.deltaTime.
    /// </summary>
    [SerializeField] private float SmoothingRateSec = 1f;
    [SerializeField] private float SmoothingInRateSec = 1f;

    /// <summary>
    /// A candidate distance with its blend weight, pushed onto the BlendStack; two entries are
    /// equal when both fields match.
    /// </summary>
    private class CastFanEntry : EqualityComparer<CastFanEntry> {
        public float Distance;
        public float Contribution;

        public override bool Equals(CastFanEntry x, CastFanEntry y) {
            return (x.Contribution == y.Contribution && x.Distance == y.Distance);
        }

        public override int GetHashCode(CastFanEntry obj) {
            return obj.GetHashCode();
        }
    }

    /// <summary>
    /// Fan hits from the latest CalculatePOV, read by OnDrawGizmos.
    /// </summary>
    private List<RaycastHit> hits = new List<RaycastHit>() ;
    private POV m_previousPOV = new POV() ;

    protected override void Start() {
        base.Start();
        // Seeds the previous pose, so the first blend starts from a computed pose rather than a
        // default POV.
        this.m_previousPOV = this.CalculatePOV();
    }

    /// <summary>
    /// Draws a green sphere of the cast radius at the camera and a red one at each recorded fan
    /// hit.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0, 1, 0, 0.8f);
        Gizmos.DrawSphere(POV.Position, sphereCastRadius);

        if (hits == null) {
            return;
        }

        foreach (RaycastHit hit in hits)
        {
            Vector3 hitPoint = hit.point;
            Gizmos.color = new Color(1, 0, 0, 0.4f);
            Gizmos.DrawSphere(hitPoint, sphereCastRadius);
        }

    }

    protected override POV CalculatePOV() {
        var calculatedPOV = base.CalculatePOV();

        // The desired Euler angles take angleY as pitch (x) and angleX as yaw (y).
        this.m_desiredEA.z = this.angleZ;
        this.m_desiredEA.x = this.angleY;
        this.m_desiredEA.y = this.angleX;
        var adjustedPOV = POV.Blend(this.m_previousPOV, calculatedPOV, Time.deltaTime); //<- not quite time-independent. Bad but it works

        // The inverted rotation does not matter, euler angles will be the same. We want the same camera orientation as before POV blend.
        // Hopefully this fixes the weird jitters
        adjustedPOV.Orientation = Quaternion.LookRotation(m_previousFocalPoint - adjustedPOV.Position);

        // relativePoint runs from the camera to the focal point. The casts go the opposite way,
        // from the focal point out toward the camera, over the full length.
        Vector3 relativePoint = m_previousFocalPoint - adjustedPOV.Position;
        Ray castingRay = new Ray(m_previousFocalPoint, -relativePoint.normalized);
        float range = relativePoint.magnitude;
        Debug.DrawRay(castingRay.origin, castingRay.direction * range, Color.green);

        this.hits.Clear();
        Quaternion castRotation = Quaternion.LookRotation(castingRay.direction);

        List<Vector3> castFan = new List<Vector3>();
        // Both loops start at 1, so a count of n yields n-1 pairs. The defaults give pitch feelers
        // at ±5 to ±25 degrees (10 rays) and yaw feelers at ±10 degrees (2 rays), all rotated into
        // the central ray's frame by castRotation.
        for (int i = 1; i < verticalFeelersCount; ++i)
        {
            Vector3 slightlyUp = Quaternion.Euler(verticalFeelerIntervalAngle * i, 0, 0) * Vector3.forward;
            Vector3 slightlyDown = Quaternion.Euler(-verticalFeelerIntervalAngle * i, 0, 0) * Vector3.forward;

            castFan.Add(slightlyUp);
            castFan.Add(slightlyDown);

            Debug.DrawRay(castingRay.origin, castRotation * slightlyUp * range, Color.green);
            Debug.DrawRay(castingRay.origin, castRotation * slightlyDown * range, Color.green);
        }
        for (int i = 1; i < horizontalFeelersCount; ++i)
        {
            Vector3 slightlyRight = Quaternion.Euler(0, horizontalFeelerIntervalAngle * i, 0) * Vector3.forward;
            Vector3 slightlyLeft = Quaternion.Euler(0, -horizontalFeelerIntervalAngle * i, 0) * Vector3.forward;

            castFan.Add(slightlyRight);
            castFan.Add(slightlyLeft);

            Debug.DrawRay(castingRay.origin, castRotation * slightlyRight * range, Color.green);
            Debug.DrawRay(castingRay.origin, castRotation * slightlyLeft * range, Color.green);
        }

        //enter default value.
        float shortestDistance = this.Zoom;
        RaycastHit hit;

        Ray forwardCasting = new Ray(castingRay.origin, castRotation * Vector3.forward);

        // Cast a ray to see if we can reset the distance back to zoom immediately
        if (Physics.SphereCast(forwardCasting, sphereCastRadius, out hit, range, this.cullingMask))
        {
            // When the central cast hits, the baseline becomes the hit distance instead of Zoom;
            // fan hits must come in under this baseline to count.
            shortestDistance = hit.distance;
        }

        // The baseline always enters first, with weight 1.
        BlendStack<CastFanEntry> CastFanEntries = new BlendStack<CastFanEntry>();
        CastFanEntry fwdData = new CastFanEntry();
        fwdData.Contribution = 1.0f;
        fwdData.Distance = shortestDistance;
        CastFanEntries.Push(fwdData, new StaticBlendFactor(fwdData.Contribution), false);

        // If no cast in forward direction, then check if other directions will
        // affect our target distance.

        float averageDistance = 0.0f ;

        // @"Let the other rays override/correct the shortest distance"
        foreach (Vector3 rawCastDirection in castFan) {
            // A fan ray that misses adds no entry.
            float distance = Zoom;
            forwardCasting = new Ray(castingRay.origin, castRotation * rawCastDirection);
            
            if (Physics.SphereCast(forwardCasting, sphereCastRadius, out hit, range, this.cullingMask))
            {
                hits.Add(hit);
                Ray afterhit = new Ray(castingRay.origin, castRotation * rawCastDirection.normalized * hit.distance);
                Debug.DrawLine(afterhit.origin, afterhit.origin + (castRotation * rawCastDirection.normalized * hit.distance), Color.red);

                distance = hit.distance;

                // Only hits nearer than the baseline are pushed; farther hits are still recorded
                // for gizmos but do not change the distance.
                if (hit.distance < shortestDistance)
                {
                    CastFanEntry data = new CastFanEntry();
                    // The weight is the squared dot product of the feeler direction with the
                    // central direction, so it is never negative.
                    data.Contribution = Vector3.Dot(rawCastDirection, Vector3.forward);
                    data.Contribution *= data.Contribution;
                    data.Distance = distance;
                    CastFanEntries.Push(data, new StaticBlendFactor(data.Contribution), false);
                }
            }
        }

        // @"We will consider the average distance among all the ray casts, including forward cast."
        CastFanEntries.Update();
        // A plain mean of the entries' distances, with no weighting. Example: a baseline of 8 and
        // one fan entry of 4 give 6.
        foreach (CastFanEntry data in CastFanEntries) {
            averageDistance += data.Distance;
        }
        averageDistance /= CastFanEntries.Count;
        

        Debug.DrawLine(forwardCasting.origin, forwardCasting.origin + castRotation * Vector3.forward * averageDistance, Color.cyan);

        {
            //fake follow smoothing code
            float smoothDist = averageDistance;
            // Leaves MinSurfaceDistance between the camera and the blocking surface; with an
            // average of 6 and MinSurfaceDistance 1, the target is 5.
            averageDistance = averageDistance - MinSurfaceDistance; // Reduce distance by PlayerRadius

            // Moving outward, the distance is damped and then scaled by a weight that grows as the
            // camera nears the focal point. Example: Zoom 10 and smoothDist 6 give a weight of 0.4
            // on the default curve, so the Lerp factor is deltaTime*SmoothingRateSec*0.4.
            if (averageDistance > m_previousDistance) {
                smoothDist = Mathf.SmoothDamp(m_previousDistance, averageDistance, ref m_smoothedDistanceVelocity,
                    Time.deltaTime*SmoothingRateSec);
                float smoothingWeight = (Zoom - smoothDist)/Zoom;
                smoothingWeight = _smoothingCurve.Evaluate(smoothingWeight);
                smoothDist = Mathf.Lerp(m_previousDistance, smoothDist, Time.deltaTime*SmoothingRateSec*smoothingWeight);
            }
            else {
                // Moving inward or holding still uses a direct Lerp. With previous 6, target 3,
                // deltaTime 0.02 and rate 1, the result is 5.94.
                smoothDist = Mathf.Lerp(m_previousDistance, averageDistance, Time.deltaTime*SmoothingInRateSec);
            }

            // Places the camera at smoothDist along the line from the focal point back toward the
            // blended position.
            adjustedPOV.Position = this.m_previousFocalPoint - relativePoint.normalized * smoothDist;
            m_previousDistance = smoothDist;
            // Both values are stored for the next frame's blend and smoothing.
            this.m_previousPOV = adjustedPOV;
            return adjustedPOV;
        }
    }
}
