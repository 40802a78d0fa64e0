/*
 * Asset storing each renderer's name, index, lightmap index and scale-offset, plus optional
 * ambient colour and intensity overrides.
 */
using UnityEngine;
using System.Collections.Generic;

public class SavedLightmapInfo : ScriptableObject
{
	[System.Serializable]
	public class Renderable
	{
		public string rndName;
		public int rndIndex;
		public int lmIndex;
		public Vector4 lmScaleOffset;
	}
	
	public List<Renderable> renderables;

	public bool enableAmbientOverride;
	public Color ambientColor;
	public float ambientIntensity;
}
