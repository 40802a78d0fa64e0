// Stand-in for the community TextureScale script: resizes a Texture2D in place by nearest-neighbour sampling.
using UnityEngine;

public class TextureScale
{
    /// <summary>
    /// Runs on one thread, while the community script splits rows over worker threads.
    /// </summary>
    public static void Point(Texture2D tex, int newWidth, int newHeight)
    {
        Color[] source = tex.GetPixels();
        int w = tex.width;
        float ratioX = (float)tex.width / newWidth, ratioY = (float)tex.height / newHeight;
        var scaled = new Color[newWidth * newHeight];
        for (int y = 0; y < newHeight; y++)
        {
            int row = (int)(ratioY * y) * w;
            for (int x = 0; x < newWidth; x++)
                scaled[y * newWidth + x] = source[row + (int)(ratioX * x)];
        }
        tex.Resize(newWidth, newHeight);
        tex.SetPixels(scaled);
        tex.Apply();
    }
}
