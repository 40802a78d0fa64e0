/*
 * Point-to-point level settings; par time passes at or under ScoreParTimeInSeconds and edibility
 * at or above a 0–100 threshold.
 */
using System;
using UnityEngine;
using ZenriVik;

[Serializable]
public class PointToPointModeLevelAsset : LevelAsset
{
    [Range(0, 100)]
    public int EdibilityThreshold;

    public bool BeatParTime(float gameTimer)
    {
        return gameTimer <= ScoreParTimeInSeconds;
    }

    public bool BeatEdibilityThreshold(int edibility)
    {
        return edibility >= EdibilityThreshold;
    }
}
