/*
 * Keeps an endless road of pooled segments around a fixed pivot and moves a tracker along their
 * splines each frame. GenerateNodes lays a centre segment with chains ahead and behind, Play
 * anchors the tracker at the pivot, and Update advances it while sampling a look-ahead point whose
 * heading sets RoadCurvature. Crossing into a new segment recycles the rearmost segment to the
 * front. Either the car is moved onto the tracker or the road is shifted so the tracker stays at
 * the pivot.
 */
using System;
using System.Collections.Generic;
using Edit;
using UnityEngine;
using System.Linq;

public class DynamicRoad : MonoBehaviour {

    public MultiGameObjectPool SegmentPool;

    public UnityEngine.Transform ActiveNodesContainer;
    public UnityEngine.Transform CarTransform;
	public UnityEngine.Vector3 PositionOffset;
	public UnityEngine.Vector3 RotationOffset;
	public bool DisplaceCar;
	public float RoadCurvature;

    public bool RecycleRoad = true;
    public int SegmentCount = 10;
    public float IdealDistanceAhead = 100;
    public float IdealDistanceBehind = 100;

    /// <summary>
    /// Ordered frontmost first: index 0 is the furthest segment ahead and the last entry the
    /// furthest behind; ReplaceFront relies on this.
    /// </summary>
    public List<RoadSegment> _activeSegments = new List<RoadSegment>();
    [ReadOnly]
    public RoadSegment CurrentSegment;
    [ReadOnly]
    public RoadSegment ProjectedSegment;
    public bool IsPlaying;
    public float ProjectedSegmentDistance = 1;
    public float MovementSpeed = 1;
    public float TurnRate = 10;

    public Transform Pivot;

    /// <summary>
    /// Normalized spline position (TF) of the tracker on CurrentSegment and of the look-ahead point
    /// on ProjectedSegment.
    /// </summary>
    float _currentTF;
    float _projectedTF;
    private int _moveDirection = 1;
    private Quaternion m_previousOrientation;

    [ExposedMethod("GenerateNodes")]
    public string TestGenerate = "Generate Road";

    [ExposedMethod("Play")]
    public string TestPlay = "Play Road";

    [ExposedMethod("ReplaceFront")]
    public string TestReplaceFront = "Repace Front";

    /// <summary>
    /// Needs CurrentSegment from GenerateNodes, which is why Start delays this call by half a
    /// second.
    /// </summary>
    public void Play() {
        ActiveNodesContainer.AlignTo(Pivot);

        _currentTF = CurrentSegment.CurvatureSpline.GetNearestPointTF(Pivot.position);

        IsPlaying = true;
    }

    public void GenerateNodes() {

        var segment = SegmentPool.Spawn<RoadSegment>(Pivot.position, Pivot.rotation);
				segment.ParentTo (ActiveNodesContainer);


        var frontSegments = new List<RoadSegment>(SegmentCount);

        var previousSegment = segment;

        // Builds SegmentCount - 1 segments each way: 10 gives 9 ahead, 9 behind and 19 in total.
        for(int i = 1; i < SegmentCount; i++) {

					var nextSegment = SegmentPool.Spawn<RoadSegment>();

					previousSegment.AttatchToFront (nextSegment);

            frontSegments.Add(nextSegment);

            previousSegment = nextSegment;
        }

        var rearSegments = new List<RoadSegment>(SegmentCount);

        previousSegment = segment;
        for(int i = 1; i < SegmentCount; i++) {

					var nextSegment = SegmentPool.Spawn<RoadSegment>();

					previousSegment.AttatchToRear (nextSegment);

            rearSegments.Add(nextSegment);

            previousSegment = nextSegment;
        }

        var allSegments = new List<RoadSegment>(1 + SegmentCount * 2);
        // Reversing puts the furthest front segment first, giving front-to-rear order around the
        // centre.
        frontSegments.Reverse();
        allSegments.AddRange(frontSegments);
        allSegments.Add(segment);
        allSegments.AddRange(rearSegments);

        AddSegments(allSegments);

        CurrentSegment = segment;
    }
		private void AddSegments (IEnumerable<RoadSegment> segments) {
			foreach(var segment in segments) {
					AddSegment (segment);
			}
		}

    private void AddSegment(RoadSegment segment) {
        _activeSegments.Add(segment);
        segment.ParentTo(ActiveNodesContainer);
    }

