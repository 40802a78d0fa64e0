/*
 * Each frame, sets each pivot's local rotation to a blend between the two cover rotations, driven
 * by the matching page flip's turn value.
 */
using UnityEngine;

public class PageHelper : MonoBehaviour {
	[SerializeField]
	private Transform _rCover;
	[SerializeField]
	private Transform _lCover;
	[SerializeField]
	private Transform _rPivot;
	[SerializeField]
	private Transform _lPivot;
	[SerializeField]
	private MegaPageFlip _rp;
	[SerializeField]
	private MegaPageFlip _lp;
	
	
	void Update() {
		// Turn is scaled by 0.01, so a turn of 50 puts the right pivot halfway from the right
		// cover's rotation toward the left's. Quaternion.Lerp clamps the factor to 0..1.
		Quaternion ihr = Quaternion.Lerp(_rCover.localRotation, _lCover.localRotation, _rp.turn * 0.01f);
		Quaternion ihl = Quaternion.Lerp(_lCover.localRotation, _rCover.localRotation, _lp.turn * 0.01f);
		_rPivot.localRotation = ihr;
		_lPivot.localRotation = ihl;
	}
}
