/*
 * Holds an IsCollected flag and a private list of sticky surfaces.
 */
using System.Collections.Generic;
using UnityEngine;

public class StickyCollectable : MonoBehaviour {
	public bool IsCollected;
	private List<StickySurface> StickySurfaces;

	void OnCollisionEnter(Collision collision) {

	}
}
