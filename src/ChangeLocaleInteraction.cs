/*
 * Cycles to the next locale on a mouse click, but only while the main-menu input context reports
 * itself valid.
 */
using Engine.Input;
using ZenriVik.Data;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(UserInputInterface))]
public class ChangeLocaleInteraction : MonoBehaviour {
    private UserInputInterface _input;

    void OnMouseDown()
    {
        if (_input.Context<MainMenuInputContext>().IsValid) {
            // Increment to next locale
            GameServices.Get<LocalizationService>().IncrementLocale();
        }
    }

    private void Awake() {
        gameObject.EnsureComponent(ref _input);
    }
}
