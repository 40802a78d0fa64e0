/*
 * Starts as a kinematic body that becomes dynamic only when something on the Toast layer hits it.
 * The first time the activation collider enters its trigger, it switches off the listed lit
 * objects and shows the broken glass. It then pushes each glass piece away from the glass centre
 * and plays the bulb explosion sound.
 */
using UnityEngine;


public class FuseBoxSwitch : MonoBehaviour
{
	private Rigidbody _thisRigidbody;

	[SerializeField]
	private GameObject[] _lightOffObjects;
	[SerializeField]
	private GameObject _brokenGlass;
	[SerializeField]
	private float _glassBreakExplosionForce;
	[SerializeField]
	private Collider _activationCollider;
	[SerializeField]
	private GameObject _workingLight;
	[SerializeField]
	private float _igniteTriggerActivationDelay;

	[SerializeField]
	private GameObject _petrolSpill;

	private bool _lightTriggered;

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.layer == LayerMask.NameToLayer("Toast"))
		{
			_thisRigidbody.isKinematic = false;
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider == _activationCollider && !_lightTriggered)
		{
			foreach (GameObject go in _lightOffObjects)
			{
				go.SetActive(false);
			}

			_brokenGlass.SetActive(true);

			Rigidbody[] glassPieces = _brokenGlass.GetComponentsInChildren<Rigidbody>();
			foreach (Rigidbody rb in glassPieces)
			{
				rb.AddExplosionForce(_glassBreakExplosionForce, _brokenGlass.transform.position, 0, -1f);
			}

			// Later entries of the activation collider do nothing.
			_lightTriggered = true;

			var audio = GameServices.Get<IAudioService>();

			audio.Play3DSoundAtPosition("PetrolStationLightBulbExplosion", _brokenGlass.transform.position);
		}
	}

	void Start()
	{
		_thisRigidbody = GetComponent<Rigidbody>();
		_thisRigidbody.isKinematic = true;
	}
}
