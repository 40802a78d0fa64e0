/*
 * Holds one configurable segment limit, MaxSegments, with no behaviour of its own.
 */
using UnityEngine;

public class RoadBuilder : MonoBehaviour {

	public int MaxSegments;

}
