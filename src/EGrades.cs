/// <summary>
/// Grades, best first: a lower value is a better grade (grade &lt; priorBest, Grade &lt;= A).
/// APlusPlus..F are 0..6: grading counts down from E (5) by one for each criterion met, and
/// grade tables are indexed by these values. Unknown is the grade shown before the criteria are
/// counted, so it is E, the grade of a success that meets none of them. Failed, Shiny and Platinum
/// come after F.
/// </summary>
public enum EGrades
{
	APlusPlus,
	A,
	B,
	C,
	D,
	E,
	F,
	Failed,
	Shiny,
	Platinum,
	Unknown = E,
}
