using System.Collections.Generic;
using UnityEngine;

public class ToggleByQualitySetting : MonoBehaviour
{
	[HideInInspector]
	public List<string> SupportedQuality;
	
	//SHOULD STAY AS SERIALIZED LIST
	public List<Behaviour>	_components; //Put any numbers over 0 in here that are enabled, it'll auto remove disabled ones
	//SHOULD STAY AS SERIALIZED LIST
	public List<GameObject>	_GOs;

	private void Awake() { _components.RemoveAll(delegate(Behaviour behaviour) { return behaviour != null && !behaviour.enabled; }); }

	void Update()
	{
		int rQualityIdx = QualitySettings.GetQualityLevel();

		string rQualityName = QualitySettings.names[rQualityIdx];

		bool rEnableAtQual = SupportedQuality.Contains(rQualityName);

		foreach (Behaviour behaviour in _components)
		{
			if (behaviour != null) behaviour.enabled = rEnableAtQual;
		}


		foreach (GameObject rGo in _GOs)
		{
			if (rGo != null) rGo.SetActive(rEnableAtQual);
		}
	}
}
