/// <summary>
/// What a spreader puts on the bread (kept per side by SpreadableSection, tallied by LTScore).
/// Set on the spreaders in the levels' data; the bread's own coverage knows jam and butter.
/// </summary>
public enum Spread
{
	Jam,
	Butter,
}
