/*
 * Subscribes to each listed StickySurface in Awake and sets Stuck to true on the first stick
 * event; nothing here clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class StickyBody : MonoBehaviour {

	[SerializeField]
	private List<StickySurface> StickySurfaces;
	public bool Stuck;

	void Awake() {
		foreach(var surface in StickySurfaces) {
			surface.OnStick += OnStickToSurface;
		}
	}

	void OnStickToSurface(StickySurface stickySurface, StickySurface otherStickySurface) {
		Stuck = true;
	}

}
