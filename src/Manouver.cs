/*
 * Manoeuvre data types: a resting state, plus flexing states that name the corners they involve.
 */
using UnityEngine;

public abstract class Manouver
{
}

public class RestingManouver : Manouver
{
	
}

public class FlexingManouver : Manouver
{
	public BreadControl.BreadCorner Corner1;
	public BreadControl.BreadCorner Corner2;
}

public class CornerFlexManouver : FlexingManouver
{
	public BreadControl.BreadCorner Corner;
}

public class EdgeFlexManouver : FlexingManouver
{

}
