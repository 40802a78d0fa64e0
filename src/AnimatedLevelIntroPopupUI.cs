#region Namespaces

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

#endregion

/// <summary>
/// Handles the in-game UI widget for displaying the level banner at the beginning of a level.
/// </summary>
abstract public class BaseLevelIntroPopupUI : MonoBehaviour
{
    public abstract float Length
    {
        get;
    }

    public abstract void Play();
}
public class AnimatedLevelIntroPopupUI : BaseLevelIntroPopupUI
{
    [SerializeField]
    private float _duration;

    public Animator Animator;
    public string PlayStateName = "Intro";

    public override float Length
    {
        get { return _duration; }
    }

    public override void Play()
    {
        Animator.Play(PlayStateName, 0, 0);
        gameObject.SetActive(true);
    }
}
