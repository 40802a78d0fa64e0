/*
 * Mid-game sharing menu. RefreshScreenshot renders the main camera into a half-resolution texture,
 * saves it as a PNG for sharing and shows it in each preview image, sized to the screen's aspect.
 * OnShareImageClicked shares that saved PNG. Awake must run first, since it records the previews'
 * designed sizes and the target resolution that every refresh uses.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenriVik;
public class MobileSpreadingMenu : MonoBehaviour
{
    RenderTexture _texture;
    Texture2D _texture2D;
    [SerializeField]
    RawImage[] _images;
    Vector2[] _originalImageSizes;
    [SerializeField]
    GameObject _videoDisabled;
    [SerializeField]
    GameObject _noRecording;

    int targetWidth;
    int targetHeight;
    int scaleFactor = 1;

    protected void Awake()
    {
        _originalImageSizes = new Vector2[_images.Length];

        for(int i = 0; i < _images.Length; i++)
        {
            _originalImageSizes[i] = _images[i].rectTransform.sizeDelta;
        }

        // The render target is half the screen in each dimension, e.g. 1920x1080 gives 960x540;
        // integer division drops any odd pixel.
        scaleFactor = 2;

        targetWidth = Screen.width / scaleFactor;
        targetHeight = Screen.height / scaleFactor;
    }

    public void RefreshScreenshot()
    {
        if(_texture != null)
        {
            // The render texture is reused across refreshes and recreated only when the target
            // size differs.
            if(_texture.width != targetWidth || _texture.height != targetHeight)
            {
                Destroy(_texture);
                _texture = new RenderTexture(targetWidth, targetHeight, 16, RenderTextureFormat.ARGB32);
            }
        }
        else
        {
            _texture = new RenderTexture(targetWidth, targetHeight, 16, RenderTextureFormat.ARGB32);
        }

        var camera = LTGame.Instance.MainCamera;

        camera.targetTexture = _texture;
        // ReadPixels copies from the active render texture, so it has to be set before rendering
        // and reading.
        RenderTexture.active = _texture;
        camera.Render();

        Texture2D image = new Texture2D(_texture.width, _texture.height, TextureFormat.RGB24, false);

        image.ReadPixels(new Rect(0,
            0,
            _texture.width, _texture.height), 0, 0, false);
        image.Apply();
        // The previous CPU copy is destroyed before it is replaced, so only one is kept.
        if(_texture2D != null)
        {
            Destroy(_texture2D);
        }
        _texture2D = image;

        byte[] bytes = image.EncodeToPNG();

        string filePathPNG = FileSharer.getAppFilesDir() + "/share_mid.png";
        System.IO.File.WriteAllBytes(filePathPNG, bytes);

        // Clearing both lets the camera draw to the screen again.
        RenderTexture.active = null;
        camera.targetTexture = null;

        for(int i = 0; i < _images.Length; i++)
        {
            var screenshotImage = _images[i];
            var originalSize = _originalImageSizes[i];

            // Android previews use the CPU copy; other platforms show the render texture directly.
            if(Application.platform == RuntimePlatform.Android)
            {
                screenshotImage.texture = _texture2D;
            }
            else
            {
                screenshotImage.texture = _texture;
            }

            // screenAspect1 is the width a screen-shaped picture would have at the box's height,
            // and screenAspect2 is its height at the box's width. For example, a 400x300 box on a
            // 1920x1080 screen gives 533.3 wide, a ratio of 1.33, which is too wide, so the
            // preview becomes 400x225.
            float screenAspect1 = originalSize.y * (float)Screen.width / (float)Screen.height;
            float screenAspect2 = originalSize.x * (float)Screen.height / (float)Screen.width;

            float aspectRatio1 = screenAspect1 / originalSize.x;

            if(aspectRatio1 < 1.0f)
            {
                screenshotImage.rectTransform.sizeDelta = new Vector2(
                screenAspect1,
                originalSize.y);
            }
            else
            {
                screenshotImage.rectTransform.sizeDelta = new Vector2(
                originalSize.x,
                screenAspect2);
            }
        }
    }


    protected void Update()
    {
        // The video-disabled marker follows the preference every frame, and the no-recording
        // marker is always hidden.
        _videoDisabled.SetActive(!Preferences.VideoRecordingEnabled);
        _noRecording.SetActive(false);
    }

    public void OnShareImageClicked()
    {
        // Ignore clicks spammed when starting game.

        if(Time.realtimeSinceStartup > 25)
        {
            string text = string.Format("All you knead is loaf! @ZenriVikGame");
            string emailSubject = "Subject";
            string chooserText = "Choose an App";

            string filePathPNG = FileSharer.getAppFilesDir() + "/share_mid.png";

            SharingInterface.ShowShareActivityView(text, emailSubject, chooserText, filePathPNG);
        }
    }

    public void OnShareVideoClicked()
    {
    }

    static bool HasVideoRecording
    {
        get { return false; }
    }
}
