/*
 * Sits on the root rigidbody of the bread's model (BreadControl adds it when the model changes) and
 * points back at the BreadControl that drives it. Triggers and collisions use Find to tell whether a
 * collider belongs to a bread.
 */
using UnityEngine;

public class BreadBody : MonoBehaviour
{
	public BreadControl Controller { get; set; }

	/// <summary>
	/// The bread body a collider belongs to: the one on its rigidbody, else the nearest one above it;
	/// null for a collider that is not part of a bread.
	/// </summary>
	public static BreadBody Find(Collider collider)
	{
		if (collider == null)
		{
			return null;
		}

		var rigidbody = collider.attachedRigidbody;
		if (rigidbody != null)
		{
			var body = rigidbody.GetComponent<BreadBody>();
			if (body != null)
			{
				return body;
			}
		}

		return collider.GetComponentInParent<BreadBody>();
	}
}
