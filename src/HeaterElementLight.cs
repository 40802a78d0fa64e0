using UnityEngine;

[ExecuteInEditMode]
public class HeaterElementLight : MonoBehaviour
{
	[SerializeField]
	private Light[] _heaterLights;

	[SerializeField]
	private Material _heaterMaterial;

	void Update()
	{
		foreach (Light light in _heaterLights)
		{
			// Sometimes this component pokes the materials before they are property-sets exist in the world.
			// Not sure what is going on but this sort of fixes it.
			if (Application.isEditor && !_heaterMaterial.HasProperty("_MaskFill"))
			{
				continue;
			}

			light.intensity = _heaterMaterial.GetColor("_MaskFill").a.Remap(0f, 1f, 0f, 8f);
		}
	}
}
