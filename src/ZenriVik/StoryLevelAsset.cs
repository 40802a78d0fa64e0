/*
 * Story level settings with normal and easy limits for par time and edibility plus a toast quality
 * threshold, the percentages ranging 0–100, and an intro popup shown by default.
 */
using System;
using UnityEngine;

namespace ZenriVik
{
    [Serializable]
    public class StoryLevelAsset : LevelAsset
    {
        [Range(0, 100)]
        public int EasyEdibilityThreshold;

        [Range(0, 100)]
        public int EdibilityThreshold;

        [Range(0, 100)]
        public int ToastQualityThreshold;
        
        public IntroNoteUI IntroNote;
        public float EasyParTime;
        public bool ShowIntroPopup = true;

        public bool BeatEasyParTime(float gameTimer)
        {
            // Times pass at or below the limit; EasyParTime 120 passes a timer of 120.
            return gameTimer <= EasyParTime;
        }

        public bool BeatParTime(float gameTimer)
        {
            return gameTimer <= ScoreParTimeInSeconds;
        }

        public bool BeatEdibilityThreshold(int edibility)
        {
            // Percentages pass at or above the threshold; EdibilityThreshold 60 passes edibility
            // 60.
            return edibility >= EdibilityThreshold;
        }

        public bool BeatEasyEdibilityThreshold(int edibility)
        {
            return edibility >= EasyEdibilityThreshold;
        }

        public bool BeatToastQualityThreshold(int toastQuality)
        {
            return toastQuality >= ToastQualityThreshold;
        }
    }
}
