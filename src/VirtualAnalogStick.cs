/*
 * An on-screen analog stick for touch play: a disc and a stick knob inside it. Points are in screen
 * pixels; UpdateStickPosition moves the knob by a vector of length 0..1 of its range.
 */
using UnityEngine;

public class VirtualAnalogStick : MonoBehaviour
{
	[SerializeField]
	private RectTransform _disc;

	[SerializeField]
	private RectTransform _stick;

	[SerializeField]
	private float _discRadius = 100f;

	[SerializeField]
	private float _stickRadius = 40f;

	[SerializeField]
	private float _touchAreaScale = 1.5f;

	public float DiscRadius
	{
		get { return _discRadius; }
	}

	public float StickRadius
	{
		get { return _stickRadius; }
	}

	public Vector2 Centre
	{
		get
		{
			var disc = _disc != null ? _disc : transform;
			return new Vector2(disc.position.x, disc.position.y);
		}
	}

	public bool Visible
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	/// <summary>Whether a screen point is within the stick's touch area (a bit wider than its disc).</summary>
	public bool ContainsPoint(Vector2 point)
	{
		return Visible && (point - Centre).magnitude <= _discRadius * _touchAreaScale;
	}

	public bool DiscContainsPoint(Vector2 point)
	{
		return Visible && (point - Centre).magnitude <= _discRadius;
	}

	public void UpdateStickPosition(Vector2 normalizedOffset)
	{
		if (_stick == null)
		{
			return;
		}
		var offset = Vector2.ClampMagnitude(normalizedOffset, 1f) * (_discRadius - _stickRadius);
		_stick.localPosition = new Vector3(offset.x, offset.y, 0f);
	}
}
