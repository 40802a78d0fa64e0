/*
 * Holds one clip together with the ranges a player draws volume and pitch from, the 3D rolloff
 * settings, and a weight for random selection among files that share an id.
 */
using UnityEngine;

public class AudioFile : MonoBehaviour, IAudioFile
{
	[SerializeField]
	private AudioClip					_clip;

	[SerializeField]
	private AudioRolloffMode			_rolloffMode		= AudioRolloffMode.Logarithmic;
	[SerializeField, Range(0f, 1f)]
	private float						_minVolume			= 0.8f;
	[SerializeField, Range(0f, 1f)]
	private float						_maxVolume			= 1.0f;
	[SerializeField]
	private float						_minPitch			= 0.8f;
	[SerializeField]
	private float						_maxPitch			= 1.2f;
	/// <summary>
	/// Sets how many times this file is repeated in its id's lookup array. For example, weights 1
	/// and 3 give chances of 25% and 75%, and a weight of 0 means the file is never picked.
	/// </summary>
	[SerializeField]
	private int							_randomSelectionWeight = 1;

	[SerializeField]
	private float 						_rolloffMinimumDistance2 = 10f;
	[SerializeField]
	private float 						_rolloffMaximumDistance = 500f;

	public AudioClip					AudioClip				{ get { return _clip; } }
	public float						MinVolume				{ get { return _minVolume; } }
	public float						MaxVolume				{ get { return _maxVolume; } }
	public float						MinPitch				{ get { return _minPitch; } }
	public float						MaxPitch				{ get { return _maxPitch; } }
	public float 						RolloffMinimumDistance		{ get { return _rolloffMinimumDistance2; } }
	public float 						RolloffMaximumDistance		{ get { return _rolloffMaximumDistance; } }
	public AudioRolloffMode 			RolloffMode					{ get { return _rolloffMode; } }

	protected void 						Awake()						{ EnsureRandomSelectionWeightPositive(); }

	private void EnsureRandomSelectionWeightPositive()
	{
		// Clamped so the property never reports a negative weight after Awake.
		if(_randomSelectionWeight < 0)
		{
			Debug.LogWarning("AudioFile \"" + gameObject.name + " has negative random selection weight");
			_randomSelectionWeight = 0;
		}
	}

	public int RandomSelectionWeight	{ get { return _randomSelectionWeight; } }
}
