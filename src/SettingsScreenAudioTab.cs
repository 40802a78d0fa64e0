/*
 * Audio tab: the slider callbacks write volumes to the audio service, and Update copies them back
 * every frame. Music is stored as the slider value divided by its maximum and is restored by
 * multiplying.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScreenAudioTab : SettingsScreenTab 
{
    [SerializeField]
    Slider _soundVolumeSlider;

    [SerializeField]
    Slider _musicVolumeSlider;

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
            audioService.MusicMasterVolume = _musicVolumeSlider.value / _musicVolumeSlider.maxValue;
        }
    }

    protected void Update()
    {
        IAudioService audioService = GameServices.Get<IAudioService>();
        _soundVolumeSlider.value = audioService.SFXMasterVolume;
        _musicVolumeSlider.value = audioService.MusicMasterVolume * _musicVolumeSlider.maxValue;
    }

    /// <summary>
    /// The music slider is the tab's navigation entry and the sound slider its exit, and the
    /// navigation screen links these to the buttons around the tab.
    /// </summary>
    public override Selectable FirstSelectable
    {
        get { return _musicVolumeSlider; }
    }

    public override Selectable LastSelectable
    {
        get { return _soundVolumeSlider; }
    }

    public override string TabNameLocalizedKey
    {
        get { return "audio"; }
    }
}
