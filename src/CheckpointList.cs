/*
 * Gathers the CheckpointMarkupBase found under each control point of the course spline at Start,
 * in control-point order, and exposes them as an ordered, enumerable course. Callers walk the
 * course with First and NextCheckpoint, so these lookups only make sense after Start has filled
 * the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckpointList : MonoBehaviour, IEnumerable<CheckpointMarkupBase> {

	List<CheckpointMarkupBase> Checkpoints = new List<CheckpointMarkupBase>();
	public CurvySpline _courseSpline;
	public CurvySplineSegment _firstSegment;
	
	IEnumerator IEnumerable.GetEnumerator() {
		return this.GetEnumerator();
	}

	public int IndexOf(CheckpointMarkupBase checkpoint) {
		return Checkpoints.IndexOf(checkpoint);
	}

	/// <summary>
	/// Returns null after the last checkpoint; a checkpoint not in the list gives index -1, so the
	/// first checkpoint is returned.
	/// </summary>
	public CheckpointMarkupBase NextCheckpoint(CheckpointMarkupBase checkpoint) {
		var checkpointIndex = Checkpoints.IndexOf(checkpoint);

		return checkpointIndex+1 >= Checkpoints.Count ? null : Checkpoints[checkpointIndex+1];
	}

	/// <summary>
	/// Needs at least one collected checkpoint; an empty list throws ArgumentOutOfRangeException.
	/// </summary>
	public CheckpointMarkupBase First {
		get { return Checkpoints[0]; }
	}

	public IEnumerator<CheckpointMarkupBase> GetEnumerator() {
		return Checkpoints.GetEnumerator();
	}

	void Start () {
		// Refreshing first makes ControlPoints current before they are scanned.
		_courseSpline.RefreshImmediately();

		for(int i = 0; i < _courseSpline.ControlPoints.Count; i++) {
			CheckpointMarkupBase checkpoint = null;
				var controlPoint = _courseSpline.ControlPoints[i];

				checkpoint = controlPoint.GetComponentInChildren<CheckpointMarkupBase>();
			// Control points without a checkpoint child are skipped, so list indices need not
			// match control-point indices.
			if(checkpoint != null) {
				Checkpoints.Add(checkpoint);
			}
		}
	}
}
