/*
 * Graphics settings tab that mirrors the stored preferences in toggles and three selectors, and
 * writes user changes back. The first read of FirstSelectable builds the resolution, texture and
 * shadow selectors from a prefab and wires their navigation. OnEnable captures the supported
 * resolutions and selects the preferred one. Update re-reads every preference each frame so the
 * controls follow the stored values. The public Toggle and Apply methods, meant for UI events,
 * copy the control state into the preferences.
 */
#region Namespaces
using System;

using UnityEngine.UI;
using UnityEngine;

#endregion

public class SettingsScreenVideoTab : SettingsScreenTab
{
    #region Fields & Properties
    [SerializeField]
    GameObject _menuSelectorPrefab;

    [SerializeField]
    Transform _resolutionParent;

    [SerializeField]
    Selectable _applyResolutionButton;

    [SerializeField]
    Toggle _windowedToggle;

    [SerializeField]
    Transform _textureQualityParent;

    [SerializeField]
    Transform _shadowQualityParent;

    [SerializeField]
    Toggle _ssaoToggle;

    [SerializeField]
    Toggle _antiAliasingToggle;

    [SerializeField]
    Toggle _bloomToggle;

    [SerializeField]
    Toggle _depthOfFieldToggle;

    [SerializeField]
    Toggle _vsyncToggle;

    [SerializeField]
    Toggle _fastShadersToggle;

    [SerializeField]
    Toggle _gifRecordToggle;

    [SerializeField]
    Toggle _dynamicQualityToggle;

    /// <summary>
    /// These three are created together by EnsureInitialized; _resolution being null marks the tab
    /// as not yet built.
    /// </summary>
    MenuSelector _resolution;
    MenuSelector _texture;
    MenuSelector _shadow;

    /// <summary>
    /// Snapshot of Screen.resolutions taken in OnEnable; ApplyResolution indexes it by the
    /// resolution selector's Selection.
    /// </summary>
    Resolution[] _resolutions;

    public override Selectable FirstSelectable
    {
        get 
        { 
            // Reading this property is what builds the selectors, so the first focus request also
            // initializes the tab.
            return EnsureInitialized().Selectable; 
        }
    }

    public override Selectable LastSelectable
    {
        get { return _gifRecordToggle; }
    }

    public override string TabNameLocalizedKey
    {
        get { return "graphics"; }
    }
    #endregion

    #region Methods
    private MenuSelector EnsureInitialized()
    {
        // Only the first call builds the selectors; later calls return the cached resolution
        // selector.
        if (_resolution == null)
        {
            // The resolution selector has a single option that formats the current screen size
            // when read. It has no change callback, so a resolution is committed only through
            // ApplyResolution.
            _resolution = CreateSelector(new Func<string>[] { () => Screen.width + "x" + Screen.height }, _resolutionParent, null);

            _texture = CreateSelector(MenuSelector.CreateOptionsFromLocalizationKeys(new[] { "low", "medium", "high" }), 
                                      _textureQualityParent, 
                                      OnTextureQualityChanged);

            _shadow = CreateSelector(MenuSelector.CreateOptionsFromLocalizationKeys(new[] { "off", "low", "medium", "high" }), 
                                     _shadowQualityParent, 
                                     OnShadowQualityChanged);

            // Seeds the quality selectors from the stored preferences so they open on the saved
            // values.
            _texture.Selection = ZenriVik.Preferences.TextureQuality;
            _shadow.Selection = ZenriVik.Preferences.ShadowQuality;

            // Link navigation

            SettingsScreenNavigation.LinkUpDown(_resolution.Selectable, _applyResolutionButton);
            SettingsScreenNavigation.LinkUpDown(_windowedToggle, _texture.Selectable);
            SettingsScreenNavigation.LinkUpDown(_texture.Selectable, _shadow.Selectable);
            SettingsScreenNavigation.LinkUpDown(_shadow.Selectable, _ssaoToggle);
            // Navigation is a struct, so it is copied, changed and assigned back. Only the
            // anti-aliasing toggle's up link is replaced, pointing it at the shadow selector.
            Navigation antiAliasingNavigation = _antiAliasingToggle.navigation;
            antiAliasingNavigation.selectOnUp = _shadow.Selectable;
            _antiAliasingToggle.navigation = antiAliasingNavigation;
        }

        return _resolution;
    }

