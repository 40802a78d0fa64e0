/*
 * Sharing screen of the pause menu. It previews the cached screenshot or an animated GIF, and
 * saves or posts one of them through the sharing service while a progress view is shown.
 * InitScreen fetches the sharing service and Start fetches the analytics service; both must be set
 * before the share and save handlers run. A share sets _uploading, hides the sharing panel and
 * passes OnShared to the service as its completion callback, which clears the flag. While the flag
 * is set, the share, save and back handlers do nothing. Update animates the GIF preview and maps
 * Escape or the pad's Action2 to cancel or back.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using ZenriVik.Server;
using ZenriVik.Server.Analytics;

#endregion

public class SpreadingMenu : MonoBehaviour, IUIScreen
{
    #region Fields & Properties
    [SerializeField]
    private Toggle _screenshotToggle;

    [SerializeField]
    private Toggle _gifToggle;

    [SerializeField]
    private Toggle _polaroidToggle;

    [SerializeField]
    private Toggle _fullscreenToggle;

    [SerializeField]
    private Toggle _gifRecordingToggle;

    [SerializeField]
    private Button _twitterButton;

    [SerializeField]
    private Button _facebookButton;

    [SerializeField]
    private Button _saveToDiskButton;

    [SerializeField]
    private RawImage _snapshotImage;

    [SerializeField]
    private RawImage _gifImage;

    [SerializeField]
    private SnapshotCache _snapshotCache;

    [SerializeField]
    private SharingProgressScreenNavigationView _uploadingScreenNavigation;

    [SerializeField]
    private Text _noScreenshotMessage;

    [SerializeField]
    private GameObject _sharingViewPanel;

    [SerializeField]
    private GameObject _sharingViewBackButton;

    [SerializeField]
    private PauseMenuController _pauseMenuController;

    private ZenriVik.Server.Analytics.AnalyticsService _analytics;
    private ISharingService _sharingService;

    // Preview variables
    private int _currentGifFrame;
    /// <summary>
    /// Seconds since the preview last advanced. It is reset to 0 on each advance rather than
    /// reduced, so any overshoot is dropped.
    /// </summary>
    private float _gifPreviewFrameTimer;

    /// <summary>
    /// True from the start of a save or share until OnShared or CancelShare; it stops the button
    /// handlers from starting overlapping requests.
    /// </summary>
    private bool _uploading;
    #endregion

    #region Methods
    private void Start()
    {
        _analytics = Server.Remote.Services.Get<ZenriVik.Server.Analytics.AnalyticsService>();
    }

    void ShowGifPreview(List<Texture2D> frames)
    {
        if(!GameServices.Has<SnapshotService>()) { return; }

        // Uses unscaled time so the preview keeps playing while the game is paused with timeScale
        // at 0.
        _gifPreviewFrameTimer += Time.unscaledDeltaTime;

        // Advances one frame per 1/GifFramesPerSecond seconds, e.g. every 0.1 s at 10 fps. At most
        // one frame advances per call, so preview speed is capped by the display frame rate.
        if (_gifPreviewFrameTimer >= 1f / GameServices.Get<SnapshotService>().GifFramesPerSecond)
        {
            _currentGifFrame++;
            // Wraps to the first frame after the last, looping the preview; the index is
            // incremented before use, so after a reset the next frame shown is frame 1.
            if (_currentGifFrame >= frames.Count)
            {
                _currentGifFrame = 0;
            }
            _gifImage.texture = frames[_currentGifFrame];
            _gifPreviewFrameTimer = 0f;
        }
    }

    /// <summary>
    /// Shows frame 0 and enables the GIF option only when frames exist; otherwise the GIF toggle
    /// and image are disabled.
    /// </summary>
    private void ResetGifPreviewToStartFrame()
    {
        _currentGifFrame = 0;
        if (_snapshotCache.GifFramesList().Count > 0)
        {
            _gifToggle.interactable = true;
            _gifImage.enabled = true;
            _gifImage.texture = _snapshotCache.GifFramesList()[0];
        }
        else
        {
            HideGifImage();
        }
    }

    private void HideGifImage()
    {
        _gifToggle.interactable = false;
        _gifImage.enabled = false;
    }

    private void SetSnapshotPreviewImage()
    {
        if (_snapshotCache.CurrentSnapshot() != null)
        {
            _snapshotImage.enabled = true;
            // Keeps the image's current height and scales its width to the snapshot's aspect: a
            // 1920x1080 shot in a 270-tall image gives a factor of 4 and a width of 480.
            float scaleFactor = _snapshotCache.CurrentSnapshot().height / _snapshotImage.rectTransform.sizeDelta.y;
            _snapshotImage.rectTransform.sizeDelta = new Vector2(_snapshotCache.CurrentSnapshot().width / scaleFactor, _snapshotImage.rectTransform.sizeDelta.y);
            _snapshotImage.texture = _snapshotCache.CurrentSnapshot();
        }
        else
        {
            _snapshotImage.enabled = false;
        }
    }

    public bool Uploading()
    {
        return _uploading;
    }

    public void ToggleGifRecording()
    {
        SnapshotService snapshotService = GameServices.Get<SnapshotService>();
        if (snapshotService != null)
        {
            snapshotService.GifRecording = _gifRecordingToggle.isOn;
        }
    }

    private void SwitchFocusToUploading()
    {
        _pauseMenuController.CurrentFocus = PauseMenuController.PauseMenuFocus.Uploading;

        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(_sharingViewBackButton);
    }

    /// <summary>
    /// In screenshot mode this saves a PNG and in GIF mode the cached frames. With no screenshot,
    /// or with neither toggle on, it calls OnShared at once, so the progress view still reaches its
    /// finished state.
    /// </summary>
    public void SaveToDiskClicked()
    {
        if (!_uploading)
        {
            _uploadingScreenNavigation.gameObject.SetActive(true);
            _uploadingScreenNavigation.OpenProgressScreen();
            // Set before the service call so that a callback firing synchronously can clear it
            // again.
            _uploading = true;

            Bossalytics.SendEvent("share-save-to-disk");

            if (_screenshotToggle.isOn)
            {
                if (_snapshotCache.CurrentSnapshot() != null)
                {
                    _sharingService.SavePngToDisk(_snapshotCache.CurrentSnapshot(), OnShared);
                }
                else
                {
                    OnShared();
                }
            }
            else if (_gifToggle.isOn)
            {
                _sharingService.StartSaveGifCoroutine(_snapshotCache.GifFramesList(), OnShared);
            }
            else
            {
                OnShared();
            }

            _sharingViewPanel.SetActive(false);

            SwitchFocusToUploading();
        }
    }

    /// <summary>
    /// Same branching as SaveToDiskClicked, but posts to the given network; the callers switch
    /// focus afterwards.
    /// </summary>
    void ShareToSocialNetwork(SocialNetwork network, Texture2D image)
    {
        _uploadingScreenNavigation.gameObject.SetActive(true);
        _uploadingScreenNavigation.OpenProgressScreen();
        _uploading = true;

        if (_screenshotToggle.isOn)
        {
            if (image != null)
            {
                _sharingService.StartSharePNGCoroutine(network, image, OnShared);
            }
            else
            {
                OnShared();
            }
        }
        else if (_gifToggle.isOn)
        {
            _sharingService.StartShareGifCoroutine(network, _snapshotCache.GifFramesList(), OnShared);
        }
        else
        {
            OnShared();
        }

        _sharingViewPanel.SetActive(false);
    }

    /// <summary>
    /// Completion callback for every share and save path: clears the busy flag, fills the bar and
    /// changes the button text to close.
    /// </summary>
    private void OnShared()
    {
        _uploading = false;
        _uploadingScreenNavigation.UpdateLoadingBar(1f);
        _uploadingScreenNavigation.SetButtonLocalizedText("close");
    }

    void SetNetworkButtonsInteractableIfContentToShare()
    {
        // Save and both network buttons are enabled only when there is a screenshot or at least
        // one GIF frame.
        if (_snapshotCache.CurrentSnapshot() == null && _snapshotCache.GifFramesList().Count == 0)
        {
            _twitterButton.interactable = false;
            _facebookButton.interactable = false;
            _saveToDiskButton.interactable = false;
        }
        else
        {
            _twitterButton.interactable = true;
            _facebookButton.interactable = true;
            _saveToDiskButton.interactable = true;
        }
    }

    public void TwitterButtonPressed()
    {
        if (!_uploading)
        {
            Bossalytics.SendEvent("share-twitter");
            _analytics.countTwitterShare();

            ShareToSocialNetwork(SocialNetwork.Twitter, _snapshotCache.CurrentSnapshot());

            SwitchFocusToUploading();
        }
    }

    public void FacebookButtonPressed()
    {
        if (!_uploading)
        {
            Bossalytics.SendEvent("share-facebook");
            _analytics.countFacebookShare();

            ShareToSocialNetwork(SocialNetwork.Facebook, _snapshotCache.CurrentSnapshot());

            SwitchFocusToUploading();
        }
    }

    public void BackButtonPressed()
    {
        if (!_uploading)
        {
            _uploadingScreenNavigation.gameObject.SetActive(false);
            _sharingViewPanel.SetActive(true);
            _pauseMenuController.CurrentFocus = PauseMenuController.PauseMenuFocus.Sharing;

            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(_pauseMenuController.MenuButton(PauseMenuOptions.Sharing).SubMenu.DefaultSelectable.gameObject);
        }
    }

    private void CheckIfScreenshotTaken()
    {
        // Picks the default mode: screenshot when one exists; otherwise GIF, with the screenshot
        // toggle locked and a message shown.
        if (_snapshotCache.CurrentSnapshot() != null)
        {
            _noScreenshotMessage.enabled = false;
            _screenshotToggle.interactable = true;
            _screenshotToggle.isOn = true;
            _gifToggle.isOn = false;
        }
        else
        {
            _screenshotToggle.interactable = false;
            _noScreenshotMessage.enabled = true;
            _screenshotToggle.isOn = false;
            _gifToggle.isOn = true;
        }
    }

    /// <summary>
    /// Runs whether or not an upload is active. It asks the service to cancel, clears the flag,
    /// empties the bar and returns to the sharing panel.
    /// </summary>
    public void CancelShare()
    {
        Bossalytics.SendEvent("share-upload-cancelled");

        _sharingService.CancelShare();
        _uploading = false;
        _uploadingScreenNavigation.ResetLoadingBar();
        _uploadingScreenNavigation.gameObject.SetActive(false);
        _sharingViewPanel.SetActive(true);
    }

    public void InitScreen()
    {
        // Must run before any share or save, since those methods use _sharingService directly.
        _sharingService = GameServices.Get<ISharingService>();

        if(_sharingService == null) { return; }
    }

    private void Update()
    {
        if (_snapshotCache != null && _snapshotCache.GifFramesList().Count > 0)
        {
            ShowGifPreview(_snapshotCache.GifFramesList());
        }

        // Escape or the controller's Action2 cancels a running upload. Once the upload has
        // finished and focus is still on the uploading view, the same input goes back to the
        // sharing panel.
        if (Input.GetKeyDown(KeyCode.Escape) || InControl.InputManager.ActiveDevice.Action2.WasPressed)
        {
            if (_uploading)
            {
                CancelShare();
            }
            else if (_pauseMenuController.CurrentFocus == PauseMenuController.PauseMenuFocus.Uploading)
            {
                BackButtonPressed();
            }
        }
    }
    #endregion
}
