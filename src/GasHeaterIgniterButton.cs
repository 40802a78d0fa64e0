/*
 * Pressed once by something on the Toast layer. It plays a click, turns on the heater and disables
 * its collider, then moves to _pressedPosition in world space two physics steps later.
 */
using UnityEngine;
using System.Collections;

public class GasHeaterIgniterButton : MonoBehaviour
{
	[SerializeField]
	private GasHeaterControl _gasHeater;
	[SerializeField]
	private Vector3 _pressedPosition;

	private bool _pressed;


	void OnCollisionEnter(Collision collision)
	{
		if (!_pressed && collision.gameObject.layer == LayerMask.NameToLayer("Toast"))
		{
			_pressed = true;
			StartCoroutine(Press());
		}
	}

	IEnumerator Press()
	{
		GameServices.Get<IAudioService>().Play3DSoundAtPosition("ButtonClick", transform.position);

		_gasHeater.TurnOnHeater();
		GetComponent<Collider>().enabled = false;

		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();

		transform.position = _pressedPosition;
	}
}
