/*
 * Progress view shown while a share or save runs. It sets localized texts, toggles a working icon,
 * and fills a loading bar with a matching percent label. OpenProgressScreen puts it back into its
 * running state before work starts.
 */
#region Namespaces

using UnityEngine;

using UnityEngine.UI;

#endregion

public class SharingProgressScreenNavigationView : MonoBehaviour, IUIScreen
{
    #region Fields & Properties
    [SerializeField]
    UITextLocalizer _progressText;

    [SerializeField]
    Slider _loadingBar;

    [SerializeField]
    UITextCustomLocalized _percentText;

    [SerializeField]
    UITextLocalizer _buttonText;

    [SerializeField]
    UITextLocalizerParameterized _successText;

    [SerializeField]
    Image _workingIcon;
    #endregion

    #region Methods
    public void InitScreen()
    { }

    public void SetWorkingIconEnabled(bool value)
    {
        _workingIcon.enabled = value;
    }

    public void SetButtonLocalizedText(string text)
    {
        _buttonText.SetStringKey(text);
    }

    public void SetSuccessLocalizedText(string text, params object[] parameters)
    {
        _successText.SetStringKeyAndParameters(text, parameters);
    }

    public void SetProgressLocalizedText(string text)
    {
        _progressText.SetStringKey(text);
    }

    public void UpdateLoadingBar(float value)
    {
        _loadingBar.value = value;

        // The percentage is truncated, not rounded: a value of 0.456 shows 45. Callers pass 0 to
        // 1, with 1 meaning done.
        _percentText.SetFunction(UITextCustomLocalized.CreatePercentageFunction((int)(value * 100)));
    }

    public void ResetLoadingBar()
    {
        _loadingBar.value = 0f;

        _percentText.SetFunction(UITextCustomLocalized.CreatePercentageFunction(0));
    }

    public void OpenProgressScreen()
    {
        SetWorkingIconEnabled(true);
        SetButtonLocalizedText("cancel");
        // Replaces any success message left from an earlier share with the key passed here.
        SetSuccessLocalizedText("EMPTY_STRING");
        ResetLoadingBar();
    }
    #endregion
}
