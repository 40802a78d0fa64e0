/*
 * Moves an object along a Curvy spline through its AlignToSpline component, which Awake sets to
 * relative mode without orientation. Phase converts between the object's position on the path and
 * the time span covered by the displacement curve's keys.
 */
using UnityEngine;
using FluffyUnderware.Curvy;
using Engine;

[ExecuteInEditMode]
[RequireComponent(typeof(AlignToSpline))]
public class SplinePathCurveAnimator : MonoBehaviour
{
	#region fields with accessors
	public CurvySplineBase Path
	{
		get { return _motionPath; }

		set 
		{ 
			_motionPath = value;
			// Keeps the AlignToSpline's spline in step with the stored path.
			m_alignToSpline.Spline = value;  
		}
	}

	public float Phase
	{
		get 
		{ 
			var lastKeyframe = _displacementCurve.keys[_displacementCurve.keys.Length - 1];
			// The getter multiplies the position by the span from the first key time to the last;
			// with keys from 0 to 2, a position of 0.25 gives 0.5.
			return m_alignToSpline.Position * (lastKeyframe.time - _displacementCurve.keys[0].time);
		}

		set 
		{ 
			var lastKeyframe = _displacementCurve.keys[_displacementCurve.keys.Length - 1];
			// The setter divides the curve's value at the given phase by the same span; with the
			// default 0..1 linear curve, a value of 0.4 gives position 0.4.
			m_alignToSpline.Position = _displacementCurve.Evaluate(value) / (lastKeyframe.time - _displacementCurve.keys[0].time);
		}
	}

	#endregion

	#region Variables
	[SerializeField] AlignToSpline m_alignToSpline;
	[SerializeField] CurvySplineBase _motionPath;
	[Range(0f, 1f)] public float EditorPreviewPhase;
	
	[SerializeField] AnimationCurve _displacementCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	#endregion
	
	#region Unity lifecycle
	void Awake()
	{
		m_alignToSpline.Mode = AlignToSpline.AlignMode.Relative;
		m_alignToSpline.SetOrientation = false;
		m_alignToSpline.Spline = _motionPath;
	}
	#endregion
}
