/*
 * ScriptableObject asset that pairs a bread prefab with a game mode name and a scene name.
 */
using UnityEngine;

[System.Serializable]
public class LevelDescriptor : ScriptableObject
{
	public BreadControl BreadTypePrefab;
  public string GameModeName;
  public string LevelScene;
}
