/*
 * Plays the grades panel's intro tweens, optionally after a delay in seconds.
 */
using UnityEngine;


public class RampageGradesUIAnimator : MonoBehaviour
{
    [ExposedMethodAttribute("PlayIntro")]
    public string TestPlayIntro = "Play Intro";

    [SerializeField]
    private UITweenCollection _introTweens;


    public void PlayIntro(float delay = 0)
    {
        _introTweens.Play(delay);
    }
}
