/*
 * Sets up one calendar card from a mode, a day, a venue and a screenshot, and works out whether
 * that venue is locked for that mode. The card's child components fill in the mode's details, or
 * hide them while the card is locked. Pointer events only broadcast signals carrying the card's
 * day, while the selection highlight changes only through OnSelected and OnDeselected. Every card
 * starts out deselected.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenriVik;
using ZenriVik.MainMenu.Signals;

/// <summary>
/// One day card on the level-select calendar: the venue's screenshot, locked until the venue is unlocked, with the
/// mode's own details filled in by its parameter setters. The pointer over the card selects its day; a click asks
/// for its level.
/// </summary>
public class InteractableCalendarDayUI : MonoBehaviour
{
    /// <summary>
    /// Implemented by components under the card; Initialize calls exactly one of the two methods on
    /// each of them, depending on the lock.
    /// </summary>
    public interface ICalendarDayUIGameModeParameterSetter
    {
        void UpdateParameters(LTVenue venue);
        void HideDetailsWhileLocked();
    }

    [SerializeField]
    private Image _screenshot;
    [SerializeField]
    private GameObject _lockedOverlay;
    [SerializeField]
    private GameObject _selectionHighlight;

    public LTGameMode Mode { get; private set; }
    public CalendarWeekdays Day { get; private set; }
    public LTVenue Venue { get; private set; }
    public bool IsLocked { get; private set; }
    public bool IsSelected { get; private set; }

    public void Initialize(LTGameMode mode, CalendarWeekdays day, LTVenue venue, Sprite screenshot)
    {
        Mode = mode;
        Day = day;
        Venue = venue;
        if (_screenshot != null)
        {
            _screenshot.sprite = screenshot;
        }

        // The lock is computed once here, so a card built before its venue was unlocked keeps its
        // overlay until it is initialized again.
        IsLocked = !LTProgress.IsLevelUnlocked(venue, mode);
        if (_lockedOverlay != null)
        {
            _lockedOverlay.SetActive(IsLocked);
        }

        // The true argument includes inactive children, so setters on hidden parts of the card are
        // updated as well.
        foreach (var setter in GetComponentsInChildren<ICalendarDayUIGameModeParameterSetter>(true))
        {
            if (IsLocked)
            {
                setter.HideDetailsWhileLocked();
            }
            else
            {
                setter.UpdateParameters(venue);
            }
        }
        // This resets the highlight so that a card reused or rebuilt never starts out looking
        // selected.
        OnDeselected();
    }

    public void OnSelected()
    {
        IsSelected = true;
        if (_selectionHighlight != null)
        {
            _selectionHighlight.SetActive(true);
        }
    }

    public void OnDeselected()
    {
        IsSelected = false;
        if (_selectionHighlight != null)
        {
            _selectionHighlight.SetActive(false);
        }
    }

    void OnMouseEnter()
    {
        // Unity calls this when the pointer enters the card's collider; the signal carries only
        // the day, and the listeners decide what to select.
        LTGame.Broadcast(new CalendarDayMouseOverSignal(Day));
    }

    void OnMouseDown()
    {
        LTGame.Broadcast(new CalendarDayClickedSignal(Day));
    }

    public void OnCalendarPageReplace()
    {
        OnDeselected();
        // The card is deselected first because Destroy only takes effect at the end of the frame,
        // and until then the card can still be read.
        Destroy(gameObject);
    }
}
