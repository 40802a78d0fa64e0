/*
 * Drives the bread's hurt feedback each frame: a vertigo camera blend, a pulsing overlay, camera
 * tension and shake, a hurting sound, and a gamepad rumble level. Two inputs feed it. Each drop in
 * edibility, reported through the Decreased event that Start subscribes to, raises a hit intensity
 * that then drains over time. The hurt controller's HurtDuration divided by HurtRampDuration gives
 * a 0–1 damage amount. Update eases both values toward their targets and pushes them to the
 * modifiers, and the vibration service reads the motor properties after Start registers this
 * object. Outside playable state every target drops to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core;
using ZenriVik;

public class BreadDamageEffector : MonoBehaviour, GamepadVibration.IGamepadVibrationTrigger
{
    [SerializeField]
    private HurtImpactThrob _hurtPulseModifier;
    [SerializeField]
    private DollyZoomCameraModifier _vertigoCamera;
    public BreadControl Bread;
    public BreadHurtController HurtController;
    public Image HurtOverlayImage;
    [SerializeField]
    private AnimationCurve _damageTimeCurve;
    public float MaxCameraShakeInfluence = 1f;
    public float BlendRate = 1f;
    public float HurtOverlayPulseRate = 1f;
    public float HurtOverlayPulseDrainRatePerSec = 1f;
    public float MinPulseRate = 1f;
    public float MaxPulseRate = 2f;
    public float HurtVolumeFadeRatePerSecond = 0.05f;

    private float m_desiredHurtVolume;
    private float m_currentHurtVolume;
    private float m_desiredContribution;
    private float m_currentContribution;
    private float m_desiredHitIntensity;
    private float m_currentHitIntensity;

    IAudioHandle hurtingSound;

    void Start()
    {
        // Bread and its health must be assigned before Start runs; OnDestroy removes this same
        // handler.
        Bread.health.edibility.Decreased += OnEdibilityOnDecreased;
        m_currentHurtVolume = 0.0f;
        HighFreqMotor = 0;

        if (LTGame.Instance.GamepadVibration)
        {
            LTGame.Instance.GamepadVibration.Register(this);
        }
    }

    protected void OnDestroy()
    {
        Bread.health.edibility.Decreased -= OnEdibilityOnDecreased;

        if (LTGame.Instance.GamepadVibration)
        {
            LTGame.Instance.GamepadVibration.Unregister(this);
        }
    }

    private void OnEdibilityOnDecreased(BreadEdibility breadEdibility)
    {
        // Each drop adds 0.1 to the target, capped at 1, so ten quick drops saturate the pulse;
        // Update drains it again.
        m_desiredHitIntensity += .1f;
        m_desiredHitIntensity = Mathf.Min(m_desiredHitIntensity, 1f);
    }

    void Update()
    {
        // Falls back to the game's shared hurt overlay when none is assigned; an image is required
        // here because its color is read below without a check.
        HurtOverlayImage = HurtOverlayImage ? HurtOverlayImage : (LTGame.Instance.HurtOverlay != null ? LTGame.Instance.HurtOverlay.OverlayImage : null);
        bool playable = GameManager.Instance.Playable;

        // Hurt progress: 1.5 s of hurting with a 3 s ramp gives 0.5, and any longer hurt stays at
        // 1.
        float damageAmount = Mathf.Clamp01(HurtController.HurtDuration / HurtController.HurtRampDuration);
        m_desiredContribution = playable ? _damageTimeCurve.Evaluate(damageAmount) : 0f;
        // Frame-rate-dependent easing: with BlendRate 1 at 60 fps, each frame closes about 1/60 of
        // the remaining gap.
        m_currentContribution = Mathf.Lerp(m_currentContribution, m_desiredContribution, BlendRate * Time.deltaTime);
        if (_vertigoCamera != null)
        {
            _vertigoCamera.Contribution = m_currentContribution;
        }

        //calc hurt impact
        m_desiredHitIntensity -= HurtOverlayPulseDrainRatePerSec * Time.deltaTime;
        // Kept non-negative while playable and forced to zero otherwise, so the pulse dies out
        // when play stops.
        m_desiredHitIntensity = playable ? Mathf.Max(m_desiredHitIntensity, 0) : 0;
        m_currentHitIntensity = Mathf.Lerp(m_currentHitIntensity, m_desiredHitIntensity, HurtOverlayPulseRate * Time.deltaTime);

        //hurt overlay
        Color co = HurtOverlayImage.color;
        // Overlay alpha peaks at 0.5 when the hit intensity is 1.
        co.a = Mathf.Clamp01(m_currentHitIntensity) / 2f;
        HurtOverlayImage.color = co;
        //hit pulse
        _hurtPulseModifier.Contribution = m_currentHitIntensity;
        // With the defaults 1 and 2, a damage amount of 0.5 gives a pulse rate of 1.5.
        _hurtPulseModifier.Rate = Mathf.Lerp(MinPulseRate, MaxPulseRate, damageAmount);

        Bread.Camera.TensionModifier.Contribution = playable ? m_currentContribution : 0;
        // Shake is either full influence or none; it is not scaled by damage.
        Bread.Camera.HurtShake.Influence = playable && HurtController.IsHurting ? MaxCameraShakeInfluence : 0f;

        // Gamepad Rumble
        m_desiredHurtVolume = playable ? damageAmount : 0;
        // Uses unscaled time, so the level keeps fading while time is paused; with the default
        // 0.05, one second closes 1 − 0.05¹ = 95% of the gap, whatever the frame rate.
        m_currentHurtVolume = Mathf.Lerp(m_currentHurtVolume, m_desiredHurtVolume, 1f - Mathf.Pow(HurtVolumeFadeRatePerSecond, Time.unscaledDeltaTime));

        // Hurting sounds
        if (hurtingSound != null && hurtingSound.Active)
        {
            // Volume is 70% of the smoothed level, and pitch rises as edibility falls: at
            // edibility 25 the pitch is 1 + 0.4 × 0.75 = 1.3.
            hurtingSound.Volume = m_currentHurtVolume * 0.7f;
            float currentPackagingBagPercent = 1f - (float)Bread.health.edibility / 100f;
            hurtingSound.Pitch = 1 + 0.4f * (1f - (float)Bread.health.edibility / 100f);
            // Rumble ranges from half the level at full edibility to the full level at zero: level
            // 0.8 at edibility 50 gives 0.8 × 0.75 = 0.6.
            HighFreqMotor = m_currentHurtVolume * (0.5f + 0.5f * currentPackagingBagPercent);
        }
        else if (m_currentHurtVolume > 0.01f)
        {
            // A new sound starts only once the level exceeds 0.01, so small leftover values do not
            // start it again.
            hurtingSound = AudioService.PlayUISound("BreadHurting");
            hurtingSound.Volume = m_currentHurtVolume * 0.7f;
            float currentPackagingBagPercent = 1f - (float)Bread.health.edibility / 100f;
            hurtingSound.Pitch = 1 + 0.4f * currentPackagingBagPercent;
            HighFreqMotor = m_currentHurtVolume * (0.5f + 0.5f * currentPackagingBagPercent);
        }
        else
        {
            HighFreqMotor = 0;
        }
    }

    /// <summary>
    /// The low-frequency motor is never driven.
    /// </summary>
    public float LowFreqMotor { get { return 0; } }

    public float HighFreqMotor { get; private set;}
}
