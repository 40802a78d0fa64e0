/*
 * Holds the canister on a FixedJoint that cannot break for the first _startWaitTime seconds. After
 * that, it restores the original break force, or uses _zeroGBreakForce when gravity is zero. Once
 * the joint breaks, the gas particle turns on and, in zero gravity, the body is pushed along its
 * negative up axis each frame.
 */
using UnityEngine;
using System.Collections;

public class GasCanister : MonoBehaviour
{
	[SerializeField]
	private GameObject _gasParticle;
	[SerializeField]
	private Rigidbody _body;
	[SerializeField]
	private float _propulsion;

	FixedJoint fj;

	float jointBreakForce;
	public bool ValveOpen = false;

	[SerializeField]
	private float _startWaitTime = 5;

	[SerializeField]
	private float _zeroGBreakForce = 5;

	void Start()
	{
		fj = GetComponent<FixedJoint>();
		jointBreakForce = fj.breakForce;

		fj.breakForce = 1e9f;
		StartCoroutine(OnStartWait());
	}

	void Update()
	{
		if (Physics.gravity == Vector3.zero)
		{
			if (ValveOpen)
			{
				_body.AddForce(-_body.transform.up * _propulsion);
			}
		}
	}

	IEnumerator OnStartWait()
	{
		yield return new WaitForSeconds(_startWaitTime);

		if (Physics.gravity == Vector3.zero)
		{
			fj.breakForce = _zeroGBreakForce;
		}
		else
		{
			fj.breakForce = jointBreakForce;
		}
	}

	void OnJointBreak(float breakForce)
	{
		_gasParticle.SetActive(true);
		ValveOpen = true;
	}

	public void SetGasParticle(GameObject newGasParticle)
	{
		_gasParticle = newGasParticle;
	}
}
