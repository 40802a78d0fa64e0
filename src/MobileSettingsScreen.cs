/*
 * Mobile settings panel that pushes slider and toggle changes into the audio service, Preferences
 * and scene objects, and on every frame pulls those values back into the widgets. Music volume is
 * kept normalized: the slider range is divided out on write and multiplied back on read, while
 * sound volume is passed through as the raw slider value. Camera inversion goes to the scene's
 * camera controller, and safezone changes go to the HUD stats bar and the pause menu while a game
 * is running.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using ZenriVik;
using static LTInput;
using ZenriVik.MainMenu;

public class MobileSettingsScreen : MonoBehaviour 
{
    [SerializeField]
    Slider _soundVolumeSlider;

    [SerializeField]
    Slider _musicVolumeSlider;

    public GameObject razerOptions;
    public Toggle invertCameraXAxisToggle;
    public Toggle invertCameraYAxisToggle;
    public Toggle safezoneEnabledToggle;

    public Slider SoundVolumeSlider
    {
        get { return _soundVolumeSlider; }
    }

    public Slider MusicVolumeSlider
    {
        get { return _musicVolumeSlider; }
    }

    public void Awake()
    {
    }

    public void ChangeSoundVolumeLevel()
    {
        IAudioService audioService = GameServices.Get<IAudioService>();
        if( audioService != null )
        {
            audioService.SFXMasterVolume = _soundVolumeSlider.value;
        }
    }

    public void ChangeMusicVolumeLevel()
    {
        IAudioService audioService = GameServices.Get<IAudioService>();
        if( audioService != null )
        {
            // Example: with maxValue 10, a slider value of 7 stores 0.7, and Update turns 0.7 back
            // into 7.
            audioService.MusicMasterVolume = _musicVolumeSlider.value / _musicVolumeSlider.maxValue;
        }
    }
	
    public void ToggleVideoRecording()
    {
    }
	
    public void ToggleInvertCameraXAxis()
    {
        Preferences.InvertCameraXAxis = invertCameraXAxisToggle.isOn;
        SetupCameraPrefs();
    }
	
    public void ToggleInvertCameraYAxis()
    {
        Preferences.InvertCameraYAxis = invertCameraYAxisToggle.isOn;
        SetupCameraPrefs();
    }

    /// <summary>
    /// Copies both inversion preferences to the first CameraControl in the scene; if none exists
    /// only the preferences change.
    /// </summary>
    void SetupCameraPrefs()
    {
        CameraControl cc = GameObject.FindObjectOfType<CameraControl>();
        if( cc != null )
        {
            cc.flipX = Preferences.InvertCameraXAxis;
            cc.flipY = Preferences.InvertCameraYAxis;
        }
    }

    public void ToggleSafezoneEnabled()
    {
        Preferences.SafezoneEnabled = safezoneEnabledToggle.isOn;

        // The HUD and the pause menu are repositioned only during a game; outside one, only the
        // preference is stored.
        if( GameManager.Instance != null && GameManager.Instance.inGame )
        {
            HUDStatsBar StatsBar = GameObject.FindObjectOfType<HUDStatsBar>();
            if( StatsBar != null )
                StatsBar.ToggleSafezonePositions();

            PauseMenuController pauseCtlr = GameObject.FindObjectOfType<PauseMenuController>();
            if( pauseCtlr != null )
                pauseCtlr.ToggleSafezonePositions();
        }
    }

    /// <summary>
    /// Coroutine that moves the safezone FOV offset between 0 and its target, adding 0.05 to t each
    /// frame. The sweep therefore takes about twenty frames, and its direction follows the current
    /// safezone preference.
    /// </summary>
    IEnumerator LerpFOV()
    {
        float inc = .05f;
        float from = Preferences.SafezoneEnabled == false ? MobileDeviceQuality.safezoneOffsetFOVTarget : 0.0f;
        float to = Preferences.SafezoneEnabled == false ? 0.0f :  MobileDeviceQuality.safezoneOffsetFOVTarget;

        float t = 0;
        while( t <= 1.0f )
        {
            MobileDeviceQuality.safezoneOffsetFOV = Mathf.Lerp( from, to, t );
            yield return null;
            t += inc;
        }
    }

    /// <summary>
    /// Widgets are overwritten on every frame from the stored values, so a change that never
    /// reaches the audio service or Preferences snaps back on the next frame.
    /// </summary>
    protected void Update()
    {
        IAudioService audioService = GameServices.Get<IAudioService>();

        if( audioService != null )
        {
            _soundVolumeSlider.value = audioService.SFXMasterVolume;
            _musicVolumeSlider.value = audioService.MusicMasterVolume * _musicVolumeSlider.maxValue;
        }
        invertCameraXAxisToggle.isOn = Preferences.InvertCameraXAxis;
        invertCameraYAxisToggle.isOn = Preferences.InvertCameraYAxis;
        safezoneEnabledToggle.isOn = Preferences.SafezoneEnabled;
    }

    public void BackButtonPressed()
    {
        LTGame.Broadcast( new HideSettingsMenu() );
    }
}
