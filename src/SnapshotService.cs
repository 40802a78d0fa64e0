/*
 * Captures the game and polaroid cameras into textures through CameraSnapshot.Render, using the
 * serialized layer masks, and writes textures to PNG files through a Texture2DPngWriter. It also
 * keeps a GIF recording flag, stored in PlayerPrefs as 0 or 1 and mirrored into the active state
 * of the flicker-fix object. The flag reflects the stored setting only after Start has run; Start
 * also hides the polaroid view.
 */
using System;
using System.Linq;
using UnityEngine;
using gif.encoder.unity;
using ZenriVik;
using UnityEngine.Assertions;
using ZenriVik.Services;


public class SnapshotService : MonoBehaviour, IService, IGameService
{
    [SerializeField] Camera _gameSnapshotCamera;
    [SerializeField] Camera _polaroidSnapshotCamera;
    [SerializeField] LayerMask _everythingMask;
    [SerializeField] LayerMask _noOverlayMask;
    [SerializeField] GameObject _flickerFix;
    [SerializeField] int _gifLengthInSeconds = 6;
    [SerializeField] int _gifFramesPerSecond = 10;
    [SerializeField] Texture2DPngWriter m_pngWriter = new Texture2DPngWriter();
    public SnapshotPolaroidView SnapshotPolaroidView;

    string _gifRecordSettingString = "GifRecordSetting";


    /// <summary>
    /// Total frames for one GIF; for example, 10 frames per second for 6 seconds gives 60.
    /// </summary>
    public int GifNumberOfFrames { get { return _gifFramesPerSecond * _gifLengthInSeconds; } }
    public int GifFramesPerSecond { get { return _gifFramesPerSecond; } }

    bool _gifRecording;
    public bool GifRecording
    {
        // Each assignment writes the stored setting before it updates the field and toggles the
        // flicker fix, so the preference follows every change.
        set
        {
            if (value == false)
                PlayerPrefs.SetInt(_gifRecordSettingString, 0);
            else
                PlayerPrefs.SetInt(_gifRecordSettingString, 1);
            _gifRecording = value;
            SetFlickerFixActive(_gifRecording);
        }
        get
        {
            return _gifRecording;
        }
    }

    /// <summary>
    /// Get GIF recording state from PlayerPrefs, set SetFlickerFix accordingly
    /// </summary>
    void SetGifRecordSettingOnGameStart()
    {
        // A missing key counts as off; the field is assigned directly rather than through
        // GifRecording, so PlayerPrefs is left untouched.
        if (PlayerPrefs.HasKey(_gifRecordSettingString))
            _gifRecording = PlayerPrefs.GetInt(_gifRecordSettingString) == 1;
        else
            _gifRecording = false;
        SetFlickerFixActive(_gifRecording);
    }

    public void SetFlickerFixActive(bool active)
    {
        _flickerFix.SetActive(active);
    }


    /// <summary>
    /// Capture the game camera and write it as a PNG to the given file path
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="pngFilePath"></param>
    public void CaptureFullscreen(int width, int height, string pngFilePath)
    {
        // Render allocates a new texture at the requested size, so the writer needs no rescaling.
        var texture = CameraSnapshot.Render(_gameSnapshotCamera, width, height
            , _everythingMask, 1);
        m_pngWriter.ToFile(texture, pngFilePath, width, height);
    }

    public void CaptureFullscreen(ref Texture2D texture){
        CameraSnapshot.Render(_gameSnapshotCamera, ref texture, _everythingMask, 1);
    }

    public void CapturePolaroidNoOverlays(
        ref Texture2D out_texture, int width, int height,
        bool screenshot = true)
    {
        CameraSnapshot.Render(_polaroidSnapshotCamera, ref out_texture, _noOverlayMask, 1, screenshot, 1);
    }

    public void WritePng(string filePath, Texture2D texture, int width, int height)
    {
        m_pngWriter.ToFile(texture, filePath, width, height);
    }

    public void WritePng(string filePath, Texture2D texture)
    {
        // Passing the texture's own size means the writer never rescales it.
        m_pngWriter.ToFile(texture, filePath, texture.width, texture.height);
    }

    // EVENTS
    public event Action<UnityEngine.Texture2D> CapturedFull;
    // END EVENTS

    void Start()
    {
        this.SetGifRecordSettingOnGameStart();
        this.SnapshotPolaroidView.gameObject.SetActive(false);
    }
}
