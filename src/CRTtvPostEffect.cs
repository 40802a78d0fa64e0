/*
 * Passes each rendered camera frame through the assigned material, in edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CRTTvPostEffect : MonoBehaviour {

	public Material material;

	void OnRenderImage( RenderTexture source, RenderTexture destination )
	{
		Graphics.Blit(source, destination, material);
	}
}
