/*
 * On each enable, hides the renderer with blend shape 0 at full weight; after _startingDelay
 * seconds it shows the renderer and sets the animator's isGrowing flag.
 */
using UnityEngine;
using System.Collections;
using ZenriVik;

public class SpillGrow : MonoBehaviour
{
	SkinnedMeshRenderer smr;
	Animator a;
	[SerializeField] float _startingDelay = 0.3f;

	void OnEnable()
	{
		smr = GetComponent<SkinnedMeshRenderer>();
		smr.SetBlendShapeWeight(0, 100.0f);
		a = GetComponent<Animator>();
		smr.enabled = false;

		StartCoroutine(Grow());
	}

	IEnumerator Grow()
	{
		yield return new WaitForSeconds(_startingDelay);
		smr.enabled = true;
		a.SetBool("isGrowing", true);
	}
}
