/*
 * Modifier camera that offsets the base camera's POV by a shake transform's local position and
 * rotation, scaled by Influence. PlayShake tweens Influence linearly to the given intensity over
 * the duration, then eases it back to zero over fadeTime.
 */
using UnityEngine;
using Holoville.HOTween;
using Engine;

public class CameraShakeCamera : CameraModifier
{
  [SerializeField]
  private Transform _shakeTransform;
  private float m_desiredShakeIntensity = 0.0f;

  public float Influence = 1.0f;

  [ExposedMethod( "PlayShake" )]
  public string TestShake = "Play Shake";
  public void PlayShake( float intensity, float duration, float fadeTime )
  {
    TweenParms parms = new TweenParms()
    .Prop( "Influence", intensity )
    .Ease( EaseType.Linear )
    .OnComplete( delegate( TweenEvent data )
    {
      float newVal = 0.0f;
      TweenParms p = new TweenParms().Prop( "Influence", newVal ).Ease( EaseType.EaseInCubic );
      HOTween.To( this, fadeTime, p );
    } );
    HOTween.To( this, duration, parms );
  }

  protected override POV ModifyPOV( CameraBase baseCamera )
  {
    POV pov = BaseCamera != null ? BaseCamera.POV.Clone() : null;

    pov.Position += _shakeTransform.localPosition * Influence;
    // Slerping from identity scales the rotation; for example, an Influence of 0.5 applies half of
    // the shake rotation.
    pov.Orientation *= Quaternion.Slerp( Quaternion.identity, _shakeTransform.localRotation, Influence );

    return pov;
  }
}
