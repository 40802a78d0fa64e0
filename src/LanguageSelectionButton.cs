/*
 * Click handler that sets the localization service's current locale to the locale chosen for this
 * button in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;

public class LanguageSelectionButton : MonoBehaviour
{
    [SerializeField]
    LocalizationService.Locale _locale;

    public void OnClicked()
    {
        GameServices.Try<LocalizationService>( s => { s.CurrentLocale = _locale; } );
    }

    void Awake()
    {
    }
}
