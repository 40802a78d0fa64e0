/*
 * Holds the references that make up a bread slice rig: its root rigidbody, its skinned renderer
 * and four corner entries, each with a body and transforms. It also switches gravity, kinematics
 * and collision for every rigidbody or collider under the object in one call. The getters return
 * only the last value set, not a value read back from the bodies. Runs in edit mode as well as
 * play mode.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class BreadModel : MonoBehaviour
{
	[Serializable]
	public struct Corner
	{
		public BreadCorners Side;

		public Rigidbody Rigidbody;

		public Transform CornerCenter;

		public Transform JointPosition;
	}

	public Rigidbody RootRigidbody;

	public SkinnedMeshRenderer Renderer;

	public Corner BottomLeftCorner;

	public Corner BottomRightCorner;

	public Corner TopLeftCorner;

	public Corner TopRightCorner;

	private bool _isKinematic;

	private bool _isCollidable;

	private bool _hasGravity;

	private Rigidbody[] childRbs;

	public bool HasGravity
	{
		get
		{
			return _hasGravity;
		}
		set
		{
			_hasGravity = value;
			// The child rigidbody array is cached on first use, so bodies added afterwards are not
			// affected by HasGravity. IsKinematic and IsCollidable instead call
			// EnumerateWithChildren on every set.
			if (childRbs == null)
			{
				childRbs = base.gameObject.GetComponentsInChildren<Rigidbody>();
			}
			Rigidbody[] array = childRbs;
			foreach (Rigidbody rigidbody in array)
			{
				rigidbody.useGravity = value;
			}
		}
	}

	public bool IsKinematic
	{
		get
		{
			return _isKinematic;
		}
		set
		{
			_isKinematic = value;
			base.gameObject.EnumerateWithChildren(delegate(Rigidbody rb)
			{
				rb.isKinematic = value;
			}, true);
		}
	}

	public bool IsCollidable
	{
		get
		{
			return _isCollidable;
		}
		set
		{
			_isCollidable = value;
			base.gameObject.EnumerateWithChildren(delegate(Collider childCollider)
			{
				childCollider.enabled = value;
			}, true);
		}
	}

	private void Awake()
	{
		// Stamps each corner's Side to match the field it lives in, whatever the inspector holds.
		BottomLeftCorner.Side = BreadCorners.BottomLeft;
		BottomRightCorner.Side = BreadCorners.BottomRight;
		TopLeftCorner.Side = BreadCorners.TopLeft;
		TopRightCorner.Side = BreadCorners.TopRight;
	}

	/// <summary>
	/// Corner is a struct, so callers receive a copy; changing it does not write back here.
	/// </summary>
	public Corner GetCorner(BreadCorners corner)
	{
		switch (corner)
		{
		case BreadCorners.BottomLeft:
			return BottomLeftCorner;
		case BreadCorners.BottomRight:
			return BottomRightCorner;
		case BreadCorners.TopLeft:
			return TopLeftCorner;
		case BreadCorners.TopRight:
			return TopRightCorner;
		default:
			// Any value other than the four corners throws.
			throw new Exception();
		}
	}
}
