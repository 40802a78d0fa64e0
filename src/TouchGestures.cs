/*
 * What the touch controller (rcTouchInputControl) reads from a swipe: its direction on the screen,
 * the bread's edge that faces forward, and the manoeuvre it asks for (a flip over an edge or a
 * pivot on a corner).
 */
public enum SwipeDirection
{
	None,
	Forward,
	Back,
	Left,
	Right,
	TopLeft,
	TopRight,
	BottomLeft,
	BottomRight
}

public enum Edge
{
	TL_TR,
	TR_BR,
	BL_BR,
	TL_BL
}

public enum MovementType
{
	NoGesture,
	FlipTL_TR,
	FlipTR_BR,
	FlipBL_BR,
	FlipTL_BL,
	PivotTL,
	PivotTR,
	PivotBL,
	PivotBR
}
