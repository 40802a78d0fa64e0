/// <summary>
/// The four directions of a directional pad (the touch camera's rotate buttons).
/// </summary>
public enum DPadDirections
{
	Up,
	Down,
	Left,
	Right,
}
