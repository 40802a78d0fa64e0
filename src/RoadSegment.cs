/*
 * One piece of the scrolling road: a curvature spline plus front and rear connectors used to join
 * neighbours end to end. Attaching aligns the neighbour by its opposite connector to this one's
 * pose and records only this side of the link. Queries project points onto the spline, and
 * NextPoint is a tracker child that DynamicRoad positions.
 */
using System.Linq;
using Edit;
using UnityEngine;

public class RoadSegment : MonoBehaviour {

	public Transform NextPoint;
	public Transform FrontConnector;
	public Transform RearConnector;
	public CurvySpline CurvatureSpline;

    [ReadOnly]
    public RoadSegment FrontSegment;
    [ReadOnly]
    public RoadSegment RearSegment;

	[ExposedMethod("TestAttatchToFront")]
	public string TestConnectFront = "Connect Front";
	public RoadSegment TestFrontSegmentToAttach;

	[ExposedMethod("TestAttatchToRear")]
	public string TestConnectRear = "Connect Rear";
	public RoadSegment TestRearSegmentToAttach;


	public void TestAttatchToFront() {
		AttatchToFront(TestFrontSegmentToAttach);
	}

	public void TestAttatchToRear() {
		AttatchToRear(TestRearSegmentToAttach);
	}

    public void ClearRear() {
        if(RearSegment != null) {
            if(RearSegment.FrontSegment != null) { RearSegment.FrontSegment = null; }
            RearSegment = null;
        }
    }

    /// <summary>
    /// Breaks the link on both sides when one exists; with no FrontSegment it does nothing.
    /// </summary>
    public void ClearFront() {
        if(FrontSegment != null) {
            if(FrontSegment.RearSegment != null) { FrontSegment.RearSegment = null; }
            FrontSegment = null;
        }
    }

    /// <summary>
    /// Sets only this FrontSegment, leaving the new segment's RearSegment untouched, and aligns the
    /// new segment by its RearConnector to this FrontConnector's position and rotation.
    /// </summary>
    public void AttatchToFront(RoadSegment segment) {

        FrontSegment = segment;
		FrontSegment.transform.AlignPositionByChild (FrontSegment.RearConnector, FrontConnector.position, FrontConnector.rotation);
    }

	public void AttatchToRear(RoadSegment segment) {
		RearSegment = segment;
		RearSegment.transform.AlignPositionByChild(RearSegment.FrontConnector, RearConnector.position, RearConnector.rotation);
	}

    public float DistanceFromCurve(Vector3 point) {
        // Distance is measured to the nearest approximation point rather than the exact curve, so
        // accuracy follows the spline's sampling density.
        var curvePoints = CurvatureSpline.GetApproximation();
        return curvePoints.Min(vector3 => Vector3.Distance(vector3, point));
    }

    public Vector3 ProjectPointOnto(Vector3 point) {
        var tf = CurvatureSpline.GetNearestPointTF(point);
        return CurvatureSpline.InterpolateFast(tf);
    }

    public Quaternion GetDirectionAtPoint(Vector3 point) {
        var tf = CurvatureSpline.GetNearestPointTF(point);
        return CurvatureSpline.GetOrientationFast(tf, autoRefresh: false);
    }

    private void Awake() {

        // Created in Awake so NextPoint exists before DynamicRoad writes to it in Update.
        var nextPointRef = new GameObject("Next Point");

			nextPointRef.ParentTo(this, true);

        NextPoint = nextPointRef.transform;
    }
}
