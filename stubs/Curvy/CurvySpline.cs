// Stand-in for Curvy 1.x (global namespace): a Catmull-Rom spline through the control points (child CurvySplineSegments), with TF 0..1 spread evenly over its segments.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum CurvyClamping { Clamp, Loop, PingPong }

public abstract class CurvySplineBase : MonoBehaviour
{
    /// <summary>The world position at TF (0..1 over the whole spline).</summary>
    public abstract Vector3 Interpolate(float tf);
    /// <summary>The spline's length along its approximation.</summary>
    public abstract float Length { get; }
    /// <summary>The TF that lies that far along the spline.</summary>
    public abstract float DistanceToTF(float distance);
    /// <summary>The orientation at TF: looking along the spline, up from the control points' up.</summary>
    public abstract Quaternion GetOrientationFast(float tf, bool autoRefresh = true);
}

public class CurvySpline : CurvySplineBase
{
    /// <summary>Approximation points per segment.</summary>
    public int Granularity = 20;
    /// <summary>A closed spline runs on from the last control point back to the first.</summary>
    public bool Closed;

    /// <summary>The control points: the CurvySplineSegments of the spline's children, in child order.</summary>
    public List<CurvySplineSegment> ControlPoints
    {
        get
        {
            var points = new List<CurvySplineSegment>();
            foreach (Transform child in transform)
            {
                var cp = child.GetComponent<CurvySplineSegment>();
                if (cp != null) points.Add(cp);
            }
            return points;
        }
    }

    public CurvySplineSegment FirstVisibleControlPoint { get { var cps = ControlPoints; return cps.Count > 0 ? cps[0] : null; } }
    public CurvySplineSegment LastVisibleControlPoint { get { var cps = ControlPoints; return cps.Count == 0 ? null : Closed ? cps[0] : cps[cps.Count - 1]; } }

    /// <summary>The positions are read live from the control points, so there is nothing cached to refresh.</summary>
    public void RefreshImmediately() { }

    int SegmentCount(int points) { return points < 2 ? 0 : Closed ? points : points - 1; }

    // Which segment a TF falls on, and where within it (0..1).
    void Locate(List<CurvySplineSegment> cps, float tf, out int segment, out float t)
    {
        int count = SegmentCount(cps.Count);
        float f = Mathf.Clamp01(tf) * count;
        segment = Mathf.Min((int)f, count - 1);
        t = f - segment;
    }

    Vector3 Point(List<CurvySplineSegment> cps, int i)
    {
        int n = cps.Count;
        if (Closed) return cps[((i % n) + n) % n].transform.position;
        // Open ends: the missing outer points mirror the neighbours, so the curve ends on the end points.
        if (i < 0) return 2f * cps[0].transform.position - cps[1].transform.position;
        if (i >= n) return 2f * cps[n - 1].transform.position - cps[n - 2].transform.position;
        return cps[i].transform.position;
    }

    public override Vector3 Interpolate(float tf)
    {
        var cps = ControlPoints;
        if (cps.Count == 0) return transform.position;
        if (cps.Count == 1) return cps[0].transform.position;
        int s; float t;
        Locate(cps, tf, out s, out t);
        Vector3 p0 = Point(cps, s - 1), p1 = Point(cps, s), p2 = Point(cps, s + 1), p3 = Point(cps, s + 2);
        float t2 = t * t, t3 = t2 * t;
        return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
    }

    public Vector3 InterpolateFast(float tf) { return Interpolate(tf); }

    /// <summary>The direction of travel at TF (normalized).</summary>
    public Vector3 GetTangent(float tf)
    {
        const float h = 0.0005f;
        float a = Mathf.Clamp01(tf - h), b = Mathf.Clamp01(tf + h);
        var d = Interpolate(b) - Interpolate(a);
        return d.sqrMagnitude > 0f ? d.normalized : Vector3.forward;
    }

    /// <summary>The up vector at TF, blended between the up of the segment's two control points.</summary>
    public Vector3 GetOrientationUpFast(float tf)
    {
        var cps = ControlPoints;
        if (cps.Count == 0) return transform.up;
        if (cps.Count == 1) return cps[0].transform.up;
        int s; float t;
        Locate(cps, tf, out s, out t);
        var up = Vector3.Lerp(cps[s].transform.up, cps[(s + 1) % cps.Count].transform.up, t);
        return up.sqrMagnitude > 0f ? up.normalized : Vector3.up;
    }

    public override Quaternion GetOrientationFast(float tf, bool autoRefresh = true)
    {
        return Quaternion.LookRotation(GetTangent(tf), GetOrientationUpFast(tf));
    }

