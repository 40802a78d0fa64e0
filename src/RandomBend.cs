/*
 * On enable, including in edit mode, gives the attached bend a random angle within the serialized
 * range, then nudges the transform after 0.1 s.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class RandomBend : MonoBehaviour {
	[SerializeField]
	private Vector2 _range;
	
	private MegaBend mb;
	
	void OnEnable() {
		mb = GetComponent<MegaBend>();
		mb.angle = UnityEngine.Random.Range(_range.x, _range.y);
		StartCoroutine(UpdateDeform());
	}

	IEnumerator UpdateDeform() {
		// Each enable adds another 0.001 offset on every axis, so repeated enables move the object
		// slightly further each time.
		yield return new WaitForSeconds(.1f);
        // hack for deform refresh
		transform.Translate(Vector3.one*.001f);
	}
}
