/*
 * Fades a full-screen UI image by tweening the public Opacity with HOTween and copying it into the
 * image's alpha every frame. Awake builds both tween parameter sets, so FadeIn and FadeOut need
 * Awake to have run first. Each fade kills any tween running on this object, so a new fade
 * replaces the old one.
 */
using Holoville.HOTween;

using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class FullScreenOverlay : MonoBehaviour
{
  [SerializeField]
  private Image OverlayImage;

  [Range(0.0f, 1.0f)]
  public float Opacity;

  private TweenParms m_fadeOutTween;
  private TweenParms m_fadeInTween;

  [SerializeField]
  private AnimationCurve FadeOutCurve = AnimationCurve.Linear(0.0f,0.0f,1.0f,1.0f);

  [SerializeField]
  private AnimationCurve FadeInCurve = AnimationCurve.Linear(0.0f,0.0f,1.0f,1.0f);

  public void FadeIn(float duration)
  {
    HOTween.Kill(this);
    HOTween.To(this, duration, m_fadeInTween);
  }

  public void FadeOut(float duration)
  {
    HOTween.Kill(this);
    HOTween.To(this, duration, m_fadeOutTween);
  }

  void Awake()
  {
    // Time-scale independent, so fades still play while the game runs with timeScale at zero.
    m_fadeOutTween = new TweenParms()
      .Prop("Opacity", 0.0f)
      .Ease(FadeOutCurve)
      .UpdateType(UpdateType.TimeScaleIndependentUpdate);

    m_fadeInTween = new TweenParms()
      .Prop("Opacity", 1.0f)
      .Ease(FadeInCurve)
      .UpdateType(UpdateType.TimeScaleIndependentUpdate);
  }

  void Update()
  {
    // Also runs in edit mode, so changing Opacity in the inspector previews the overlay.
    Color c = OverlayImage.color;
    c.a = Opacity;
    OverlayImage.color = c;
  }
}
