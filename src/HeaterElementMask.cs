/*
 * Every frame, sets this renderer's own material alpha to one minus the heater material's
 * _EmissionLM value, keeping the original colour. A value of 0.25 gives alpha 0.75.
 */
using UnityEngine;

public class HeaterElementMask : MonoBehaviour
{
	[SerializeField]
	private Material _heaterMaterial;

	Material heaterMaskMaterial;
	Color heaterMaskOrigColor;
	void Start()
	{
		heaterMaskMaterial = GetComponent<MeshRenderer>().material;
		heaterMaskOrigColor = heaterMaskMaterial.GetColor("_Color");
	}

	void Update()
	{
		float heaterUvColor = _heaterMaterial.GetFloat("_EmissionLM");

		heaterMaskMaterial.SetColor("_Color", new Color(heaterMaskOrigColor.r, heaterMaskOrigColor.g, heaterMaskOrigColor.b, 1 - heaterUvColor));
	}
}