    /// <summary>Points along the spline, Granularity per segment, first to last.</summary>
    public Vector3[] GetApproximation()
    {
        int segments = SegmentCount(ControlPoints.Count);
        if (segments == 0) return new[] { Interpolate(0f) };
        int steps = segments * Mathf.Max(1, Granularity);
        var points = new Vector3[steps + 1];
        for (int i = 0; i <= steps; i++) points[i] = Interpolate((float)i / steps);
        return points;
    }

    public override float Length
    {
        get
        {
            var points = GetApproximation();
            float length = 0f;
            for (int i = 1; i < points.Length; i++) length += Vector3.Distance(points[i - 1], points[i]);
            return length;
        }
    }

    public override float DistanceToTF(float distance)
    {
        var points = GetApproximation();
        if (points.Length < 2) return 0f;
        float walked = 0f;
        for (int i = 1; i < points.Length; i++)
        {
            float step = Vector3.Distance(points[i - 1], points[i]);
            if (walked + step >= distance)
                return (i - 1 + (step > 0f ? (distance - walked) / step : 0f)) / (points.Length - 1);
            walked += step;
        }
        return 1f;
    }

    float TFToDistance(float tf, Vector3[] points)
    {
        float f = Mathf.Clamp01(tf) * (points.Length - 1), walked = 0f;
        int whole = (int)f;
        for (int i = 1; i <= whole && i < points.Length; i++) walked += Vector3.Distance(points[i - 1], points[i]);
        if (whole < points.Length - 1) walked += (f - whole) * Vector3.Distance(points[whole], points[whole + 1]);
        return walked;
    }

    /// <summary>The TF of the point of the spline nearest to p.</summary>
    public float GetNearestPointTF(Vector3 p)
    {
        var points = GetApproximation();
        if (points.Length < 2) return 0f;
        float best = float.MaxValue, bestTF = 0f;
        for (int i = 1; i < points.Length; i++)
        {
            Vector3 a = points[i - 1], ab = points[i] - a;
            float u = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude) : 0f;
            float d = (a + ab * u - p).sqrMagnitude;
            if (d < best) { best = d; bestTF = (i - 1 + u) / (points.Length - 1); }
        }
        return bestTF;
    }

    /// <summary>Moves tf that far along the spline in direction (1 or -1), clamping, looping or ping-ponging at the ends; returns the new position.</summary>
    public Vector3 MoveByLengthFast(ref float tf, ref int direction, float distance, CurvyClamping clamping)
    {
        var points = GetApproximation();
        float length = 0f;
        for (int i = 1; i < points.Length; i++) length += Vector3.Distance(points[i - 1], points[i]);
        if (length <= 0f) return Interpolate(tf);
        float d = TFToDistance(tf, points) + distance * (direction >= 0 ? 1 : -1);
        switch (clamping)
        {
            case CurvyClamping.Loop:
                d = ((d % length) + length) % length;
                break;
            case CurvyClamping.PingPong:
                while (d < 0f || d > length)
                {
                    if (d > length) d = 2f * length - d; else d = -d;
                    direction = direction >= 0 ? -1 : 1;
                }
                break;
            default:
                d = Mathf.Clamp(d, 0f, length);
                break;
        }
        tf = DistanceToTF(d);
        return Interpolate(tf);
    }
}

public class CurvySplineSegment : MonoBehaviour
{
    /// <summary>The spline this control point belongs to (its parent's).</summary>
    public CurvySpline Spline { get { return transform.parent != null ? transform.parent.GetComponent<CurvySpline>() : null; } }

    /// <summary>The following control point (wrapping on a closed spline), null after the last.</summary>
    public CurvySplineSegment NextControlPoint
    {
        get
        {
            var spline = Spline;
            if (spline == null) return null;
            var cps = spline.ControlPoints;
            int i = cps.IndexOf(this);
            if (i < 0) return null;
            if (i + 1 < cps.Count) return cps[i + 1];
            return spline.Closed && cps.Count > 1 ? cps[0] : null;
        }
    }
}

/// <summary>Places its object on a spline each frame, at Position (a TF when Relative, a distance when Absolute).</summary>
public class AlignToSpline : MonoBehaviour
{
    public enum AlignMode { Relative, Absolute }

    public CurvySplineBase Spline;
    public AlignMode Mode = AlignMode.Relative;
    public float Position;
    public bool SetOrientation = true;

    void Update()
    {
        if (Spline == null) return;
        float tf = Mode == AlignMode.Relative ? Position : Spline.DistanceToTF(Position);
        transform.position = Spline.Interpolate(tf);
        if (SetOrientation) transform.rotation = Spline.GetOrientationFast(tf);
    }
}
