// Stand-in for the community TextureScale script: resizes a texture in place, nearest-neighbour (Point) sampling.
using UnityEngine;

public class TextureScale
{
    public static void Point(Texture2D tex, int newWidth, int newHeight)
    {
        var old = tex.GetPixels32();
        int w = tex.width, h = tex.height;
        var scaled = new Color32[newWidth * newHeight];
        for (int y = 0; y < newHeight; y++)
            for (int x = 0; x < newWidth; x++)
                scaled[y * newWidth + x] = old[(y * h / newHeight) * w + x * w / newWidth];
        tex.Resize(newWidth, newHeight);
        tex.SetPixels32(scaled);
        tex.Apply();
    }
}
