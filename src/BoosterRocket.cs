/*
 * An engine exhaust of a ship: its flame and light follow EnginePower (0 idle .. 1 full thrust).
 */
using UnityEngine;

[ExecuteInEditMode]
public class BoosterRocket : MonoBehaviour
{
	[SerializeField]
	private Transform _flame;

	[SerializeField]
	private Light _light;

	[SerializeField]
	private Vector3 _idleFlameScale = new Vector3(1f, 1f, 0.2f);

	[SerializeField]
	private Vector3 _fullFlameScale = Vector3.one;

	[SerializeField]
	private float _fullLightIntensity = 1f;

	public float EnginePower { get; set; }

	private void Update()
	{
		float power = Mathf.Clamp01(EnginePower);
		if (_flame != null)
		{
			_flame.localScale = Vector3.Lerp(_idleFlameScale, _fullFlameScale, power);
		}
		if (_light != null)
		{
			_light.intensity = _fullLightIntensity * power;
		}
	}
}
