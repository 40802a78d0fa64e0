/*
 * How the bread lies, as the touch controller reads it from the bread's up vector.
 */
public enum BreadStance
{
	FacingUpwards,
	FacingDownwards,
	Vertical
}
