// Stand-in for the GIF capture asset's CaptureTheGIF (global namespace): snapshots of the screen and GIF files made of frames.
using System;
using System.Collections.Generic;
using System.IO;
using gif.encoder.unity;
using UnityEngine;
using UnityEngine.Internal;

public class CaptureTheGIF
{
    static CaptureTheGIF s_instance;

    public static CaptureTheGIF Instance { get { return s_instance ?? (s_instance = new CaptureTheGIF()); } }

    /// <summary>The path of the file MakeFile made last.</summary>
    public static string filePath { get; private set; }

    /// <summary>Creates (or empties) dir/name.gif for writing.</summary>
    public static FileStream MakeFile(string dir, string name)
    {
        Directory.CreateDirectory(dir);
        filePath = Path.Combine(dir, name + ".gif");
        return new FileStream(filePath, FileMode.Create, FileAccess.Write);
    }

    /// <summary>A copy of the screen (the active render target) at that size.</summary>
    public static RenderTexture Snapshot(int width, int height)
    {
        var rt = RenderTexture.GetTemporary(width, height);
        var screen = RenderTexture.active;
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
                rt.Write(x, y, screen == null ? Color.black : screen.Read(x * screen.width / Math.Max(width, 1), y * screen.height / Math.Max(height, 1)));
        return rt;
    }

    /// <summary>Writes the frames, each shown for delay seconds, as a GIF to the stream; reports progress per frame, then done.</summary>
    public void MakeGif(List<Texture2D> frames, float delay, Stream stream, bool closeStream = true, Action onDone = null, Action<float> onFrameProcessed = null)
    {
        var pixels = new List<Func<Color32[]>>();
        var sizes = new List<Vector2>();
        foreach (var frame in frames) { pixels.Add(frame.GetPixels32); sizes.Add(new Vector2(frame.width, frame.height)); }
        Encode(pixels, sizes, delay, stream, closeStream, onDone, onFrameProcessed);
    }

    public void MakeGif(List<RenderTexture> frames, float delay, Stream stream, bool closeStream = true, Action onDone = null, Action<float> onFrameProcessed = null)
    {
        var pixels = new List<Func<Color32[]>>();
        var sizes = new List<Vector2>();
        foreach (var rt in frames)
        {
            pixels.Add(() =>
            {
                var px = new Color32[rt.width * rt.height];
                for (int y = 0; y < rt.height; y++) for (int x = 0; x < rt.width; x++) px[y * rt.width + x] = rt.Read(x, y);
                return px;
            });
            sizes.Add(new Vector2(rt.width, rt.height));
        }
        Encode(pixels, sizes, delay, stream, closeStream, onDone, onFrameProcessed);
    }

    /// <summary>Takes frames snapshots of the screen at frameRate, then writes them to dir/name.gif.</summary>
    public void Capture(int frames, int width, int height, float frameRate, string dir, string name, bool async)
    {
        var shots = new List<RenderTexture>();
        float next = 0f;
        Action tick = null;
        tick = () =>
        {
            if (Time.unscaledTime < next) return;
            next = Time.unscaledTime + 1f / frameRate;
            shots.Add(Snapshot(width, height));
            if (shots.Count < frames) return;
            EngineLoop.BeforeLateUpdate -= tick;
            MakeGif(shots, 1f / frameRate, MakeFile(dir, name));
            foreach (var s in shots) RenderTexture.ReleaseTemporary(s);
        };
        EngineLoop.BeforeLateUpdate += tick;
    }

    static void Encode(List<Func<Color32[]>> pixels, List<Vector2> sizes, float delay, Stream stream, bool closeStream, Action onDone, Action<float> onFrameProcessed)
    {
        var encoder = new GifEncoder(stream);
        for (int i = 0; i < pixels.Count; i++)
        {
            encoder.AddFrame(pixels[i](), (int)sizes[i].x, (int)sizes[i].y, delay);
            if (onFrameProcessed != null) onFrameProcessed((i + 1f) / pixels.Count);
        }
        encoder.Finish();
        if (closeStream) stream.Close();
        if (onDone != null) onDone();
    }
}
