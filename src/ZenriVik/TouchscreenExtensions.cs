/*
 * Helpers that convert screen pixels using the device DPI, with 160 DPI as the reference density.
 */
namespace ZenriVik
{
    using UnityEngine;

    public static class TouchscreenExtensions
    {
        private const float DEFAULT_DPI = 160f;

        public static float Dpi
        {
            get { return Screen.dpi; }
        }

        public static float PixelToDp(this int px)
        {
            // At 320 DPI the scale is 2, so 100 pixels give 50 minus 0.5, which is 49.5.
            return px / GetScale() - 0.5f;
        }

        public static float PixelToDp(this float px)
        {
            return px / GetScale() - 0.5f;
        }

        public static Vector2 PixelsToInches(this Vector2 vector)
        {
            return vector.Scale(1f / Dpi);
        }

        private static float GetScale()
        {
            return (Dpi) / DEFAULT_DPI;
        }
    }
}
