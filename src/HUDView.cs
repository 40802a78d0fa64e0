/*
 * Drives the in-game HUD: while the game manager reports inGame, Update refreshes the health
 * readouts each frame according to the game mode. Other code calls the public methods to set the
 * timer text, flash the edibility display or show and hide the fuel meter. The many public fields
 * expose sub-widgets and intro popups for other code to reach; this class itself touches only its
 * serialized labels, slider and fuel meter.
 */
using ZenriVik;
using UnityEngine;
using UnityEngine.UI;

public class HUDView : MonoBehaviour
{
    public HUDStatsBar StatsBar;

    public CircuitHudUI CircuitHUD;

    [SerializeField]
    private UITextLocalizer _healthText;

    [SerializeField]
    private Graphic _edibilityBarFrame;

    [SerializeField]
    private Graphic _edibilityBarOverlay;

    [SerializeField]
    private UITextCustomLocalized _edibilityValue;

    [SerializeField]
    private UITextUnlocalized _timeValue;

    [SerializeField]
    private UITextUnlocalized _fuelValue;

    [SerializeField]
    private Slider _edibilitySlider;

    public ToastMeter ToastMeter;

    public LevelIntroPopupUI StoryIntroPopup;

    public LevelIntroPopupUI CheeseHuntIntroPopup;

    public LevelIntroPopupUI FreeRoamIntroPopup;

    public LevelIntroPopupUI DemolishModeIntroPopup;

    public LevelIntroPopupUI CircuitModeIntroPopup;

    public LevelIntroPopupUI PointToPointIntroPopup;

    public BaseLevelIntroPopupUI ZeroGravityIntroPopup;

    public CrackerCounterUI CrackerCounter;

    public CountdownTimerUI CountdownTimer;

    public RampageHudUI RampageHUD;

    public GameObject FuelMeter;

    public TouchHUD TouchHUD;
    /// <summary>
    /// Write-only; formats the value through NumberX.ToShortTimeString into the time label.
    /// </summary>
    public float Time { set { _timeValue.Text = NumberX.ToShortTimeString(value); } }

    public void StopFlashEdibility()
    {
        _edibilityValue.GetComponent<CameraShake>().enabled = false;
    }

    public void FlashEdibility()
    {
        // Shaking stays on until StopFlashEdibility disables the same CameraShake component.
        _edibilityValue.GetComponent<CameraShake>().enabled = true;
        _edibilityValue.GetComponent<FlashColour>().Flash();
        _edibilityBarOverlay.GetComponent<FlashColour>().Flash();
    }

    private void UpdateHealth()
    {
        // Nothing updates until the game manager also reports Playable, even while inGame.
        if (!GameManager.Instance.Playable)
        {
            return;
        }

        switch (LTGame.Instance.CurrentLevel.GameMode)
        {
            case (LTGameMode.ZeroGravity):
                var thruster = LTGame.Instance.Bread.GetComponent<BreadZeroGThrustersController>();
                // A bread without the thruster controller shows 0.00; F2 with the invariant
                // culture always gives two decimals and a dot, so 3.456 becomes 3.46.
                float fuel = thruster == null ? 0 : thruster.Fuel;
                _fuelValue.Text = fuel.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
                UpdateEdibility();
                break;
            case (LTGameMode.Story):
            case (LTGameMode.Tutorial):
            case (LTGameMode.PointToPoint):
                UpdateEdibility();
                break;
            case (LTGameMode.CheeseHunt):
                // Cheese hunt shows damage level instead of edibility; the cast truncates, so 42.9
                // shows as 42 on both label and slider.
                int checkpointPercent = (int)LTGame.Instance.Bread.rootRb.GetComponent<CrackerbreadDamage>().DamageLevelPercent;
                _edibilityValue.SetFunction(UITextCustomLocalized.CreatePercentageFunction(checkpointPercent));
                _edibilitySlider.value = checkpointPercent;
                break;
            // Free roam, and any mode not listed, leaves the readouts untouched.
            case (LTGameMode.FreeRoam):
                break;
        }
    }

    private void UpdateEdibility()
    {
        var health = LTGame.Instance.Bread.health;
        // The label gets the truncated percent while the slider gets the unrounded value.
        _edibilityValue.SetFunction(UITextCustomLocalized.CreatePercentageFunction((int)health.edibility.Percent));
        _edibilitySlider.value = health.edibility.Percent;
    }

    public void SetHealthLocalizedText(string healthTextKey)
    {
        _healthText.SetStringKey(healthTextKey);
    }

    public void UpdateStoryUI()
    {
        if (!GameManager.Instance.inGame) { return; }

        UpdateHealth();
    }

    void Update()
    {
        if (!GameManager.Instance.inGame) { return; }

        UpdateHealth();
    }

    public void HideFuelMeter()
    {
        FuelMeter.SetActive(false);
    }

    public void ShowFuelMeter()
    {
        FuelMeter.SetActive(true);
    }
}