    /// <summary>
    /// Clears this segment's own links and the back-links on those neighbours before returning it
    /// to the pool.
    /// </summary>
    private void RemoveSegment(RoadSegment segment) {
        segment.ClearFront();
        segment.ClearRear();
        _activeSegments.Remove(segment);
        SegmentPool.DeSpawn(segment);
    }

    private RoadSegment GetClosestSegment() {
        var closestSegment = _activeSegments.OrderBy(segment => segment.DistanceFromCurve(Pivot.position)).First();
        return closestSegment;
    }

    /// <summary>
    /// Drops the last (rearmost) entry, spawns a segment attached ahead of the first (frontmost)
    /// one and inserts it at index 0, keeping front-first order and a constant count.
    /// </summary>
    public RoadSegment ReplaceFront() {

        var frontSegment = _activeSegments.Last();

        RemoveSegment(frontSegment);

			var firstSegment = _activeSegments.First();

			var newSegment = SegmentPool.Spawn<RoadSegment>();

        firstSegment.AttatchToFront (newSegment);

        _activeSegments.Insert(0, newSegment);

			newSegment.ParentTo(ActiveNodesContainer);

        return newSegment;
    }

    private void Start() {
        GenerateNodes();

        Invoke("Play", 0.5f);
    }

    /// <summary>
    /// Moves distance along the spline from currentTF with loop clamping, on copies of the TF and
    /// direction. A lower TF afterwards means the move wrapped past the end, so the result switches
    /// to FrontSegment at the wrapped TF: 0.95 advancing to 0.03 yields FrontSegment at 0.03. One
    /// hop at most is made per call.
    /// </summary>
    static void AdvanceTF(RoadSegment startingSegment, float currentTF, int moveDirection, float distance, out RoadSegment out_segment, out float out_advancedTF, out Vector3 out_newPosition) {

    	var priorTF = currentTF;
    	out_newPosition = startingSegment.CurvatureSpline.MoveByLengthFast(ref currentTF, ref moveDirection, distance, CurvyClamping.Loop);

    	if(priorTF > (out_advancedTF = currentTF)) {
    		//We have exited this spline into the next
				out_segment = startingSegment.FrontSegment;

    		out_newPosition = out_segment.CurvatureSpline.InterpolateFast(currentTF);
    	} else {
    		out_segment = startingSegment;
    	}
    }

    void Update() {

			if(!GameManager.Instance.Playable) { return; }

        if(IsPlaying && CurrentSegment != null) {

            Vector3 projectedPosition, newPosition;

						// The look-ahead is sampled from the old tracker state before the next
						// call overwrites CurrentSegment and _currentTF.
						AdvanceTF(CurrentSegment, _currentTF, _moveDirection, ProjectedSegmentDistance, out ProjectedSegment, out _projectedTF, out projectedPosition);
						var priorSegment = CurrentSegment;
				    AdvanceTF(CurrentSegment, _currentTF, _moveDirection, MovementSpeed*Time.deltaTime, out CurrentSegment, out _currentTF, out newPosition);

            Debug.DrawRay(newPosition, Vector3.up, Color.magenta);
            Debug.DrawRay(projectedPosition-PositionOffset, Vector3.up, Color.blue);

            // One segment crossed means one segment recycled.
            if(CurrentSegment != priorSegment && RecycleRoad) {
                ReplaceFront();
            }

            var projectedOrientation = ProjectedSegment.CurvatureSpline.GetOrientationFast(_projectedTF);
            var currentOrientation = CurrentSegment.CurvatureSpline.GetOrientationFast(_currentTF);

            // Vector3.Angle is unsigned, so this runs from 90 when heading along world forward to
            // -90 when heading back; 30 degrees off gives 60.
            RoadCurvature = 90 - Vector3.Angle(Vector3.forward, projectedOrientation * Vector3.forward);
            Debug.DrawRay(newPosition, projectedOrientation * Vector3.forward, Color.red);

            CurrentSegment.NextPoint.rotation = currentOrientation;
            CurrentSegment.NextPoint.position = newPosition ;
			
			if(DisplaceCar) {
				CarTransform.position = newPosition - PositionOffset;
			    CarTransform.rotation = currentOrientation * Quaternion.Euler(-RotationOffset);
			} else {
				// Moves the whole road container so the tracker lands at the offset pivot, leaving
				// the car still while the road moves under it.
				ActiveNodesContainer.transform.AlignPositionByChild(CurrentSegment.NextPoint.transform, Pivot.position + PositionOffset, Pivot.rotation * Quaternion.Euler(RotationOffset));
			}
        }
    }
}
