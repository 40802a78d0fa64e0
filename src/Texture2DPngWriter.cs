/*
 * Writes a texture as a PNG to a path, creating the directory when needed; when the requested size
 * differs from the texture's size, it passes the texture through TextureScale.Point first.
 */
using System.IO;
using UnityEngine;

public class Texture2DPngWriter
{
    public void ToFile(Texture2D texture, string filepath, int width, int height)
    {
        var dir = Path.GetDirectoryName(filepath);
        // A bare file name has no directory part, so it is rejected here instead of being written
        // to the working directory.
        if (string.IsNullOrEmpty(dir))
        {
            throw new DirectoryNotFoundException("for " + filepath);
        }

        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        if(width != texture.width || height != texture.height)
        {
            TextureScale.Point(texture, width, height);
        }
        using (FileStream fileStream = new FileStream(filepath, FileMode.Create, FileAccess.Write))
        {
            byte[] bytes = texture.EncodeToPNG();
            fileStream.Write(bytes, 0, bytes.Length);
            fileStream.Close();
        }
    }
}