    /// <summary>
    /// Expects EnsureInitialized to have run already, since it writes to _resolution.Selection.
    /// </summary>
    protected void OnEnable()
    {
        _resolutions = Screen.resolutions;
        var res = ZenriVik.Preferences.PreferredResolution;
        bool found = false;

        // There is no break, so if the preferred size appears more than once (for example at
        // several refresh rates), the last match is selected; only width and height are compared.
        for (int i = 0; i < _resolutions.Length; i++)
        {
            if (_resolutions[i].width == res.width && _resolutions[i].height == res.height)
            {
                _resolution.Selection = i;
                found = true;
            }
        }

        if (!found)
        {
            Debug.LogWarning("Couldn't find current resolution in list (" + res.width + "x" + res.height + ")");
        }
    }

    /// <summary>
    /// Instantiates the selector prefab under parent; passing false to SetParent keeps the prefab's
    /// local layout instead of its world position. The prefab root must be a RectTransform carrying
    /// a MenuSelector.
    /// </summary>
    private MenuSelector CreateSelector(Func<string>[] options, Transform parent, Action<int> callback)
    {
        var go = (GameObject)Instantiate(_menuSelectorPrefab);
        RectTransform rt = (RectTransform)go.transform;
        rt.SetParent(parent, false);

        MenuSelector selector = go.GetComponent<MenuSelector>();
        selector.OptionsLocalizationKeys = options;
        // callback may be null, as it is for the resolution selector.
        selector.AddListener(callback);

        return selector;
    }

    /// <summary>
    /// Pushes every stored preference into the controls each frame, so changes made elsewhere show
    /// while the tab is open.
    /// </summary>
    protected void Update()
    {
        _windowedToggle.isOn = ZenriVik.Preferences.WindowedMode;
        _ssaoToggle.isOn = ZenriVik.Preferences.SSAOEnabled;
        _antiAliasingToggle.isOn = ZenriVik.Preferences.AntiAliasingEnabled;
        _bloomToggle.isOn = ZenriVik.Preferences.BloomEnabled;
        _depthOfFieldToggle.isOn = ZenriVik.Preferences.DepthOfFieldEnabled;
        _vsyncToggle.isOn = ZenriVik.Preferences.VSyncEnabled;
        _fastShadersToggle.isOn = ZenriVik.Preferences.FastShadersEnabled;

        _texture.Selection = ZenriVik.Preferences.TextureQuality;
        _shadow.Selection = ZenriVik.Preferences.ShadowQuality;

        // GIF recording state lives on the snapshot service rather than in the preferences, and is
        // skipped with a warning when no service is registered.
        SnapshotService snapshotService = GameServices.Get<SnapshotService>();
        if(snapshotService != null)
        {
            _gifRecordToggle.isOn = snapshotService.GifRecording;
        }
        else
        {
            Debug.LogWarning("No snapshot service found!");
        }
    }

    void OnShadowQualityChanged(int quality)
    {
        ZenriVik.Preferences.ShadowQuality = quality;
    }

    void OnTextureQualityChanged(int quality)
    {
        ZenriVik.Preferences.TextureQuality = quality;
    }

    public void ApplyResolution()
    {
        // Selection is used as an index into the resolutions captured in OnEnable.
        ZenriVik.Preferences.PreferredResolution = _resolutions[_resolution.Selection];
    }

    public void ToggleWindowedMode()
    {
        ZenriVik.Preferences.WindowedMode = _windowedToggle.isOn;
    }

    public void ToggleSSAO()
    {
        ZenriVik.Preferences.SSAOEnabled = _ssaoToggle.isOn;
    }

    public void ToggleAntiAliasing()
    {
        ZenriVik.Preferences.AntiAliasingEnabled = _antiAliasingToggle.isOn;
    }

    public void ToggleBloom()
    {
        ZenriVik.Preferences.BloomEnabled = _bloomToggle.isOn;
    }

    public void ToggleDepthOfField()
    {
        ZenriVik.Preferences.DepthOfFieldEnabled = _depthOfFieldToggle.isOn;
    }

    public void ToggleVSync()
    {
        ZenriVik.Preferences.VSyncEnabled = _vsyncToggle.isOn;
    }

    public void ToggleFastShaders()
    {
        ZenriVik.Preferences.FastShadersEnabled = _fastShadersToggle.isOn;
    }

    public void ToggleQualityManager()
    {
    }

    public void ToggleGifRecording()
    {
        SnapshotService snapshotService = GameServices.Get<SnapshotService>();
        if (snapshotService != null)
        {
            // The event is chosen from the state before the change: if the service was recording,
            // the disabled event is sent, and only then is the toggle's value stored.
            Bossalytics.SendEvent(snapshotService.GifRecording ? "share-gif-disabled" : "share-gif-enabled");

            snapshotService.GifRecording = _gifRecordToggle.isOn;
        }
        else
        {
            Debug.LogWarning("No snapshot service found!");
        }
    }
    #endregion
}
