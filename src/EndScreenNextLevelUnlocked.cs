/*
 * Panel announcing a newly unlocked level in a given mode. Show sets a localized title, picks the
 * venue's screenshot and name key, then plays the unlock transition that Start added to the
 * Centerer child. Update wobbles the screenshot each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenriVik;

public class EndScreenNextLevelUnlocked : MonoBehaviour
{
    [SerializeField]
    Sprite _loungeScreenshot;
    [SerializeField]
    Sprite _bedroomScreenshot;
    [SerializeField]
    Sprite _bathroomScreenshot;
    [SerializeField]
    Sprite _garageScreenshot;
    [SerializeField]
    Sprite _gardenScreenshot;
    [SerializeField]
    Sprite _petrolStationScreenshot;
    [SerializeField]
    Sprite _epilogueScreenshot;

    [SerializeField]
    Image _screenshot;
    [SerializeField]
    UITextLocalizer _title;
    [SerializeField]
    UITextLocalizer _levelName;

    EndScreenUnlockTransition _transition;

    protected void Start()
    {
        _transition = transform.FindChild("Centerer").AddComponent<EndScreenUnlockTransition>();
    }

    protected void Update()
    {
        var screenshotTransform = _screenshot.transform;
        // The negative amplitude tilts opposite to the mode unlocked panel, still within ±5
        // degrees, while the scale pulses between 1 and 1.05.
        var rotation = Quaternion.Euler(0, 0, -5 * Mathf.Sin(Time.timeSinceLevelLoad * 3));
        screenshotTransform.localRotation = rotation;

        var scale = 1f + Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * 5)) * 0.05f;
        screenshotTransform.localScale = new Vector3(scale, scale, 1);
    }

    public void Show(LTGameMode mode, LTVenue venue)
    {
        // The key is built from the mode's name, e.g. CheeseHunt gives
        // levelUnlockedInCheeseHuntMode.
        _title.SetStringKey("levelUnlockedIn" + mode + "Mode");

        switch(venue)
        {
            case LTVenue.Lounge:
                _screenshot.sprite = _loungeScreenshot;
                break;
            case LTVenue.Bedroom:
                _screenshot.sprite = _bedroomScreenshot;
                break;
            case LTVenue.Bathroom:
                _screenshot.sprite = _bathroomScreenshot;
                break;
            case LTVenue.Garage:
                _screenshot.sprite = _garageScreenshot;
                break;
            case LTVenue.Garden:
                _screenshot.sprite = _gardenScreenshot;
                break;
            case LTVenue.PetrolStation:
                _screenshot.sprite = _petrolStationScreenshot;
                break;
            case LTVenue.Epilogue:
                _screenshot.sprite = _epilogueScreenshot;
                break;
            
            default:
                // An unknown venue logs a warning and returns before the level name or transition
                // is set, although the title key has already changed.
                Debug.LogWarning("Unknown venue unlocked: \"" + venue + "\"");
                return ;
        }

        // For example, Garage gives levelNameGarageHC.
        _levelName.SetStringKey("levelName" + venue + "HC");

        _transition.Show();
    }

    public void Hide()
    {
        // Hide can arrive before Start has created the transition, so the transition is checked
        // first.
        if (_transition)
        {
            _transition.Hide(false);
        }
    }
}
