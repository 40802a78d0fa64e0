/*
 * Animates a car running on a DynamicRoad by copying the steering wheel angle to the front axle
 * and drifting sideways. The drift eases the road's PositionOffset.z toward a random target that
 * AdjustDisplacement re-picks after random intervals, scheduled with Invoke from one second after
 * Start.
 */
using System;
using System.Collections;
using UnityEngine;

public class RunningCar : MonoBehaviour {

	public CarBody Body; 
	public CarAxel FrontAxel;
	public CarAxel RearAxel;
	public CarSteeringWheel SteeringWheel;

	public DynamicRoad Road;

	[SerializeField]
	public AnimationCurve _turnAngleToPositionOffset;
	public float IdealRoadOffset = 25.5f;
	public float SideDriftSpeed = 1;

	public float MinTurnAngle;
	public float MaxTurnAngle;
	public float MaxSideDisplacement;
	public FloatRange SideDriftAdjustIntervalSec;

	public MeshRenderer LeftTailLight;
	public MeshRenderer RightTailLight;

	public FloatRange SpeedBumpIntervalRange;

	float _desiredSideDisplacement;
	float _initialSideDisplacement;

	void Start() {
		// The starting z offset is the centre every drift target is measured from.
		_initialSideDisplacement = Road.PositionOffset.z;
		Invoke("AdjustDisplacement", 1);
	}

	void Update () {
		if(SteeringWheel != null && FrontAxel != null) {
			FrontAxel.TurnAngle = SteeringWheel.TurnAngle;
			// Drift runs only when both SteeringWheel and FrontAxel are set; each frame closes
			// deltaTime * SideDriftSpeed of the gap, so 0.016 * 1 moves 1.6% closer.
			Road.PositionOffset.z = Mathf.Lerp(Road.PositionOffset.z, _desiredSideDisplacement, Time.deltaTime*SideDriftSpeed);
		}
	}

	void AdjustDisplacement ()
	{
		// The target is the starting offset plus a random amount up to MaxSideDisplacement passed
		// through RandomSign, and the next pick is timed from SideDriftAdjustIntervalSec.
		_desiredSideDisplacement = _initialSideDisplacement + GameExtensions.RandomSign(UnityEngine.Random.Range(0, MaxSideDisplacement));
		var timeToDisplace = UnityEngine.Random.Range (SideDriftAdjustIntervalSec.Start, SideDriftAdjustIntervalSec.End);
		Invoke ("AdjustDisplacement", timeToDisplace);
	}

	IEnumerator BumpsRoutine ()
	{
		while(true) {
			yield return new WaitForSeconds (UnityEngine.Random.Range (SpeedBumpIntervalRange.Start, SpeedBumpIntervalRange.End));
			Body.HitBump ();
		}
		
	}
}
