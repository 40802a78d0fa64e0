/*
 * Holds a stamp texture and a stamp rate as public inspector data, with no behaviour.
 */
using UnityEngine;

public class PainterObject : MonoBehaviour {

	public Texture2D stamp;
	public float stampRate;

}
