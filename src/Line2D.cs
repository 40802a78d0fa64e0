/*
 * An infinite 2D line through two points, with perpendicular distance and side-of-line tests.
 */
using UnityEngine;

public class Line2D {

    public Vector2 Start;
    public Vector2 End;

    public Line2D(Vector2 start, Vector2 end)
    {
        Start = start;
        End = end;
    }

    public float DistanceTo (Vector2 point)
    {
        // Twice the triangle area divided by the segment length; equal endpoints make the
        // denominator zero.
        float numerator = Mathf.Abs(
			((End.y - Start.y) * point.x ) - ((End.x - Start.x) * point.y) + (End.x * Start.y) - (End.y * Start.x)
			);

        float denominator = Mathf.Sqrt(
			(((End.y - Start.y) * (End.y - Start.y)) + ((End.x - Start.x) *  (End.x - Start.x))));

        return numerator / denominator;
    }

    //gets which side this line the point lies on
    public int Side(Vector2 point)
    {
        // For the line from (0,0) to (0,1), point (1,0) gives 1, point (-1,0) gives -1, and points
        // on the line give 0.
        float cross = (point.x - Start.x) * (End.y - Start.y) - (point.y - Start.y) * (End.x - Start.x);

        return cross == 0 ? 0 : (int)(Mathf.Sign(cross));
    }

    public override string ToString()
    {
        return string.Format("{0}:{1}", Start, End);
    }

}
