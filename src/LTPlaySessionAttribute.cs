/// <summary>
/// What the save keeps about a level's best run; the names are part of the save keys.
/// </summary>
public enum LTPlaySessionAttribute
{
	BestGrade,
	BestGradeTime,
	BestGradeEdibility,
	BestGradeDeliciousness,
	BestGradeIntegrity,
	BestGradeDamage,
	BestGradeFuel,
	BestTime,
	BestTimeSplitTime,
}
