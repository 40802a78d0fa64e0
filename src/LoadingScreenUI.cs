/*
 * Fades a screen-covering CanvasGroup by tweening the public Opacity field with HOTween, and
 * copies Opacity into the group's alpha every frame, in edit mode too. Awake builds the fade-in
 * and fade-out tween parameters once, so FadeIn and FadeOut must not be called before Awake has
 * run.
 */
using UnityEngine;

using Holoville.HOTween;

using ZenriVik;

[ExecuteInEditMode]
[RequireComponent( typeof( CanvasGroup ) )]
public class LoadingScreenUI : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup _canvasGroup;

    [Range( 0, 1 )]
    public float Opacity;

    private TweenParms m_fadeOutTween;
    private TweenParms m_fadeInTween;

    [ExposedMethod( "FadeIn" )]
    public string TestFadeIn = "Fade In";

    [ExposedMethod( "FadeOut" )]
    public string TestFadeOut = "Fade Out";

    [SerializeField]
    private AnimationCurve FadeOutCurve = AnimationCurve.Linear(0, 0, 1, 1);

    [SerializeField]
    private AnimationCurve FadeInCurve = AnimationCurve.Linear(0, 0, 1, 1);

    public void FadeIn( float duration )
    {
        // Killing this object's tweens first stops a running fade from fighting the new one over
        // Opacity.
        HOTween.Kill( this );
        HOTween.To( this, duration, m_fadeInTween );
    }

    public void FadeOut( float duration )
    {
        HOTween.Kill( this );
        HOTween.To( this, duration, m_fadeOutTween );
    }

    void Awake()
    {
        _canvasGroup = gameObject.EnsureComponent<CanvasGroup>();
        _canvasGroup.interactable = false;

        m_fadeOutTween = new TweenParms().Prop( "Opacity", 0f ).Ease( FadeOutCurve ).UpdateType( UpdateType.Update );
        m_fadeInTween = new TweenParms().Prop( "Opacity", 1f ).Ease( FadeInCurve ).UpdateType( UpdateType.Update );

        // In play mode, a level whose name contains "iab_persistent" starts fully opaque.
        if( Application.isPlaying && Application.loadedLevelName.Contains( "iab_persistent" ) )
        {
            Opacity = 1;
        }
    }

	void Update () 
	{
        _canvasGroup.alpha = Opacity;
	}
}
