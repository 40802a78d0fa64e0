/*
 * Holds a single public grip decay multiplier and has no behaviour of its own.
 */
using UnityEngine;


public class SlippySurface : MonoBehaviour {

	public float gripDecayMultiplier;



}
