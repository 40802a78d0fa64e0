/*
 * Zero gravity level settings mirroring story levels' time, edibility and toast quality checks,
 * plus a fuel limit.
 */
using UnityEngine;

public class ZeroGravityModeLevelAsset : ZenriVik.LevelAsset
{
    [Range(0, 100)]
    public int EdibilityThreshold;

    [Range(0, 100)]
    public int ToastQualityThreshold;

    public float FuelThreshold;

    public IntroNoteUI IntroNote;

    public float EasyParTime;

    public bool ShowIntroPopup = true;

    public bool BeatEasyParTime(float gameTimer)
    {
        return gameTimer <= EasyParTime;
    }

    public bool BeatParTime(float gameTimer)
    {
        return gameTimer <= ScoreParTimeInSeconds;
    }

    public bool BeatEdibilityThreshold(int edibility)
    {
        return edibility >= EdibilityThreshold;
    }

    public bool BeatToastQualityThreshold(int toastQuality)
    {
        return toastQuality >= ToastQualityThreshold;
    }

    public bool BeatFuelThreshold(float fuel)
    {
        // Fuel passes at or under FuelThreshold; with 50, a value of 50 passes and 51 fails.
        return fuel <= FuelThreshold;
    }
}
