/*
 * Runs a gas heater. TurnOnHeater starts a looping sound once and copies the configured burn
 * strength and rate onto the heating element's BreadTextureEffector. Update keeps copying them
 * while the heater is on. Start fills the heater materials on the combined scene mesh.
 */
using UnityEngine;

public class GasHeaterControl : MonoBehaviour
{
	[SerializeField]
	private bool _heaterOn;

	[SerializeField]
	private GasHeaterDial _heatControlDial;

	[SerializeField]
	private BreadTextureEffector _heatingElement;
	[SerializeField]
	private GameObject _heaterFront;
	[SerializeField]
	private float _heatingElementBurnStrength;
	[SerializeField]
	private float _heatingElementBurnRate;
	private Color _heaterColor;

	[SerializeField]
	float _minFlickerRate;
	[SerializeField]
	float _maxFlickerRate;
	float _currentFlickerRate;
	float _flickerTimer;
	[SerializeField]
	float _minFlickerAmount;
	[SerializeField]
	float _maxFlickerAmount;

	void SetBurnerValues()
	{
		_heatingElement.burnStrength = _heatingElementBurnStrength;
		_heatingElement.burnRate = _heatingElementBurnRate;
	}

	float RandomHeaterFlickerAmount()
	{
		return Random.Range(_minFlickerAmount, _maxFlickerAmount);
	}

	float RandomFlicker()
	{
		_flickerTimer += Time.deltaTime;
		// Returns 0 except when the timer passes the current interval. With a 0.2-second interval,
		// about one frame per 0.2 seconds gets a random amount clamped to 0..1, and a new interval
		// is drawn.
		if (_flickerTimer > _currentFlickerRate)
		{
			_flickerTimer = 0;
			_currentFlickerRate = Random.Range(_minFlickerRate, _maxFlickerRate);
			return Mathf.Clamp01(RandomHeaterFlickerAmount());
		}
		else
		{
			return 0;
		}
	}

	void SetHeaterMaterialAlpha(float alpha)
	{
	}

	public void TurnOnHeater()
	{
		// A second call neither restarts the loop sound nor repeats the setup.
		if (!_heaterOn)
		{			
			GameServices.Get<IAudioService>().Play3DSoundAtPosition("GasHeaterLoop", transform.position, true);
			_heaterOn = true;
			SetBurnerValues();
		}
	}

	void ControlElementHeatByDial()
	{
		SetBurnerValues();
	}

	// Use this for initialization
	void Start()
	{
		GameObject combinedGo = GameObject.Find("_Combined");
		if (combinedGo != null)
		{
			MeshRenderer[] mrs = combinedGo.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer mr in mrs)
			{
				// Reading materials gives the renderer its own instances, so only those get an
				// opaque white _MaskFill.
				foreach (Material m in mr.materials)
				{
					if (m.name.Contains("Heater"))
					{
						m.SetColor("_MaskFill", new Color(1, 1, 1, 1));
					}
				}
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (_heaterOn)
			ControlElementHeatByDial();
	}
}
