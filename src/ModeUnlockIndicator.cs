/*
 * Starts and stops a serialized particle system, including its child systems, to show or hide a
 * new-unlock hint.
 */
using UnityEngine;

public class ModeUnlockIndicator : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem _newUnlockParticle;

	public void ShowParticle()
	{
		_newUnlockParticle.Play(true);
	}

	public void HideParticle()
	{
		_newUnlockParticle.Stop(true);
	}

	private void Start()
	{

	}
}
