/*
 * Thin wrapper that sets the animator's Revealed flag on or off and triggers a smash effect, each
 * step skipped when its reference is unassigned.
 */
using UnityEngine;

public class CheckpointPlate : MonoBehaviour {

	[SerializeField]
	private Animator _animator;

	public CheckpointSmash CheckpointSmash;


	public void Reveal() {
		if(_animator != null) {
			_animator.SetBool("Revealed", true);
		}
	}

	public void Conceal() {
		if(_animator != null) {
			_animator.SetBool("Revealed", false);
		}
	}

	public void Claim () {
		if(CheckpointSmash != null) {
			CheckpointSmash.Smash();
		}
	}
}
