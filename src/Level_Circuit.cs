/*
 * Grade thresholds shared by circuit and demolish levels, and circuit level settings where a
 * shorter time earns a better grade.
 */
using System;
using UnityEngine;
using ZenriVik;

[Serializable]
public class GradeScores
{
    public float APlusPlus;
    public float A, B, C, D, E, F;

    /// <summary>
    /// All scores in a sorted array
    /// </summary>
    public float[] Scores
    {
        get
        {
            // Index order matches how callers cast indices to EGrades: APlusPlus at 0 through F at
            // 6.
            return new float[] { APlusPlus, A, B, C, D, E, F };
        }
    }

    public float ScoreForGrade(EGrades grade)
    {
        switch (grade)
        {
            case EGrades.APlusPlus:
                return APlusPlus;
            case EGrades.A:
                return A;
            case EGrades.B:
                return B;
            case EGrades.C:
                return C;
            case EGrades.D:
                return D;
            case EGrades.E:
                return E;
            default:
                // F and any unmapped grade get infinity, so BeatTimeForGrade always passes them.
                return Single.PositiveInfinity;
        }
    }
}

public class CircuitModeLevelAsset : LevelAsset
{
    public GradeScores Scoring = new GradeScores();

    public bool BeatTimeForGrade(float time, EGrades grade)
    {
        return Scoring.ScoreForGrade(grade) >= time;
    }

    public EGrades GradeTime(float time)
    {
        var scores = Scoring.Scores;
        for (var i = 0; i < scores.Length; i++)
        {
            // First threshold at or above the time wins; with APlusPlus 25, A 30, B 40, a time of
            // 35 returns index 2, the B slot.
            if (time <= scores[i])
            {
                return (EGrades)i;
            }
        }
        return EGrades.F;
    }
}
