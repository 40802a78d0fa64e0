/*
 * Camera post effect that draws each rendered frame through the assigned Material.
 */
using UnityEngine;

public class FullScreenOverlayPostEffect : MonoBehaviour
{
  public Material Material;

  private void OnRenderImage(RenderTexture source, RenderTexture destination)
  {
    Graphics.Blit (source, destination, Material);
  }
}
