using UnityEngine;

/// <summary>
/// Venue (level) ScriptableObject.
/// </summary>
public class VenueAsset: ScriptableObject
{
	public string DisplayName;

	public LTVenue Venue;

	[HideInInspector]
	public string SceneName;
	
	[HideInInspector]
	public string ScenePath;
}
