/*
 * Tags a teleport checkpoint object with the venue it belongs to.
 */
using UnityEngine;

public class TeleportCheckpointHolder : MonoBehaviour 
{
	public LTVenue venue;
}
