/*
 * Holds references to a shattered egg's yolk, centre base and base object. SmashableEgg uses the
 * base and centre to place the spawned pieces.
 */
using UnityEngine;

public class ShatteredEgg : MonoBehaviour
{
	public Transform YolkTransform;

	public Transform CentreBase;

	public GameObject EggBase;

}
