/*
 * Demolish level settings: a 90-second default time and grade thresholds where a higher score
 * earns a better grade.
 */
using UnityEngine;
using ZenriVik;

public class DemolishLevelAsset : LevelAsset
{
    public float Time = 90f;
    public GradeScores Scoring = new GradeScores();

    public bool BeatScoreForGrade(long score, EGrades grade)
    {
        // Unmapped grades return infinity, so no score beats them.
        return Scoring.ScoreForGrade(grade) <= score;
    }

    public EGrades GradeScore(float score)
    {
        var scores = Scoring.Scores;
        for (var i = 0; i < scores.Length; i++)
        {
            // First threshold the score reaches wins; otherwise F.
            if (score >= scores[i])
            {
                return (EGrades)i;
            }
        }
        return EGrades.F;
    }
}
