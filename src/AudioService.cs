/*
 * Keeps the master, music and sound-effect volumes in PlayerPrefs and sends them to exposed
 * AudioMixer parameters as decibels. It also starts sounds by creating AudioHandle objects. Saved
 * volumes reach the mixer only once Init succeeds, and UpdateService retries Init on every tick
 * until two frames have passed since construction. The sfxVolume level is never saved: it is set
 * or tweened directly and sent to the mixer again on every UpdateService call.
 */
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.Audio;

public class AudioService : IAudioService
{
    private int m_createFrame;

    public AudioService()
    {
        m_createFrame = Time.frameCount;
    }

    private const string MasterVolumeSaveId = "MasterVolume;";
    private const string SFXMasterVolumeSaveId = "SFXMasterVolume;";
    private const string MusicMasterVolumeSaveId = "MusicMasterVolume;";

    private const string SFXVolumeAudioMixerId = "sfxVolume";
    private const string MasterVolumeAudioMixerId = "masterVolume";
    private const string SFXMasterVolumeAudioMixerId = "sfxMasterVolume";
    private const string MusicMasterVolumeAudioMixerId = "musicMasterVolume";

    private const float StartingVolume = 0.8f;

    public bool Initialised { get; private set; }

    public void Init()
    {
        // Until two frames have elapsed since construction this returns with Initialised still
        // false, so the next UpdateService call tries again.
        if(Time.frameCount - m_createFrame < 2)
        {
            return;
        }

        // Assigning each property to itself reads the saved, clamped value (0.8 when nothing is
        // saved) and sends it to the mixer.
        MasterVolume = MasterVolume;
        MusicMasterVolume = MusicMasterVolume;
        SFXMasterVolume = SFXMasterVolume;
        sfxVolume = 1f;
        Initialised = true;
    }

    public float MasterVolume
    {
        // Falls back to 0.8 when nothing has been saved, and clamps to 0..1 in case a stored value
        // is out of range.
        get { return Mathf.Clamp01(PlayerPrefs.GetFloat(MasterVolumeSaveId, StartingVolume)); }
        set { SetVolume(value, MasterVolumeSaveId, MasterVolumeAudioMixerId); }
    }

    public float SFXMasterVolume
    {
        get { return Mathf.Clamp01(PlayerPrefs.GetFloat(SFXMasterVolumeSaveId, StartingVolume)); }
        set { SetVolume(value, SFXMasterVolumeSaveId, SFXMasterVolumeAudioMixerId); }
    }
    public float sfxVolume = 1.0f;
    public float SFXVolume
    {
        set { 
            sfxVolume= value;
            SetMixerVolume(value, SFXVolumeAudioMixerId);
        }
    }

    /// <summary>
    /// Writes the exposed lowPassCutout parameter on the mixer that owns the sound effects group;
    /// the value is not saved.
    /// </summary>
    public float SFXLowPassCutoutFrequency
    {
        set
        {
            var audioFileService = GameServices.Get<IAudioFileService>();
            var audioMixerGroup = audioFileService.SoundEffectsGroup;
            var audioMixer = audioMixerGroup.audioMixer;
            audioMixer.SetFloat("lowPassCutout", value);
        }
    }

    public float MusicMasterVolume
    {
        get { return Mathf.Clamp01(PlayerPrefs.GetFloat(MusicMasterVolumeSaveId, StartingVolume)); }
        set { SetVolume(value, MusicMasterVolumeSaveId, MusicMasterVolumeAudioMixerId); }
    }

    public void LerpSfxVolume(float value, float time)
    {
        // HOTween animates the member named by the constant, which is the public sfxVolume field.
        // UpdateService then copies that field to the mixer on each tick, so the fade is heard
        // only while UpdateService runs.
        Holoville.HOTween.HOTween.To(this, time, new Holoville.HOTween.TweenParms().Prop(SFXVolumeAudioMixerId, value).Ease(Holoville.HOTween.EaseType.Linear));
    }

    /// <summary>
    /// Worked values: 0.8 gives 0.8/0.8 = 1, which is 0 dB; 0.4 gives 0.5, about -6.02 dB; 1.0
    /// gives 1.25, about +1.94 dB. Zero or less gives -1000 dB, because log10 of zero would be
    /// negative infinity.
    /// </summary>
    private static void SetMixerVolume(float value, string audioMixerId)
    {
        // Scale so that the starting volume maps to 0 dB
        float mixerVolume = value / StartingVolume;

        // Mixer volume is on a logarithmic scale
        float decibels = (value > 0f) ? (20 * Mathf.Log10(mixerVolume)) : -1000;

        var audioFileService = GameServices.Get<IAudioFileService>();

        audioFileService.AudioMixer.SetFloat(audioMixerId, decibels);            
    }

    /// <summary>
    /// Clamps before saving so the stored value stays in 0..1, and calls PlayerPrefs.Save so the
    /// setting is written out at once.
    /// </summary>
    private static void SetVolume(float value, string volumeSaveId, string audioMixerId)
    {
        var clampedValue = Mathf.Clamp01(value);

        PlayerPrefs.SetFloat(volumeSaveId, clampedValue);
        PlayerPrefs.Save();

        SetMixerVolume(value, audioMixerId);
    }
    public IAudioHandle Play2DSound(string name)
    {
        return new AudioHandle(name);
    }

    public IAudioHandle Play3DSoundAtPosition(string name, Vector3 pos)
    {
        return new AudioHandle(name, pos);
    }

    public IAudioHandle Play3DSoundAtPosition(string name, Vector3 pos, bool loop)
    {
        AudioHandle handle = new AudioHandle(name, pos);

        // Loop is applied only to a handle that reports Active.
        if (handle.Active)
        {
            handle.Loop = loop;
        }

        return handle;
    }

    public IAudioHandle Play3DSoundFollowingTransform(string name, Transform t)
    {
        return new AudioHandle(name, t);
    }

    public IAudioHandle Play3DSoundFollowingTransform(string name, Transform t, bool loop)
    {
        AudioHandle handle = new AudioHandle(name, t);
        if (handle.Active)
        {
            handle.Loop = loop;
        }
        return handle;
    }

    public void UpdateService()
    {
        if(!Initialised)
        {
            Init();
        }
        SFXVolume = sfxVolume;
    }

    /// <summary>
    /// Goes through whichever IAudioService is registered, then assigns an active handle to the UI
    /// sounds mixer group.
    /// </summary>
    public static IAudioHandle PlayUISound(string sound)
    {
        IAudioHandle handle = GameServices.Get<IAudioService>().Play2DSound(sound);
        if (handle.Active)
        {
            var audioFileService = GameServices.Get<IAudioFileService>();
            handle.MixerGroup = audioFileService.UISoundsGroup;
        }      
        return handle;
    }
}
