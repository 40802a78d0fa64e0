/*
 * Edge-flex runner that keeps all of the base class's empty hooks.
 */
using UnityEngine;

public class EdgeFlexProcessor : ManouverRunner<EdgeFlexManouver>
{
	public EdgeFlexProcessor(TouchSliceInputController input)
		: base(input)
	{

	}
}
