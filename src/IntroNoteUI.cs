using UnityEngine;

/// <summary>
/// The note shown before a level: slides into view on Reveal and away on Dismiss.
/// </summary>
public class IntroNoteUI : MonoBehaviour
{
    public float Scale = 1f;

    [SerializeField]
    private SlideUITweener _tweener;

    public bool IsRevealed { get; private set; }

    public void Reveal()
    {
        IsRevealed = true;
        gameObject.SetActive(true);
        if (_tweener != null)
        {
            _tweener.SlideIn();
        }
    }

    public void Dismiss()
    {
        IsRevealed = false;
        if (_tweener != null)
        {
            _tweener.SlideOut();
        }
    }
}
