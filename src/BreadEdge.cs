/*
 * Two corners of the bread that share a side (BreadControl.GetEdge).
 */
public class BreadEdge
{
	public BreadControl.BreadCorner Corner1;
	public BreadControl.BreadCorner Corner2;

	public BreadEdge(BreadControl.BreadCorner corner1, BreadControl.BreadCorner corner2)
	{
		Corner1 = corner1;
		Corner2 = corner2;
	}
}
