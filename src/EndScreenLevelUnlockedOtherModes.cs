/*
 * Shows a message that a level is now playable in free roam, using an unlock transition component
 * added at Start.
 */
using ZenriVik;
using UnityEngine;

public class EndScreenLevelUnlockedOtherModes : MonoBehaviour
{
    [SerializeField]
    private UITextCustomLocalized _text;

    EndScreenUnlockTransition _transition;

    
    protected void Start()
    {
        _transition = gameObject.AddComponent<EndScreenUnlockTransition>();
    }

    public void Show(LTGameMode[] modes, LTVenue venue)
    {
    }

    public void ShowUnlockInFreeRoam(LTVenue venue)
    {
        // The text is given as a function, so the level name and template are looked up each time
        // the text calls it. The name key is levelName plus the venue, e.g. levelNameGarage.
        System.Func<string> f = () =>
        {
            var localizationService = GameServices.Get<LocalizationService>();
            var levelName = localizationService.GetString("levelName" + venue);

            return string.Format(localizationService.GetString("levelUnlockedInFreeRoam"), levelName);
        };
        _text.SetFunction(f);

        // Start must have run first, since _transition is only created there.
        _transition.Show();
    }

    public void Hide()
    {
    }
}
