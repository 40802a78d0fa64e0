/*
 * Asset holding a plain serialized list of level assets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameModeLevelsAsset : ScriptableObject
{
    public List<ZenriVik.LevelAsset> Levels;
}
