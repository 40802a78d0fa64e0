using UnityEngine;

/// <summary>
/// Shakes its object (a camera, a HUD label, a slider handle) about the place it rests at, by up to shakeAmount
/// each frame while enabled; at rest when shakeAmount is 0 or the component is disabled.
/// </summary>
public class CameraShake : MonoBehaviour
{
	public float shakeAmount;
	public float decreaseFactor;

	private Vector3 _restPosition;
	private bool _shaking;

	protected void OnEnable()
	{
		_restPosition = transform.localPosition;
		_shaking = false;
	}

	protected void OnDisable()
	{
		if (_shaking)
		{
			transform.localPosition = _restPosition;
			_shaking = false;
		}
	}

	protected void Update()
	{
		if (!_shaking)
		{
			_restPosition = transform.localPosition;
		}
		if (shakeAmount > 0f)
		{
			transform.localPosition = _restPosition + Random.insideUnitSphere * shakeAmount;
			_shaking = true;
			if (decreaseFactor > 0f)
			{
				shakeAmount = Mathf.Max(0f, shakeAmount - Time.deltaTime * decreaseFactor);
			}
		}
		else if (_shaking)
		{
			transform.localPosition = _restPosition;
			_shaking = false;
		}
	}
}
