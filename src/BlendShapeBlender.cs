/*
 * Forwards a blend shape index and weight straight to the assigned SkinnedMeshRenderer, where
 * weights run on Unity's 0 to 100 scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlendShapeBlender : MonoBehaviour
{
	public SkinnedMeshRenderer Renderer;
	public List<int> OrdererdIndices;

	public void SetIndex(int index, float weightPct)
	{
		Renderer.SetBlendShapeWeight(index, weightPct);
	}
}
