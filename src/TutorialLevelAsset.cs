/*
 * Level asset for tutorial levels, adding nothing to LevelAsset.
 */
using UnityEngine;
using ZenriVik;

public class TutorialLevelAsset : LevelAsset
{
}
