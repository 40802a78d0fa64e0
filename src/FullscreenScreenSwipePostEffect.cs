/*
 * Swipe post effect that each frame maps HorizontalSwipe into the MinSwipe–MaxSwipe range and
 * passes it to the shader with the fade width.
 */
using UnityEngine;

public class FullscreenScreenSwipePostEffect : FullScreenOverlayPostEffect
{
  public float FadeWidthPct;

  public float HorizontalSwipe;
  public float MinSwipe;
  public float MaxSwipe = 1.0f;

  [SerializeField]
  private ZeroGIntroCapture _capture;

  public Camera Camera { 
      get
      {
          return GetComponent<Camera>();
      }
  }

  private void Update()
  {
    // Mathf.Lerp clamps its third argument to 0–1. For example, Min 0.2, Max 1 and swipe 0.5 give
    // 0.6, and a swipe of 2 gives 1.
    float finalSwipe = Mathf.Lerp(MinSwipe, MaxSwipe, HorizontalSwipe);

    Material.SetFloat("_Swipe", finalSwipe);
    Material.SetFloat("_SwipeWidth", FadeWidthPct);
  }
}
