/*
 * At Awake, turns the TubeRenderer's chain of transforms into a physical cable. Both end points
 * lose their CharacterJoint. Each inner point is jointed to a neighbour's Rigidbody and gets its
 * SphereCollider enabled. Every point after the first faces the one before it.
 */
using UnityEngine;

public class Cable : MonoBehaviour
{
	[SerializeField]
	private bool _reversChainDirection;

	TubeRenderer tr;

	[ExposedMethod("OrientCablePoints")]
	public string orientCablePoints = "Orient Cable Points";

	void Awake()
	{
		tr = GetComponent<TubeRenderer>();

		for (int i = 0; i < tr._transformPos.Count; i++)
		{
			if (i == 0 || i == tr._transformPos.Count - 1)
			{
				Destroy(tr._transformPos[i].GetComponent<CharacterJoint>());
			}
			else
			{
				if (!_reversChainDirection)
				{
					// Each inner point hangs from the previous point, or from the next one when
					// reversed.
					tr._transformPos[i].GetComponent<CharacterJoint>().connectedBody = tr._transformPos[i - 1].GetComponent<Rigidbody>();
				}
				else
				{
					tr._transformPos[i].GetComponent<CharacterJoint>().connectedBody = tr._transformPos[i + 1].GetComponent<Rigidbody>();
				}

				tr._transformPos[i].GetComponent<SphereCollider>().enabled = true;
			}

			if (i != 0)
			{
				tr._transformPos[i].LookAt(tr._transformPos[i - 1]);
			}
		}
	}

	private void OrientCablePoints()
	{
		TubeRendererPoint[] points = GetComponentsInChildren<TubeRendererPoint>();

		for (int i = 0; i < points.Length; i++)
		{
			if (i != 0)
			{
				points[i].transform.LookAt(points[i - 1].transform.position);
			}
		}
	}
}
