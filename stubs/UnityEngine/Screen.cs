// Stand-in for UnityEngine.Screen, Resolution, Cursor and SystemInfo: plain values of a 1920x1080 desktop.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public sealed class Screen
    {
        static Resolution s_current = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        public static int width { get { return s_current.width; } }
        public static int height { get { return s_current.height; } }
        /// <summary>
        /// This is a fixed 96 here. Unity reports the device's DPI, or 0 when it cannot tell.
        /// </summary>
        public static float dpi { get { return 96f; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static Resolution currentResolution { get { return s_current; } }
        public static Resolution[] resolutions { get { return new[] { s_current }; } }
        public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            // The new size takes effect at once and the fullscreen flag is ignored here. Unity
            // switches when the current frame finishes and applies the fullscreen setting.
            s_current = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate == 0 ? 60 : preferredRefreshRate };
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }
    public enum CursorMode { Auto = 0, ForceSoftware = 1 }

    public sealed class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public sealed class SystemInfo
    {
        public static string graphicsDeviceName { get { return "Stand-in graphics device"; } }
        public static string graphicsDeviceVendor { get { return "Stand-in"; } }
        public static string graphicsDeviceVersion { get { return "Stand-in 1.0"; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static int graphicsShaderLevel { get { return 50; } }
        public static int systemMemorySize { get { return 8192; } }
        public static string deviceModel { get { return "PC"; } }
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
    }
}
