/*
 * Pins a transform in the editor outside play mode. OnEnable snapshots the local position,
 * rotation and scale whose flags are set, and each Update writes those values back, so hand edits
 * snap back. During play both methods do nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ConstrainInEditMode : MonoBehaviour
{
	public bool		Position = true;
	public bool		Rotation = true;
	public bool		Scale = true;

	Vector3			m_constrainedPosition;
	Quaternion		m_constrainedRotation;
	Vector3			m_constrainedScale;

	void Update()
	{
		if (Application.isEditor && !Application.isPlaying)
		{
			if (Position) transform.localPosition = m_constrainedPosition;
			
			if (Rotation) transform.localRotation = m_constrainedRotation;
			
			if (Scale) transform.localScale = m_constrainedScale;
		}
	}

	void OnEnable()
	{
		if (Application.isEditor && !Application.isPlaying)
		{
			if (Position) m_constrainedPosition = transform.localPosition;
			
			if (Rotation) m_constrainedRotation = transform.localRotation;
			
			if (Scale) m_constrainedScale = transform.localScale;
		}
	}
}
