using UnityEngine;

/// <summary>
/// Measures the frame rate the game runs at, averaged over the last half second of real time.
/// </summary>
public class DynamicQualityController : MonoBehaviour
{
	public float SampleTime = 0.5f;

	private float _elapsed;
	private int _frames;

	public int CurrentFrameRate { get; private set; }

	protected void Update()
	{
		_elapsed += Time.unscaledDeltaTime;
		_frames++;
		if (_elapsed >= SampleTime)
		{
			CurrentFrameRate = Mathf.RoundToInt(_frames / _elapsed);
			_elapsed = 0f;
			_frames = 0;
		}
	}
}
