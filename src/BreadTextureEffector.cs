/*
 * Describes how an object affects the bread texture: its type, strength, rate and the direction
 * the effect comes from. A red gizmo line shows that direction. Start checks the collider setup
 * and, for burners, that an achievement id is set.
 */
using UnityEngine;

public class BreadTextureEffector : MonoBehaviour
{
	/// <summary>
	/// The burn direction will be rotated with respect to
	/// the local rotation of this object unless worldSpaceDirection
	/// is true
	/// </summary>
	public Vector3 burnDir = Vector3.up;

	public DynamicBreadTexture.Type type;
	public float burnStrength;
	public float burnRate;
	public bool worldSpaceDirection;
	[Tooltip("Only works when the collider is NOT a trigger")]
	public bool useNormalDirection;
	[SerializeField]
	string _achievementID;
	public bool bothSides;

	public Vector3 burnDirection { get {
		 // In world-space and normal-based modes, burnDir is returned as set. Otherwise it is
		 // rotated by this transform.
		 return worldSpaceDirection || useNormalDirection ? burnDir : transform.TransformDirection(burnDir);
		}}

	public string IdForToastFromTwoDifferentBurnersAchievement { get { return _achievementID; } }

	protected void Start()
	{
		// Expects a Collider on this object. On a trigger, useNormalDirection is switched off.
		if (GetComponent<Collider>().isTrigger && useNormalDirection)
		{
			Debug.LogWarning("Triggers not supported with useNormalDirection on BreadTextureEFfector", gameObject);
			useNormalDirection = false;
		}

		if (type == DynamicBreadTexture.Type.Burn && string.IsNullOrEmpty(_achievementID))
		{
			Debug.LogWarning("Missing achievement id for burner on \"" + gameObject.LongName() + "\"");
		}
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position, transform.position + burnDirection);
	}
}
