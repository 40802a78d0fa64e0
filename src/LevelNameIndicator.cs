/*
 * Holds the venue being entered, writes its localized name to the label, and slides the indicator
 * in or out, while keeping track of whether it is meant to be showing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the name of the venue being entered.
/// </summary>
public class LevelNameIndicator : MonoBehaviour
{
    [SerializeField]
    private SlideUITweener _tweener;
    [SerializeField]
    private Text _label;

    private LTVenue m_venue;

    public LTVenue Venue
    {
        get { return m_venue; }
        set
        {
            m_venue = value;
            if (_label != null)
            {
                // The key is the venue's enum name with a prefix, so Kitchen looks up
                // "levelNameKitchen"; the label only changes when the venue is set.
                _label.text = LocalizationService.Localize("levelName" + value);
            }
        }
    }

    public bool IsShowing { get; private set; }

    public void Show(bool instant)
    {
        // IsShowing is updated even when no tweener is assigned.
        IsShowing = true;
        if (_tweener != null)
        {
            _tweener.SlideIn(instant ? 0f : _tweener.Duration);
        }
    }

    public void Hide(bool instant)
    {
        IsShowing = false;
        if (_tweener != null)
        {
            _tweener.SlideOut(instant ? 0f : _tweener.Duration);
        }
    }
}
