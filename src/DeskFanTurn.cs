/*
 * Swings a hinge back and forth with its motor. When the hinge reaches a limit while driving
 * toward it, the wanted velocity flips sign. After a delay, the motor is reapplied with that
 * velocity.
 */
using UnityEngine;
using System.Collections;

public class DeskFanTurn : MonoBehaviour
{

	HingeJoint _hinge;

	bool _inDelay;
	[SerializeField]
	float _delayBetweenDirectionChange = 0.1f;
	JointMotor _jointMotor;
	float _wantedVelocity;
	Rigidbody _thisRigidbody;

	void Start()
	{
		_hinge = GetComponent<HingeJoint>();
		_wantedVelocity = _hinge.motor.targetVelocity;
		_jointMotor = _hinge.motor;

		_thisRigidbody = GetComponent<Rigidbody>();
	}

	IEnumerator ChangeDirectoionCoroutine()
	{
		_wantedVelocity = -_wantedVelocity;
		// JointMotor is a struct, so changes only apply when assigned back. During the pause, the
		// previous target still applies.
		_hinge.motor = _jointMotor;
		yield return new WaitForSeconds(_delayBetweenDirectionChange);
		ChangeDirection();
	}

	void ChangeDirection()
	{
		_jointMotor.targetVelocity = _wantedVelocity;
		_jointMotor.force = 100;
		_hinge.motor = _jointMotor;


		_thisRigidbody.WakeUp();
		_inDelay = false;
	}

	void Update()
	{
		// _inDelay stops a second coroutine from starting while the hinge is still at the limit.
		if (((_hinge.angle >= _hinge.limits.max && _wantedVelocity > 0) || (_hinge.angle <= _hinge.limits.min && _wantedVelocity < 0)) && !_inDelay)
		{
			_inDelay = true;
			StartCoroutine(ChangeDirectoionCoroutine());
		}
	}
}
