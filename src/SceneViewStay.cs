/*
 * Component with an empty Start that does nothing at runtime.
 */
using UnityEngine;

public class SceneViewStay : MonoBehaviour {

	void Start () {
	
	}
}
