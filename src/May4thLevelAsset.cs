/*
 * Zero gravity level with extra May4th thresholds for par time, edibility, accuracy and destroyed
 * enemy counts.
 */
using UnityEngine;
using ZenriVik;

public class May4thLevelAsset : ZeroGravityModeLevelAsset
{
	public float May4thParTime;

    [Range(0, 100)]
    public int May4thEdibilityThreshold;

    public int May4thDeadRyeFightersThreshold;
    public int May4thDeadTurretsThreshold;
    
    [Range(0, 100)]
    public int May4thAccuracyThreshold;
}
