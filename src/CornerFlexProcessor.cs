/*
 * Corner-flex runner that keeps the base Begin path and checks the touch count when one begins.
 */
using UnityEngine;

public class CornerFlexProcessor : ManouverRunner<CornerFlexManouver>
{
	public CornerFlexProcessor(TouchSliceInputController input)
		: base(input)
	{

	}

	protected override void OnBegin(ref CornerFlexManouver manouver)
	{
		base.OnBegin(ref manouver);
		if (Input.Fingers.TouchCount == 0)
		{

		}
	}
}
